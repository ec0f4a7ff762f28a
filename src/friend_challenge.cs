/*
 * Button handler that starts a challenge against the friend whose id it holds, clearing any
 * challenge number, then loads the Game scene.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class friend_challenge : MonoBehaviour
{
	public string id;
	// Use this for initialization
	public virtual void Start()
	{
		GetComponent<Button>().onClick.AddListener(challenge);
	}
	
	public virtual void challenge()
	{
		handler.challenge_no = string.Empty;
		handler.challenge_id = this.id;
		handler.challenge_status = "challenge";
		Application.LoadLevel("Game");
	}
	public virtual void Update()
	{
		
	}
}
