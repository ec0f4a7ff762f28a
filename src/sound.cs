/*
 * Syncs a UI toggle with the stored sound effect flag and writes it back in check along with the
 * volume. An unset key reads as 0, so sound starts on.
 */
using UnityEngine;
using UnityEngine.UI;

public class sound : MonoBehaviour {
	
	public void Start () {
		if(PlayerPrefs.GetInt("sound_effect") == 0){
			this.gameObject.GetComponent<Toggle>().isOn = true;	
		}else{
			this.gameObject.GetComponent<Toggle>().isOn = false;	
		}
	}
	
	public void Update () {

	}
	
	public void check () {
		if( this.gameObject.GetComponent<Toggle>().isOn){
			PlayerPrefs.SetInt("sound_effect", 0);
			AudioListener.volume = 1;
		}else{
			PlayerPrefs.SetInt("sound_effect", 1);
			AudioListener.volume = 0;
		}
	}
}
