/*
 * Runs xUnit tests of the game's online screens against a server assembly started inside this
 * process on a background thread. The static constructor starts that server once and polls it
 * until it answers. Each test instance then points WWW_SERVER at it, which undoes any override
 * made by an earlier test. Tests build screens through Screens, advance frames with Engine.Run,
 * and check PlayerPrefs, handler's static fields and UI text.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The jobs that go online, against the stand-in server, started here in this process.
public class Online : Scene
{
	const string server = "http://127.0.0.1:8086";

	static Online()
	{
		// Takes the entry point of the assembly named "server", so the server runs through its own
		// Main with the "--urls" argument.
		var main = Assembly.Load("server").EntryPoint;
		// IsBackground lets the test process exit while this thread is still running.
		new Thread(() => main.Invoke(null, new object[] { new[] { "--urls", server } })) { IsBackground = true }.Start();
		using var http = new HttpClient();
		// Polls up to 50 times, 200 ms apart, about 10 seconds. If every attempt fails, the
		// constructor returns anyway.
		for (int i = 0; i < 50; i++)
			try
			{
				// Any HTTP response, even an error status, ends the wait. GetAsync throws only
				// when no connection is made, and Wait wraps that in AggregateException.
				http.GetAsync(server + "/game/setUser.php").Wait();
				return;
			}
			catch (AggregateException)
			{
				Thread.Sleep(200);
			}
	}

	public Online() => Environment.SetEnvironmentVariable("WWW_SERVER", server);

	[Fact]
	public void GuestSignsUpOnceAndIsKept()
	{
		var first = Screens.Make("guest", null, typeof(registerGuest));
		Engine.Run(2);
		var id = PlayerPrefs.GetString("id");
		Assert.NotEqual("", id);
		var second = Screens.Make("guest", null, typeof(registerGuest));
		Engine.Run(2);
		Application.LoadLevel("Game");
		// First must still be a live object and second a destroyed one, so only one guest screen
		// is kept.
		Assert.True(first && !second);
	}

	[Fact]
	public void FailedSignUpStoresNothingAndAStoredIdAsksNothing()
	{
		// Points at an address the started server does not listen on, so the sign-up request
		// fails.
		Environment.SetEnvironmentVariable("WWW_SERVER", "http://127.0.0.1:9");
		Screens.Make("guest", null, typeof(registerGuest));
		Assert.Contains("ID ERROR", Log(() => Engine.Run(2)));
		Assert.Equal("", PlayerPrefs.GetString("id"));
		registerGuest.created = false;
		PlayerPrefs.SetString("id", "7");
		Screens.Make("guest", null, typeof(registerGuest));
		Assert.DoesNotContain("ID", Log(() => Engine.Run(2)));
	}

	[Fact]
	public void ScoreIsStoredAndPosted()
	{
		PlayerPrefs.SetString("id", "scorer");
		PlayerPrefs.SetFloat("totalscore", 100);
		handler.score = 70;
		// The label shows the stored total of 100 rather than 70, yet 70 is still written to the
		// score key and to the daily key built from day, month and year.
		Assert.Equal("100", Screens.Score().text);
		Assert.Equal((70f, 70f), (PlayerPrefs.GetFloat("score"), PlayerPrefs.GetFloat("score_daily" + DateTime.Now.Day + "_" + DateTime.Now.Month + "_" + DateTime.Now.Year)));
		handler.score = 130;
		Assert.Equal("130", Screens.Score().text);
		var form = new WWWForm();
		form.AddField("json", "{\"data\":[{\"name\":\"S\",\"id\":\"scorer\"}]}");
		// A friend with id "scorer" is expected back with the posted 130.
		Assert.Equal("[{\"name\":\"S\",\"score\":130}]", new WWW("http://game-server.example/game/getFriendsLeaderboard.php", form).text);
	}

	[Fact]
	public void ChallengeIsAcceptedPlayedAndRewardedOnce()
	{
		PlayerPrefs.SetString("id", "A");
		(handler.challenge_no, handler.challenge_id, handler.challenge_status, handler.score) = ("", "B", "challenge", 40);
		Screens.Score();

		PlayerPrefs.SetString("id", "B");
		var rows = Screens.Challenges();
		Engine.Run(3);
		var row = rows.transform.GetChild(0);
		// B sees A's 40 and WAIT for its own unplayed score.
		Assert.Equal(new[] { "Guest A", "40", "Guest B", "WAIT" }, Texts(row, "name1", "score1", "name2", "score2"));
		Assert.False(rows.transform.GetChild(1).gameObject.activeInHierarchy || rows.message.activeInHierarchy);
		row.FindChild("challenge").GetComponent<Button>().onClick.Invoke();
		Assert.Equal(("Game", "B", "challenge"), (Application.loadedLevelName, handler.challenge_id, handler.challenge_status));
		Assert.NotEqual("", handler.challenge_no);
		handler.score = 60;
		Screens.Score();

		PlayerPrefs.SetString("id", "A");
		// A views the result twice. The message shows only the first time and life stays at 1, so
		// the reward is given once.
		for (int life = 1; life <= 2; life++)
		{
			rows = Screens.Challenges();
			Engine.Run(3);
			Assert.Equal(new[] { "Guest A", "40", "Guest B", "60" }, Texts(rows.transform.GetChild(0), "name1", "score1", "name2", "score2"));
			Assert.Null(rows.transform.GetChild(0).FindChild("challenge"));
			Assert.Equal((life == 1, 1), (rows.message.activeInHierarchy, PlayerPrefs.GetInt("life")));
		}
	}

	[Fact]
	public void FriendsAreListedAndChallenged()
	{
		PlayerPrefs.SetInt("facebook", 1);
		var list = Screens.Friends();
		// With facebook set but no AccessToken, no friend rows are built.
		Engine.Run(8);
		Assert.Equal(0, list.transform.childCount);

		PlayerPrefs.SetString("AccessToken", "token");
		list = Screens.Friends();
		Engine.Run(8);
		var friend = list.transform.GetChild(0);
		Assert.Equal((3, "Badrul"), (list.transform.childCount, friend.FindChild("name").GetComponent<Text>().text));
		Assert.NotNull(friend.FindChild("picture").renderer.material.mainTexture);
		friend.FindChild("challenge").GetComponent<Button>().onClick.Invoke();
		Assert.Equal(("Game", "9001", "", "challenge"), (Application.loadedLevelName, handler.challenge_id, handler.challenge_no, handler.challenge_status));
	}

	[Fact]
	public void LeaderboardRanksFriendsBestFirst()
	{
		foreach (var (id, score) in new[] { ("9001", 30), ("9002", 90), ("9003", 60) })
		{
			// Clearing PlayerPrefs keeps each player's best score from carrying over to the next
			// one.
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetString("id", id);
			handler.score = score;
			Screens.Score();
		}
		PlayerPrefs.SetString("AccessToken", "token");
		var board = Screens.Leaderboard();
		Engine.Run(3);
		var rows = Enumerable.Range(0, 4).Select(i => string.Join(" ", Texts(board.transform.GetChild(i), "Rank", "Name", "Score")));
		// Rows are ordered by score, highest first, and the fourth row has an empty name and
		// score.
		Assert.Equal(new[] { "1 Chong 90", "2 Devi 60", "3 Badrul 30", "4  " }, rows);
	}
}
