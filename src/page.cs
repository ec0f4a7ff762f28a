/*
 * Loads a scene after a delay, on a mouse click, or when asked through LoadPage, and also opens
 * web and mail links. If a screenFader is on the same object, the scene change goes through its
 * fade; otherwise the scene loads at once. The timer picks the mode: a nonzero timer makes Start
 * wait and then load, and a zero timer leaves loading to clicks in Update.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class page : MonoBehaviour {
	public string scene;
	public float timer;
	
	public IEnumerator Start() {
		if(timer != 0){
			yield return new WaitForSeconds(timer);
			
			if(!String.IsNullOrEmpty(scene))
				if(GetComponent<screenFader>())
					StartCoroutine (GetComponent<screenFader>().SceneEnding(scene));
				else
					Application.LoadLevel(scene);
		}
	}
	
	public void Update() {
		// Clicks are only honoured when timer is 0, so timed pages can't be skipped.
		if(scene != String.Empty && Input.GetMouseButtonDown(0) && timer == 0){
			if(audio)
				audio.Play();
			if(GetComponent<screenFader>())
				StartCoroutine (GetComponent<screenFader>().SceneEnding(scene));
			else
				Application.LoadLevel(scene);
		}
	}
	
	public void LoadPage(string lvl){
		// Time.timeScale is reset because the fade's steps and waits use scaled time and would
		// stall at 0.
		Time.timeScale = 1;
		if(audio)
			audio.Play();
		if(GetComponent<screenFader>())
			StartCoroutine (GetComponent<screenFader>().SceneEnding(lvl));
		else
			Application.LoadLevel(lvl);
	}
	
	public void LoadURL(string url){
		if(audio)
			audio.Play();

		Application.OpenURL(url);
	}
	
	public void LoadMail(string email){
		string subject = "Product%20Inquiry";
		string body = "Any%20inquiry";
		Debug.Log("hit");
		Application.OpenURL("mailto:"+email+"?subject="+subject+"&body="+body+"");
	}
}
