/*
 * Keeps a single instance alive across scene loads. On the first run, when PlayerPrefs holds no
 * id, it asks the server for a user id and stores the reply.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;

[System.Serializable]
public class registerGuest : MonoBehaviour {
	[System.NonSerialized]
	public static bool created = false;
	public IEnumerator Start () {
		// The static flag makes any later copy, such as one from reloading the first scene,
		// destroy itself.
		if(created){
			Destroy(this.gameObject);
			yield break;
		}
		created = true;
		DontDestroyOnLoad(this.gameObject);
		
		if (PlayerPrefs.GetString("id") == string.Empty){	
			WWW www = new WWW("http://game-server.example/game/setUser.php");
			yield return www;
			if(string.IsNullOrEmpty(www.error)){
				Debug.Log("ID :" + www.text);
				PlayerPrefs.SetString("id",www.text);
			}else Debug.LogWarning("ID ERROR: " +  www.error);
		}
	}

	public void Update () {
	}
}
