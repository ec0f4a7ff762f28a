/*
 * Button handler that stores a challenge number and the saved player id in handler's static
 * challenge fields, then loads the Game scene.
 */
using UnityEngine;

[System.Serializable]
public class accept_challenge : MonoBehaviour
{
	public string no;
	// Use this for initialization
	public virtual void Start()
	{
		GetComponent<UnityEngine.UI.Button>().onClick.AddListener(challenge);
	}
	
	public virtual void challenge()
	{
		handler.challenge_no = no;
		handler.challenge_id = PlayerPrefs.GetString("id");
		handler.challenge_status = "challenge";
		Application.LoadLevel("Game");
	}
	public virtual void Update()
	{
		
	}
}
