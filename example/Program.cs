/*
 * Plays a scene from text commands read on standard input, one command per line. Main registers
 * the scene builders, launches the scene named by the first argument (MainMenu by default) and
 * runs one frame. It then hands each non-blank line to Run until input ends or a script quits. Run
 * parses the line and drives the engine's Input, clicks a button, advances frames or prints the
 * scene through Show. A line that names no known command, or fails its checks, is echoed to
 * standard error and changes nothing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine player's part: loads a scene and plays it from commands read on standard input.
/// </summary>
public static class Program
{
	// The input axes and buttons of the project's input settings.
	static readonly string[] axes = { "Horizontal", "Vertical", "WheelHorizontal", "WheelVertical" };
	/// <summary>
	/// Only these names are accepted by the release command; any other name makes Run return false.
	/// </summary>
	static readonly string[] buttons = { "Cancel" };

	public static int Main(string[] args)
	{
		// Invariant culture makes float.TryParse take "0.5" and ToString write dots whatever the
		// machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scenes.Register();
		// Launch is false when the scene has no builder, which gives exit code 1.
		if (!Engine.Launch(args.Length > 0 ? args[0] : "MainMenu"))
			return 1;
		// One frame before the first command, so the scripts' Start messages have already run when
		// the first show prints.
		Engine.Frame();

		string line;
		// hasQuit is checked before each read, so a quit during a wait ends the loop without
		// reading another line.
		while (!Engine.hasQuit && (line = Console.ReadLine()) != null)
		{
			// A null separator splits on any whitespace, and RemoveEmptyEntries turns a blank line
			// into zero words, which is skipped.
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length > 0 && !Run(words))
				Console.Error.WriteLine("Unknown command or name: " + line.Trim());
		}
		if (Engine.hasQuit)
			Console.WriteLine("quit");
		return 0;
	}

	static bool Run(string[] words)
	{
		// The second word or null; the case guards check the word count before name is used.
		string name = words.Length > 1 ? words[1] : null;
		switch (words[0])
		{
			// Only active objects with a Button count, the first in creation order; the listeners
			// run at once, outside a frame.
			case "click" when words.Length == 2:
				Button button = Engine.objects.Where(o => o.name == name && o.activeInHierarchy)
					.Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null);
				button?.onClick.Invoke();
				return button != null;

			case "axis" when words.Length == 3 && axes.Contains(name) && float.TryParse(words[2], out float value):
				Input.SetAxis(name, value);
				return true;

			// Enum.TryParse also takes numbers, so "key 276 down" presses LeftArrow as well.
			case "key" when words.Length == 3 && Enum.TryParse(name, out KeyCode key) && (words[2] == "down" || words[2] == "up"):
				Input.SetKey(key, words[2] == "down");
				return true;

			case "release" when words.Length == 2 && buttons.Contains(name):
				Input.ReleaseButton(name);
				return true;

			// 0.5 s gives round(0.5 / (1/60)) = 30 frames; 0.005 s rounds to 0 frames and changes
			// nothing, and the loop stops early if a frame sets hasQuit.
			case "wait" when words.Length == 2 && float.TryParse(name, out float seconds):
				for (int frames = (int)Math.Round(seconds / Engine.FrameTime); frames > 0 && !Engine.hasQuit; frames--)
					Engine.Frame();
				return true;

			case "show" when words.Length == 1:
				Show();
				return true;
		}
		return false;
	}

	static void Show()
	{
		Console.WriteLine("scene " + Application.loadedLevelName + ", time " + Time.time.ToString("F2"));
		foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy))
		{
			// One line per active object in creation order, starting with its name and world
			// position.
			StringBuilder line = new StringBuilder(o.name + " " + o.transform.position);
			SpriteRenderer sprite = o.GetComponent<SpriteRenderer>();
			Image image = o.GetComponent<Image>();
			Text text = o.GetComponent<Text>();
			Rigidbody2D body = o.GetComponent<Rigidbody2D>();
			if (sprite != null)
				line.Append(" colour " + sprite.color);
			if (image != null)
				line.Append(" colour " + image.color);
			if (text != null)
				line.Append(" text \"" + text.text + "\"");
			if (body != null)
				line.Append(" velocity " + (Vector3)body.velocity);
			// Every public int, float or bool field of each script on the object is appended as "
			// | Name value".
			foreach (MonoBehaviour script in o.GetComponents<MonoBehaviour>())
				foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
					if (field.FieldType == typeof(int) || field.FieldType == typeof(float) || field.FieldType == typeof(bool))
						line.Append(" | " + Nicify(field.Name) + " " + field.GetValue(script));
			Console.WriteLine(line);
		}

		// GL.vertices holds only what was drawn in the last frame, so this counts the most recent
		// render.
		Console.WriteLine("GL: " + GL.vertices.Count + " vertices in " + GL.vertices.Select(v => v.color).Distinct().Count() + " colours");
		// Runs a scene-view pass on demand, replacing the gizmo lines of any earlier show.
		Engine.DrawGizmos();
		Console.WriteLine("Gizmos: " + Gizmos.lines.Count + " lines");
	}

	/// <summary>A field's name as the inspector shows it: movementSpeed is Movement Speed.</summary>
	static string Nicify(string name)
	{
		// "movementSpeed" gives "Movement Speed": the first character is upper-cased and a space
		// goes before each later capital; an empty name gives an empty string.
		StringBuilder nice = new StringBuilder();
		foreach (char c in name)
		{
			if (nice.Length == 0)
				nice.Append(char.ToUpperInvariant(c));
			else
				nice.Append(char.IsUpper(c) ? " " + c : c.ToString());
		}
		return nice.ToString();
	}
}
