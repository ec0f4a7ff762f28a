// The start: does the Unity host's part on the stand-in engine. Each screen builds what the game's
// scene holds and attaches the real scripts; the run below plays every job and prints what it did.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// What a Facebook sign-in leaves behind.
PlayerPrefs.SetInt("facebook", 1);
// Each Set rewrites PlayerPrefs.json beside the program, so these keys and whatever the run stores
// carry over into the next run.
PlayerPrefs.SetString("AccessToken", "example-token");

// With a null parent the guest object is a root, so the next LoadLevel destroys it unless
// DontDestroyOnLoad marked it.
Screens.Make("guest", null, typeof(registerGuest));
Screens.Page("Game Main Menu", 1, true);
// Each frame adds 0.02 to Time.time, so 150 frames reach 3 seconds, past the page's 1-second
// timer; every WWW made meanwhile blocks its frame until the reply arrives.
Engine.Run(150);
Console.WriteLine("Guest id: " + PlayerPrefs.GetString("id"));

var (effects, music, player) = Screens.Settings();
// Scripts get Awake when added but Start only on their first Frame, so this frame sets the toggles
// from the stored flags before they are changed below.
Engine.Frame();
effects.GetComponent<Toggle>().isOn = false;
effects.check();
Console.WriteLine($"Sound effects off: volume {AudioListener.volume}; music on: {music.GetComponent<Toggle>().isOn}, playing: {player.audio.isPlaying}");
// Switching effects back on stores 0 under sound_effect and restores volume 1, as the Sound tests
// check, so the next run is not left silent.
effects.GetComponent<Toggle>().isOn = true;
effects.check();

var tutor = Screens.Tutorial();
// Ten calls step through the ten pictures, and the tenth also loads Game Main Menu, so this prints
// picture 10.
for (int i = 0; i < 10; i++) tutor.Next();
Console.WriteLine("Tutorial showed " + tutor.GetComponent<Image>().sprite.name);

Round();
// Score loads Game Over, which destroys the round's root objects, then runs two frames of the
// submit and best-total screens.
Console.WriteLine("Best total: " + Screens.Score().text);

var friends = Screens.Friends();
Engine.Run(10);
var names = Enumerable.Range(0, friends.transform.childCount).Select(i => friends.transform.GetChild(i).FindChild("name").GetComponent<Text>().text);
Console.WriteLine("Friends listed: " + string.Join(", ", names));
// Invoke calls the button's listeners directly; the second player below signs in with the id this
// leaves in handler.challenge_id.
friends.transform.GetChild(0).FindChild("challenge").GetComponent<Button>().onClick.Invoke();
Round();
Screens.Score();

// The friend signs in on this device, accepts and plays.
var me = PlayerPrefs.GetString("id");
PlayerPrefs.SetString("id", handler.challenge_id);
var theirs = Screens.Challenges();
Engine.Run(3);
theirs.transform.GetChild(0).FindChild("challenge").GetComponent<Button>().onClick.Invoke();
Round();
Screens.Score();
PlayerPrefs.SetString("id", me);

var challenges = Screens.Challenges();
Engine.Run(2);
// All five rows start hidden, so only rows the frames turned on are printed.
foreach (var row in Enumerable.Range(0, 5).Select(i => challenges.transform.GetChild(i)).Where(r => r.gameObject.activeInHierarchy))
	Console.WriteLine("Challenge: " + string.Join(" ", new[] { "name1", "score1", "name2", "score2" }.Select(t => row.FindChild(t).GetComponent<Text>().text)));
Console.WriteLine($"Message shown: {challenges.message.activeInHierarchy}, lives won: {PlayerPrefs.GetInt("life")}");

var board = Screens.Leaderboard();
Engine.Run(3);
// A Text starts as an empty string, so rows left unfilled are skipped.
foreach (var row in Enumerable.Range(0, 10).Select(i => board.transform.GetChild(i)).Where(r => r.FindChild("Name").GetComponent<Text>().text != ""))
	Console.WriteLine("Leaderboard: " + string.Join(" ", new[] { "Rank", "Name", "Score" }.Select(t => row.FindChild(t).GetComponent<Text>().text)));

Screens.Page("Settings", 0, false);
Engine.Frame();
// The press lasts one frame, since Frame clears it at its end; an untimed page with a scene loads
// it on that press.
Input.Press(Vector3.zero);
Engine.Frame();
// A page with an empty scene ignores clicks; without a fader its LoadPage loads at once.
var menu = Screens.Page("", 0, false);
menu.LoadURL("https://example.com/");
menu.LoadMail("player@example.com");
menu.LoadPage("Game Main Menu");

// Taps a plain object, a shuttle, an obstacle and a chance power-up; a fifth lands on the Floor.
static void Round()
{
	// Game resets chance to 3, score and tap to 0 and inventory to 10, and puts the camera at z
	// -10.
	var (floor, lives, score) = Screens.Game();
	// Bodies stand 2 units apart and Raycast takes only bodies within 1 unit of the ray, so each
	// tap hits its own target; the shuttle at (0, 2) maps to screen (400, 500), and the ray maps
	// back to (0, 2).
	var taps = new[] { Screens.Falling(-2, 2), Screens.Falling(0, 2, shuttle: true), Screens.Falling(2, 2, obstacle: true), Screens.Falling(4, 2, powerUp: true) };
	var dropped = Screens.Falling(-4, 2);
	// This frame runs every Start before any tap.
	Engine.Frame();
	foreach (var t in taps) Screens.Tap(t);
	dropped.OnCollisionEnter(new Collision { gameObject = floor });
	Engine.Run(20);
	// A life counts as shown while its Image is fully opaque; the 20 frames let the displays catch
	// up.
	Console.WriteLine($"Round: score {score.text}, taps {handler.tap}, chances {handler.chance}, lives shown {lives.Count(l => l.GetComponent<Image>().color.a == 1)}");
}

public static class Screens
{
	public static GameObject Make(string name, GameObject parent, params Type[] components)
	{
		var g = new GameObject(name);
		if (parent) g.transform.SetParent(parent.transform);
		foreach (var c in components) g.AddComponent(c);
		return g;
	}

	// A scene leaves an unset scene name as "", as Unity's serializer does.
	public static page Page(string scene, float timer, bool fader)
	{
		var g = Make("page", null, typeof(AudioSource));
		if (fader)
		{
			g.AddComponent<GUITexture>().color = Color.black;
			g.AddComponent<screenFader>();
		}
		var p = g.AddComponent<page>();
		(p.scene, p.timer) = (scene, timer);
		return p;
	}

	public static (sound, sound_music, sound_music_check) Settings()
	{
		Make("setting", null, typeof(setting));
		return (Make("effects", null, typeof(Toggle), typeof(sound)).GetComponent<sound>(),
			Make("music", null, typeof(Toggle), typeof(sound_music)).GetComponent<sound_music>(),
			Make("player", null, typeof(AudioSource), typeof(sound_music_check)).GetComponent<sound_music_check>());
	}

	public static tutorial Tutorial()
	{
		var t = Make("tutorial", null, typeof(Image)).AddComponent<tutorial>();
		t.gambar = Enumerable.Range(1, 10).Select(i => new Sprite { name = "picture " + i }).ToArray();
		return t;
	}

	// A new round: the camera, the Floor, three lives and the score.
	public static (GameObject, shuttle[], Text) Game()
	{
		(handler.chance, handler.score, handler.tap, handler.inventory) = (3, 0, 0, 10);
		Make("Main Camera", null, typeof(Camera)).transform.localPosition = new Vector3(0, 0, -10);
		var floor = Make("Floor", null, typeof(AudioSource));
		floor.tag = "Floor";
		var lives = Enumerable.Range(1, 3).Select(i => Make("life", null, typeof(Image), typeof(shuttle)).GetComponent<shuttle>()).ToArray();
		for (int i = 0; i < 3; i++) lives[i].no = i + 1;
		return (floor, lives, Make("score", null, typeof(Text), typeof(viewScore)).GetComponent<Text>());
	}

	public static tap Falling(float x, float y, bool shuttle = false, bool obstacle = false, bool powerUp = false, Power type = Power.chance)
	{
		var g = Make("falling", null, typeof(Rigidbody), typeof(Renderer), typeof(AudioSource));
		g.transform.localPosition = new Vector3(x, y, 0);
		var t = g.AddComponent<tap>();
		(t.shuttle, t.obstacle, t.powerUp, t.powerUpType, t.shuttleBlue, t.shuttleRed) = (shuttle, obstacle, powerUp, type, new Texture(), new Texture());
		return t;
	}

	public static void Tap(Component target)
	{
		Input.Press(Camera.main.WorldToScreenPoint(target.transform.position));
		Engine.Frame();
	}

	// The score screen after a round: shows the stored best once its frames have run.
	public static Text Score()
	{
		Application.LoadLevel("Game Over");
		Make("submit", null, typeof(setScore));
		var best = Make("best", null, typeof(Text), typeof(viewTotalScore));
		Engine.Run(2);
		return best.GetComponent<Text>();
	}

	public static GameObject Friends() => Make("friends", null, typeof(friend_list));

	static GameObject Rows(int count, params string[] texts)
	{
		var list = Make("list", null);
		for (int i = 0; i < count; i++)
		{
			var row = Make("row", list);
			foreach (var t in texts) Make(t, row, typeof(Text));
		}
		return list;
	}

	// Five hidden rows, each with a challenge button, and a hidden message.
	public static getChallenge Challenges()
	{
		var list = Rows(5, "name1", "score1", "name2", "score2");
		for (int i = 0; i < 5; i++)
		{
			Make("challenge", list.transform.GetChild(i).gameObject, typeof(Button), typeof(accept_challenge));
			list.transform.GetChild(i).gameObject.SetActive(false);
		}
		var c = list.AddComponent<getChallenge>();
		c.message = Make("message", null);
		c.message.SetActive(false);
		return c;
	}

	public static rankFriend Leaderboard() => Rows(10, "Score", "Rank", "Name").AddComponent<rankFriend>();
}
