/*
 * Sets the global volume at start from the stored sound effect flag, where 0 means on.
 */
using UnityEngine;

public class setting : MonoBehaviour {
	
	public void Start () {

		if(PlayerPrefs.GetInt("sound_effect") == 0){
			AudioListener.volume = 1;
		}else{
			AudioListener.volume = 0;
		}
	}
	public void Update () {
	}
}
