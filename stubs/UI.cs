// Stand-in for Unity's UI (UnityEngine.UI) and events (UnityEngine.Events): a text, a button and the
// event its tap raises. The host reads the texts and taps the buttons.
namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public class UnityEvent
	{
		UnityAction calls;

		public void AddListener (UnityAction call)
		{
			calls += call;
		}

		public void RemoveAllListeners ()
		{
			calls = null;
		}

		public void Invoke ()
		{
			calls?.Invoke ();
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Button : Behaviour
	{
		public readonly Events.UnityEvent onClick = new Events.UnityEvent ();
	}
}
