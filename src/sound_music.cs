/*
 * Keeps a toggle and the stored music flag in step, with 0 meaning on. Unlike the sound toggle, it
 * changes no volume.
 */
using UnityEngine;
using UnityEngine.UI;

public class sound_music : MonoBehaviour {
	
	public void Start () {
		if(PlayerPrefs.GetInt("sound_music") == 0){
			this.gameObject.GetComponent<Toggle>().isOn = true;	
		}else{
			this.gameObject.GetComponent<Toggle>().isOn = false;	
		}
	}
	
	public void Update () {

	}
	
	public void check () {
		if( this.gameObject.GetComponent<Toggle>().isOn){
			PlayerPrefs.SetInt("sound_music", 0);
		}else{
			PlayerPrefs.SetInt("sound_music", 1);
		}
	}
}
