// Stand-in for Unity's UI and UnityEvent: the members that the game's scripts call. Not Unity's code.
namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		UnityAction calls;
		public void AddListener(UnityAction call) => calls += call;
		public void Invoke() => calls?.Invoke();
	}
}

namespace UnityEngine.UI
{
	public class Button : Behaviour
	{
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}

	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Toggle : Behaviour
	{
		public bool isOn = true;
	}

	public class Image : Behaviour
	{
		public Color color = Color.white;
		public Sprite sprite;
	}
}
