using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class viewScore : MonoBehaviour
{
	// Use this for initialization
	public virtual IEnumerator Start ()
	{
		// Polls the static score every 0.3 seconds instead of every frame.
		while (true)
		{
			GetComponent<Text>().text = handler.score.ToString();
			yield return new WaitForSeconds(0.3f);
		}
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
	}
}
