/*
 * Fills a ten-row friends leaderboard. It first blanks each row, then fetches the friends list
 * from the Facebook Graph API with the stored access token. It posts that raw response to the game
 * server and writes the parsed reply into the rows. If the Graph request fails, the rows stay
 * blank; if the server request fails, its error is logged.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class rankFriend : MonoBehaviour {
	public SimpleJSON.JSONNode data;

	public IEnumerator Start () {
		// Expects at least ten children, each with child objects named Score, Rank and Name.
		for (var i=0;i<10;i++){
			transform.GetChild(i).transform.FindChild("Score").GetComponent<Text>().text="";
			transform.GetChild(i).transform.FindChild("Rank").GetComponent<Text>().text="";
			transform.GetChild(i).transform.FindChild("Name").GetComponent<Text>().text="";
		}

		var url = "https://graph.facebook.com/me/friends?access_token="+PlayerPrefs.GetString("AccessToken");
		
		WWW www1 = new WWW(url);
		yield return www1;
		
		if(string.IsNullOrEmpty(www1.error)){
			Debug.Log(www1.text);
		
			WWWForm form = new WWWForm();
			form.AddField("json", www1.text);
			WWW www = new WWW("http://game-server.example/game/getFriendsLeaderboard.php", form);		
			
			yield return www;
			
			if(string.IsNullOrEmpty(www.error) && string.IsNullOrEmpty(www1.error)){
				Debug.Log(www.text);
				this.data = SimpleJSON.JSON.Parse(www.text);
				
				for (var i=0;i<10;i++){
					// Entry i of the reply fills row i, so the server's order is the shown
					// ranking: data[0] gets rank "1", data[9] gets rank "10".
					transform.GetChild(i).transform.FindChild("Score").GetComponent<Text>().text = data[i]["score"].Value;
					transform.GetChild(i).transform.FindChild("Rank").GetComponent<Text>().text = ""+(i+1);
					transform.GetChild(i).transform.FindChild("Name").GetComponent<Text>().text = data[i]["name"].Value;
				}
			}else Debug.Log(www.error);
		
		}
	}

	public void Update () {
	}
}
