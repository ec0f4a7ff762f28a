/*
 * Saves the finished run's score from handler and keeps best-ever and per-day bests in
 * PlayerPrefs. It then posts all three, with the player id and challenge fields, to the server and
 * destroys itself. Awake writes the values that Start reads, so that order matters.
 * DontDestroyOnLoad lets the upload finish across a scene change.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;

[System.Serializable]
public class setScore : MonoBehaviour {
	public void Awake(){
		DontDestroyOnLoad(this.gameObject);		
		PlayerPrefs.SetFloat("score",handler.score);
		if(PlayerPrefs.GetFloat("totalscore") < PlayerPrefs.GetFloat("score"))
			PlayerPrefs.SetFloat("totalscore",PlayerPrefs.GetFloat("score"));
		handler.totalscore = PlayerPrefs.GetFloat("totalscore");
		// The key is built from the unpadded day, month and year, e.g. score_dailyD_M_Y. A missing
		// key reads as 0, so the day's first positive score sets it.
		if(PlayerPrefs.GetFloat("score_daily"+DateTime.Now.Day+"_"+DateTime.Now.Month+"_"+DateTime.Now.Year) < PlayerPrefs.GetFloat("score"))
			PlayerPrefs.SetFloat("score_daily"+DateTime.Now.Day+"_"+DateTime.Now.Month+"_"+DateTime.Now.Year,PlayerPrefs.GetFloat("score"));
	}
	
	public void Start () {
		// Null challenge fields become empty strings so the form always carries all three fields.
		if(handler.challenge_id == null)
			handler.challenge_id = string.Empty;
		if(handler.challenge_no == null)
			handler.challenge_no = string.Empty;
		if(handler.challenge_status == null)
			handler.challenge_status = string.Empty;
		StartCoroutine (Score (handler.totalscore, handler.score,PlayerPrefs.GetFloat("score_daily"+DateTime.Now.Day+"_"+DateTime.Now.Month+"_"+DateTime.Now.Year)));
	}
	
	public IEnumerator Score(float score_total, float score_current, float score_daily) {
		WWWForm form = new WWWForm();
		form.AddField("action", "send");
		// Scores are truncated to int, e.g. 12.9 posts as 12.
		form.AddField("score_total", (int)score_total);
		form.AddField("score_current", (int)score_current);
		form.AddField("score_daily", (int)score_daily);	
		form.AddField("day", DateTime.Now.Day);	
		form.AddField("month", DateTime.Now.Month);
		form.AddField("year", DateTime.Now.Year);
		form.AddField("id", PlayerPrefs.GetString("id"));
		form.AddField("id2", handler.challenge_id);
		form.AddField("no", handler.challenge_no);
		form.AddField("status", handler.challenge_status);
		string url = "http://game-server.example/game/setScore.php";
		WWW w = new WWW (url, form);
		yield return w;
		
		if(string.IsNullOrEmpty(w.error))
			Debug.Log("SCORE REGISTERED");
		else Debug.LogWarning("SCORE ERROR: " + w.error);
		
		// Runs on success and on failure alike, so a failed upload is not retried.
		Destroy(this.gameObject);
	}
}
