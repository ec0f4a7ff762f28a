/*
 * Plays the attached audio at start when the stored music flag is 0.
 */
using UnityEngine;

public class sound_music_check : MonoBehaviour {
	
	public void Start () {
		if(PlayerPrefs.GetInt("sound_music") == 0){
			this.audio.Play();	
		}
	}
	
	public void Update () {
	}
}
