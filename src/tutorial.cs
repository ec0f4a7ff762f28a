using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class tutorial : MonoBehaviour
{
	public Sprite[] gambar;
	public int nombor;
	
	// Use this for initialization
	public virtual void Start ()
	{
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
	}
	public virtual void Next ()
	{
		// Past index 8 the menu scene is requested, but the sprite at that index is still set, so
		// gambar must hold at least ten entries.
		if (nombor > 8)
			Application.LoadLevel("Game Main Menu");
		gameObject.GetComponent<Image>().sprite = gambar[nombor];
		nombor++;
	}
}
