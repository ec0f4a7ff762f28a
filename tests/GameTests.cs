using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on an empty scene, with no preferences and a fresh shared state.
public class Scene
{
	public Scene()
	{
		Engine.Reset();
		// Engine.Reset leaves this static flag alone, so a guest made in one test would otherwise
		// carry into the next.
		registerGuest.created = false;
		(handler.challenge_no, handler.challenge_id, handler.challenge_status, handler.slow, handler.clear) = (null, null, null, 0, false);
	}

	protected static string Log(Action action)
	{
		var log = new StringWriter();
		Console.SetOut(log);
		action();
		return log.ToString();
	}

	protected static string[] Texts(Transform row, params string[] names) => names.Select(n => row.FindChild(n).GetComponent<Text>().text).ToArray();
}

public class Play : Scene
{
	[Fact]
	public void TapsBounceAndScoreByKind()
	{
		Screens.Game();
		var plain = Screens.Falling(-2, 0);
		var blue = Screens.Falling(0, 0, shuttle: true);
		var red = Screens.Falling(2, 0, shuttle: true);
		// The first frame runs each Start, which the taps need; the shuttle kinds are set after
		// it.
		Engine.Frame();
		(blue.shuttleType, red.shuttleType) = ("blue", "red");
		Screens.Tap(plain);
		// A plain tap scores 10, a blue shuttle 20 more and a red one 30 more: 10 + 20 + 30 = 60,
		// with one tap counted each.
		Assert.Equal(10, handler.score);
		Assert.True(plain.rigidbody.velocity.y > 0);
		Screens.Tap(blue);
		Assert.Equal(30, handler.score);
		Screens.Tap(red);
		Assert.Equal((60f, 3), (handler.score, handler.tap));
	}

	[Fact]
	public void ObstacleTapCostsAChance()
	{
		var (floor, _, _) = Screens.Game();
		var rock = Screens.Falling(0, 0, obstacle: true);
		Engine.Frame();
		Screens.Tap(rock);
		// The obstacle takes chance from 3 to 2, scores nothing and plays the Floor's sound.
		Assert.Equal((2, 0f), (handler.chance, handler.score));
		Assert.True(floor.audio.isPlaying);
	}

	[Fact]
	public void PowerUpsPayThenEverythingFadesAway()
	{
		Screens.Game();
		var chance = Screens.Falling(-2, 0, powerUp: true);
		var time = Screens.Falling(0, 0, powerUp: true, type: Power.time);
		var clear = Screens.Falling(2, 0, powerUp: true, type: Power.clear);
		var plain = Screens.Falling(4, 0);
		Engine.Frame();
		Screens.Tap(chance);
		// The chance power-up adds a chance and 50 points; time sets slow to 2 and adds 50; clear
		// adds 50 and zeroes inventory and tap.
		Assert.Equal((4, 50f), (handler.chance, handler.score));
		Screens.Tap(time);
		Assert.Equal((2f, 100f), (handler.slow, handler.score));
		Screens.Tap(clear);
		Assert.Equal((150f, 0, 0, true), (handler.score, handler.inventory, handler.tap, handler.clear));
		Engine.Run(2);
		Assert.False(handler.clear);
		// 60 more frames are 1.2 seconds, by which the remaining objects have been destroyed.
		Engine.Run(60);
		Assert.False(plain.gameObject || chance.gameObject || clear.gameObject);
	}

	[Fact]
	public void OnlyAPlainObjectLandingOnTheFloorCosts()
	{
		var (floor, _, _) = Screens.Game();
		var landing = new Collision { gameObject = floor };
		var plain = Screens.Falling(0, 0);
		plain.OnCollisionEnter(landing);
		plain.OnCollisionEnter(landing);
		Screens.Falling(2, 0, obstacle: true).OnCollisionEnter(landing);
		Screens.Falling(4, 0, powerUp: true).OnCollisionEnter(landing);
		// Only the first landing of the plain object costs, 3 to 2 chances and 10 to 9 inventory;
		// the repeat, the obstacle and the power-up cost nothing.
		Assert.Equal((2, 9), (handler.chance, handler.inventory));
		// Built without an AudioSource, this object must still be removed after landing.
		var silent = Screens.Make("silent", null, typeof(Rigidbody), typeof(Renderer), typeof(tap)).GetComponent<tap>();
		silent.OnCollisionEnter(landing);
		Engine.Run(60);
		Assert.False(silent.gameObject);
	}

	[Fact]
	public void TapOnEmptySpaceOrARisingObjectDoesNothing()
	{
		Screens.Game();
		var plain = Screens.Falling(0, 0);
		Engine.Frame();
		// (3, 3) lies more than 4 units from the body at the origin, beyond Raycast's 1-unit
		// reach.
		Input.Press(Camera.main.WorldToScreenPoint(new Vector3(3, 3, 0)));
		Engine.Frame();
		plain.rigidbody.velocity = new Vector3(0, 1, 0);
		Screens.Tap(plain);
		Assert.Equal((0f, 0), (handler.score, handler.tap));
	}
}

public class Displays : Scene
{
	[Fact]
	public void LivesFollowTheChances()
	{
		var (_, lives, _) = Screens.Game();
		Engine.Frame();
		handler.chance = 1;
		Engine.Run(16);
		// With one chance left, 16 frames (0.32 seconds) leave only the first life opaque.
		Assert.Equal(new[] { 1f, 0, 0 }, lives.Select(l => l.GetComponent<Image>().color.a));
	}

	[Fact]
	public void ScoreFollowsTheRoundAndTotalShowsTheStoredBest()
	{
		var (_, _, score) = Screens.Game();
		PlayerPrefs.SetFloat("totalscore", 250);
		var best = Screens.Make("best", null, typeof(Text), typeof(viewTotalScore));
		Engine.Frame();
		handler.score = 40;
		Engine.Run(16);
		Assert.Equal(("40", "250"), (score.text, best.GetComponent<Text>().text));
	}
}

public class Sound : Scene
{
	[Fact]
	public void TogglesShowAndStoreTheFlagsAndSettingSetsTheVolume()
	{
		PlayerPrefs.SetInt("sound_effect", 1);
		var (effects, music, _) = Screens.Settings();
		Engine.Frame();
		// A stored 1 means off: sound_effect 1 clears the effects toggle and sets volume 0, while
		// the unset music flag reads 0 and shows on.
		Assert.Equal((false, true, 0f), (effects.GetComponent<Toggle>().isOn, music.GetComponent<Toggle>().isOn, AudioListener.volume));
		effects.GetComponent<Toggle>().isOn = true;
		effects.check();
		music.GetComponent<Toggle>().isOn = false;
		music.check();
		// check stores the reverse of each toggle: effects on gives 0, music off gives 1.
		Assert.Equal((0, 1, 1f), (PlayerPrefs.GetInt("sound_effect"), PlayerPrefs.GetInt("sound_music"), AudioListener.volume));
	}

	[Fact]
	public void MusicPlaysOnlyWhenOn()
	{
		var (_, _, player) = Screens.Settings();
		Engine.Frame();
		Assert.True(player.audio.isPlaying);
		PlayerPrefs.SetInt("sound_music", 1);
		(_, _, player) = Screens.Settings();
		Engine.Frame();
		Assert.False(player.audio.isPlaying);
	}
}

public class Navigation : Scene
{
	[Fact]
	public void PageLoadsAfterItsTimer()
	{
		Screens.Page("Game Main Menu", 1, false);
		Engine.Run(45);
		// 45 frames are 0.9 seconds, short of the 1-second timer; 55 frames are 1.1.
		Assert.Null(Application.loadedLevelName);
		Engine.Run(10);
		Assert.Equal("Game Main Menu", Application.loadedLevelName);
	}

	[Fact]
	public void OnlyAnUntimedPageWithASceneLoadsOnAClick()
	{
		Screens.Page("Later", 5, false);
		Screens.Page("", 0, false);
		Screens.Page("Settings", 0, false);
		Engine.Frame();
		Assert.Null(Application.loadedLevelName);
		Input.Press(Vector3.zero);
		Engine.Frame();
		// Later has a timer and the middle page has no scene, so only Settings loads on the press.
		Assert.Equal("Settings", Application.loadedLevelName);
	}

	[Fact]
	public void LoadPageFadesFirstWhenAFaderIsPresent()
	{
		var page = Screens.Page("", 0, true);
		Engine.Run(100);
		page.LoadPage("Game");
		// After LoadPage, 5 frames are not enough, but 35 frames are.
		Engine.Run(5);
		Assert.Null(Application.loadedLevelName);
		Engine.Run(30);
		Assert.Equal("Game", Application.loadedLevelName);
	}

	[Fact]
	public void LoadUrlMailAndPage()
	{
		var page = Screens.Page("", 0, false);
		var log = Log(() =>
		{
			page.LoadURL("https://example.com/");
			page.LoadMail("a@example.com");
			page.LoadPage("Credits");
		});
		Assert.Contains("OpenURL https://example.com/", log);
		// The mail link carries a fixed subject and body, with spaces encoded as %20.
		Assert.Contains("OpenURL mailto:a@example.com?subject=Product%20Inquiry&body=Any%20inquiry", log);
		Assert.Equal("Credits", Application.loadedLevelName);
	}
}

public class Tutorial : Scene
{
	[Fact]
	public void NextStepsThePicturesThenLoadsTheMenu()
	{
		var tutor = Screens.Tutorial();
		tutor.Next();
		Assert.Equal("picture 1", tutor.GetComponent<Image>().sprite.name);
		for (int i = 1; i < 9; i++) tutor.Next();
		Assert.Null(Application.loadedLevelName);
		tutor.Next();
		Assert.Equal(("Game Main Menu", "picture 10"), (Application.loadedLevelName, tutor.GetComponent<Image>().sprite.name));
	}
}
