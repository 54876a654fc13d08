// Stands in for Unity's Time, Input and Application. Input has no devices here: the host sets
// axes, keys and a button's release through the members marked for it.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public enum KeyCode
	{
		None = 0,
		RightArrow = 275,
		LeftArrow = 276
	}

	public static class Input
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly HashSet<string> buttonsUp = new HashSet<string>();

		/// <summary>0 for an axis nobody set.</summary>
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;
		public static bool GetKey(KeyCode key) => keys.Contains(key);
		public static bool GetButtonUp(string buttonName) => buttonsUp.Contains(buttonName);

		/// <summary>Host: hold an axis at value until set again.</summary>
		public static void SetAxis(string axisName, float value) => axes[axisName] = value;

		/// <summary>Host: press or release a key.</summary>
		public static void SetKey(KeyCode key, bool down)
		{
			if (down)
				keys.Add(key);
			else
				keys.Remove(key);
		}

		/// <summary>Host: the button goes up in the next frame only.</summary>
		public static void ReleaseButton(string buttonName) => buttonsUp.Add(buttonName);

		internal static void EndFrame() => buttonsUp.Clear();

		internal static void Clear()
		{
			axes.Clear();
			keys.Clear();
			buttonsUp.Clear();
		}
	}

	public static class Application
	{
		internal static string pendingLevel;
		internal static bool quitRequested;

		public static string loadedLevelName { get; internal set; }

		/// <summary>Loads the scene at the end of the frame.</summary>
		public static void LoadLevel(string name) => pendingLevel = name;

		/// <summary>Ends the game at the end of the frame.</summary>
		public static void Quit() => quitRequested = true;
	}
}
