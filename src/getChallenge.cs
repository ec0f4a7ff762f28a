/*
 * Fetches the player's challenge list using the stored id, parses the JSON reply and fills five
 * child rows with names and scores. Each finished challenge grants one extra life only once, and
 * then shows the message object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using SimpleJSON;
using System.Collections.Generic;

public class getChallenge : MonoBehaviour
{
	public JSONNode data;
	public GameObject message;
	
	/// <summary>
	/// Runs as a coroutine, so the rows are filled only after the request completes.
	/// </summary>
	public IEnumerator Start()
	{
		var id = PlayerPrefs.GetString("id");
		var www = new WWW("http://game-server.example/game/getChallenge.php?id=" + id);
		yield return www;
		if(string.IsNullOrEmpty(www.error)){
			Debug.Log(www.text);
			data = JSON.Parse(www.text);
			for (int i = 0; i<5; i++){
				// A row with an empty name keeps its current active state and is not hidden.
				if( data[i]["player_name"].Value != ""){
					this.transform.GetChild(i).gameObject.SetActive(true);
				}
				this.transform.GetChild(i).transform.FindChild("name1").GetComponent<Text>().text = data[i]["player_name"].Value; 
				this.transform.GetChild(i).transform.FindChild("score1").GetComponent<Text>().text = data[i]["player_score"].Value; 
				this.transform.GetChild(i).transform.FindChild("name2").GetComponent<Text>().text = data[i]["enemy_name"].Value;
				this.transform.GetChild(i).transform.FindChild("score2").GetComponent<Text>().text = data[i]["enemy_score"].Value;
				// The per-challenge key set to 1 below stops a repeat reward on later loads. For
				// example, life goes from 3 to 4 only once.
				if( data[i]["player_score"].Value != "" && data[i]["enemy_score"].Value != "" && PlayerPrefs.GetInt(data[i]["no"].Value) != 1){
					PlayerPrefs.SetInt("life", PlayerPrefs.GetInt("life") + 1);
					PlayerPrefs.SetInt(data[i]["no"].Value, 1);
					
					message.SetActive(true);
				}
				// An empty enemy score is shown as WAIT.
				if(this.transform.GetChild(i).transform.FindChild("score2").GetComponent<Text>().text == ""){
					this.transform.GetChild(i).transform.FindChild("score2").GetComponent<Text>().text = "WAIT";
				}
				if(data[i]["status"].Value == "close"){
					Destroy(this.transform.GetChild(i).transform.FindChild("challenge").gameObject);
				}else{
					this.transform.GetChild(i).transform.FindChild("challenge").GetComponent<accept_challenge>().no = data[i]["no"].Value; 
				}
			}
		}else{
			Debug.Log(www.error);
		}
	}
	
	public void Update()
	{

	}
}
