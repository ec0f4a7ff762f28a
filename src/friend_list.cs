/*
 * When the facebook preference is 1, fetches the player's friends from the Graph API, caches the
 * raw response in PlayerPrefs and builds one Friend row per friend under this object. create_list
 * reads the cached text rather than the response, so it only runs after a successful fetch. Each
 * row gets the friend's name, picture and an id for its challenge button.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using SimpleJSON;

[System.Serializable]
public class friend_list : MonoBehaviour
{
	public JSONNode data;
	// Use this for initialization
	public virtual void Start()
	{
		if(PlayerPrefs.GetInt("facebook") == 1)
			StartCoroutine(collect_info());
	}
	
	public virtual IEnumerator collect_info()
	{
		string url = "https://graph.facebook.com/me?fields=id,first_name,friends.limit(100).fields(name,id)&access_token=" + PlayerPrefs.GetString("AccessToken");
		WWW www = new WWW(url);
		yield return www;
		PlayerPrefs.SetString("facebook_friends", www.text);
		Debug.Log(www.text);
		if(string.IsNullOrEmpty(www.error))
			StartCoroutine(create_list());
	}
	
	public virtual IEnumerator create_list()
	{
		
		data = JSON.Parse(PlayerPrefs.GetString("facebook_friends"));
		int index = 0;
		// Stops at the first entry whose name reads empty, which marks the end of the friend
		// array.
		while(data["friends"]["data"][index]["name"].Value != string.Empty)
		{
			GameObject obj = (GameObject)Instantiate(Resources.Load("Friend"));
			obj.transform.SetParent(this.transform);
			obj.transform.FindChild("name").GetComponent<Text>().text = data["friends"]["data"][index]["name"].Value;
			obj.transform.localPosition = Vector3.zero;
			Vector3 position = obj.transform.localPosition;
			// Rows stack downward 80 units apart starting at -50: index 0 sits at -50, index 2 at
			// -210.
			position.y = -index * 80 - 50;
			obj.transform.localPosition = position;
			obj.transform.localScale = new Vector3(3.774391f,0.7641618f,1);	
			Debug.Log(obj.transform.FindChild("challenge"));
			obj.transform.FindChild("challenge").GetComponent<friend_challenge>().id = data["friends"]["data"][index]["id"].Value;
			string url = "https://graph.facebook.com/" + data["friends"]["data"][index]["id"].Value +"/picture?type=large&access_token=" + PlayerPrefs.GetString("AccessToken");
			WWW www = new WWW(url);
			// Each picture is awaited before the next row is made, so rows appear one at a time.
			yield return www;
			if(string.IsNullOrEmpty(www.error))
				obj.transform.FindChild("picture").renderer.material.mainTexture = www.texture;
			index++;
			yield return new WaitForEndOfFrame();
		}
	}
}
