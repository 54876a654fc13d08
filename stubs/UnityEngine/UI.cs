// Stands in for Unity's UI components and events: what the game's scripts call, and Invoke,
// with which the host clicks a button.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) => listeners.Add(call);

		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray())
				call();
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : Component
	{
		public Color color = Color.white;
	}

	public class Text : Component
	{
		public string text = "";
	}

	public class Button : Component
	{
		public Events.UnityEvent onClick { get; } = new Events.UnityEvent();
	}
}
