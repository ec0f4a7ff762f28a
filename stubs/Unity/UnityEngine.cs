// Stand-in for the Unity engine: only what the game's scripts call, plus Engine, the host's part
// (run a frame, reset), Input.Press and Camera.WorldToScreenPoint. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;
		public static implicit operator bool(Object o) => o != null && !o.destroyed;

		// Acts at once; a destroyed object keeps its components, so a script may finish its frame.
		public static void Destroy(Object o)
		{
			// Only a GameObject is destroyed here, and at once; a component passed in is left as
			// is, unlike Unity, which removes that component, and which waits until the end of the
			// frame.
			if (!(o is GameObject g) || !g) return;
			g.destroyed = true;
			GameObject.all.Remove(g);
			foreach (var c in g.components) c.destroyed = true;
			foreach (var t in g.transform.children.ToArray()) Destroy(t.gameObject);
			g.transform.parent?.children.Remove(g.transform);
		}

		public static void DontDestroyOnLoad(Object o) => ((GameObject)o).kept = true;

		// Resources.Load builds a fresh tree on each call, so it is handed on as the copy.
		public static Object Instantiate(Object o) => o;
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool active = true, kept;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			all.Add(this);
			transform = AddComponent<Transform>();
		}

		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public AudioSource audio => GetComponent<AudioSource>();
		public void SetActive(bool value) => active = value;
		/// <summary>
		/// An undefined tag gives null here and inactive objects can be found, unlike Unity, which
		/// throws for an undefined tag and returns only active objects.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => all.Find(g => g.tag == tag);
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour m) Engine.Call(m, "Awake");
			return c;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
		public GUITexture guiTexture => GetComponent<GUITexture>();
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		public Transform parent;
		public Vector3 localPosition, localScale = new Vector3(1, 1, 1);
		public Vector3 position => parent == null ? localPosition : parent.position + localPosition;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public Transform FindChild(string name) => children.Find(c => c.gameObject.name == name);

		public void SetParent(Transform p)
		{
			parent?.children.Remove(this);
			parent = p;
			p.children.Add(this);
		}
	}

	// The host's part: frames, coroutines, falling bodies.
	public static class Engine
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator e;
			public float until;
			public bool done;
		}
		static List<Routine> routines = new List<Routine>();

		internal static object Call(MonoBehaviour m, string method) => m.GetType().GetMethod(method, Type.EmptyTypes)?.Invoke(m, null);

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator e)
		{
			var r = new Routine { owner = owner, e = e };
			routines.Add(r);
			Step(r);
		}

		// WaitForSeconds resumes once Time.time has reached its end; any other value, the next frame.
		static void Step(Routine r)
		{
			if (r.e.MoveNext())
				r.until = Time.time + (r.e.Current is WaitForSeconds w ? w.seconds : 0);
			else
				r.done = true;
		}

		public static void Frame()
		{
			Time.time += Time.deltaTime;
			routines.RemoveAll(r => r.done || !r.owner);
			// Coroutines resume here before any Update of the frame, whereas Unity resumes yield
			// null and WaitForSeconds after Update.
			foreach (var r in routines.ToArray())
				if (r.owner && r.until <= Time.time) Step(r);
			foreach (var g in GameObject.all.ToArray())
				foreach (var c in g.components.ToArray())
					if (c is MonoBehaviour m && m && m.enabled && g.activeInHierarchy)
					{
						if (!m.started)
						{
							m.started = true;
							if (Call(m, "Start") is IEnumerator e) m.StartCoroutine(e);
						}
						if (m) Call(m, "Update");
					}
			foreach (var g in GameObject.all.ToArray())
				if (g.GetComponent<Rigidbody>() is Rigidbody body && g.activeInHierarchy)
				{
					body.velocity += Physics.gravity * Time.deltaTime;
					g.transform.localPosition += body.velocity * Time.deltaTime;
				}
			Input.down = false;
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		public static void Reset()
		{
			foreach (var g in GameObject.all.ToArray()) Object.Destroy(g);
			routines.Clear();
			PlayerPrefs.DeleteAll();
			Time.time = 0;
			AudioListener.volume = 1;
			Application.loadedLevelName = null;
		}
	}

	public static class Application
	{
		public static string loadedLevelName;
		public static void OpenURL(string url) => Debug.Log("OpenURL " + url);

		public static void LoadLevel(string name)
		{
			Debug.Log("LoadLevel " + name);
			loadedLevelName = name;
			// No contents of the named scene are built here, whereas Unity loads that scene's
			// objects.
			foreach (var g in GameObject.all.ToArray())
				if (g.transform.parent == null && !g.kept) Object.Destroy(g);
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
	}

	public static class Time
	{
		/// <summary>
		/// deltaTime stays 0.02 here and timeScale is never applied, whereas Unity measures each
		/// frame and scales time and deltaTime by timeScale.
		/// </summary>
		public static float time, deltaTime = 0.02f, timeScale = 1;
	}

	public static class Screen
	{
		public static int width = 800, height = 600;
	}

	public static class Random
	{
		public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
		public static float value => System.Random.Shared.NextSingle();
	}

	public static class Input
	{
		internal static bool down;
		public static Vector3 mousePosition;
		public static bool GetMouseButtonDown(int button) => down && button == 0;

		// Holds the left button down at a screen point for the next frame.
		public static void Press(Vector3 screenPoint)
		{
			mousePosition = screenPoint;
			down = true;
		}
	}

	// Kept in a file beside the program, so they last across runs.
	public static class PlayerPrefs
	{
		static string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
		static Dictionary<string, string> prefs = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();

		static void Set(string key, IConvertible value)
		{
			prefs[key] = value.ToString(CultureInfo.InvariantCulture);
			// The file is rewritten on every Set here, whereas Unity writes preferences to disk on
			// Save or when the application quits.
			File.WriteAllText(file, JsonSerializer.Serialize(prefs));
		}

		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value);
		public static int GetInt(string key) => int.TryParse(GetString(key), out var i) ? i : 0;
		public static float GetFloat(string key) => float.TryParse(GetString(key), CultureInfo.InvariantCulture, out var f) ? f : 0;
		public static string GetString(string key) => prefs.GetValueOrDefault(key, "");

		public static void DeleteAll()
		{
			prefs.Clear();
			File.Delete(file);
		}
	}

	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string field, string value) => fields.Add(new KeyValuePair<string, string>(field, value));
		public void AddField(string field, int value) => AddField(field, value.ToString());
	}

	// A real request, done in the constructor; WWW_SERVER, when set, takes the place of the scheme
	// and host of every address.
	public class WWW
	{
		static HttpClient http = new HttpClient();
		public string text = "", error;

		/// <summary>
		/// The request blocks until the reply arrives, whereas Unity's WWW downloads in the
		/// background and is yielded or polled until done.
		/// </summary>
		public WWW(string url, WWWForm form = null)
		{
			var server = Environment.GetEnvironmentVariable("WWW_SERVER");
			if (!string.IsNullOrEmpty(server)) url = server + new Uri(url).PathAndQuery;
			try
			{
				var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
				var reply = http.Send(request);
				text = Encoding.UTF8.GetString(reply.Content.ReadAsByteArrayAsync().Result);
				if ((int)reply.StatusCode >= 400) error = (int)reply.StatusCode + " " + reply.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		/// <summary>
		/// Each access gives a new empty Texture2D, whereas Unity decodes the downloaded image.
		/// </summary>
		public Texture2D texture => new Texture2D();
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class WaitForEndOfFrame { }

	public class Resources
	{
		// A prefab file holds one line a child: its name, then the full names of its components.
		public static Object Load(string path)
		{
			var root = new GameObject(path);
			foreach (var line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab")))
			{
				var words = line.Split(' ');
				var child = new GameObject(words[0]);
				child.transform.SetParent(root.transform);
				foreach (var type in words.Skip(1))
					child.AddComponent(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(type)).First(t => t != null));
			}
			return root;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public void AddForce(Vector3 force) => velocity += force * Time.deltaTime;
		public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
		public void AddTorque(Vector3 torque) { }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		// The nearest body within one unit of the ray, which runs along z.
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			var body = GameObject.all.Where(g => g.GetComponent<Rigidbody>() && g.activeInHierarchy)
				.Select(g => g.transform.position).Where(p => Vector2.Distance(new Vector2(p.x, p.y), new Vector2(ray.origin.x, ray.origin.y)) < 1)
				.OrderBy(p => p.z).ToList();
			hit = new RaycastHit { point = body.Count > 0 ? new Vector3(ray.origin.x, ray.origin.y, body[0].z) : default };
			return body.Count > 0;
		}
	}

	public struct Ray
	{
		public Vector3 origin;
	}

	public struct RaycastHit
	{
		public Vector3 point;
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	// Orthographic, looking along z, 100 pixels a unit, the screen's centre at the camera.
	public class Camera : Behaviour
	{
		public static Camera main => GameObject.all.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c);
		public Ray ScreenPointToRay(Vector3 p) => new Ray { origin = transform.position + new Vector3((p.x - Screen.width / 2f) / 100, (p.y - Screen.height / 2f) / 100, 0) };
		public Vector3 WorldToScreenPoint(Vector3 p) => (p - transform.position) * 100 + new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Sprite : Object { }

	// Plays for a tenth of a second.
	public class AudioSource : Behaviour
	{
		float end = -1;
		public void Play() => end = Time.time + 0.1f;
		public bool isPlaying => Time.time < end;
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
		public Color color;
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) => (this.x, this.y, this.width, this.height) = (x, y, width, height);
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
		public static Color clear => new Color(0, 0, 0, 0);
		public static Color black => new Color(0, 0, 0, 1);
		public static Color white => new Color(1, 1, 1, 1);

		public static Color Lerp(Color from, Color to, float t)
		{
			t = Math.Clamp(t, 0, 1);
			return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
		}
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) => (this.x, this.y) = (x, y);
		public static float Distance(Vector2 a, Vector2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
		public static Vector3 zero => default;
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : zero;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
		public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
	}
}
