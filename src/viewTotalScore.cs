using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class viewTotalScore : MonoBehaviour
{
	// Use this for initialization
	public virtual IEnumerator Start()
	{
		// Reads the stored total once; if the key is missing it shows 0.
		float totalscore = PlayerPrefs.GetFloat("totalscore");
		GetComponent<Text>().text = totalscore.ToString();
		yield return new WaitForSeconds(0.3f);
	}
	
	// Update is called once per frame
	public virtual void Update()
	{
	}
}
