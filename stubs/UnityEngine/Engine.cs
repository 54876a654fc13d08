// Stands in for the Unity engine's player: it holds the loaded scene, builds scenes by name
// through the builders the host registers, and runs the frame loop in Unity's order. Not part of
// Unity's scripting API; the host drives it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;

		/// <summary>Scene builders by name: each creates a scene's objects as its scene file would hold them.</summary>
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		/// <summary>True once a script called Application.Quit.</summary>
		public static bool hasQuit { get; private set; }

		internal static readonly List<Component> components = new List<Component>();
		static readonly HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		internal static void Add(Component component) => components.Add(component);

		/// <summary>Starts the player afresh on the named scene; false for a scene with no builder.</summary>
		public static bool Launch(string scene)
		{
			Time.time = 0f;
			Input.Clear();
			hasQuit = false;
			Application.quitRequested = false;
			return Load(scene);
		}

		static bool Load(string scene)
		{
			Application.pendingLevel = null;
			if (!scenes.TryGetValue(scene, out Action build))
			{
				Console.Error.WriteLine("Scene '" + scene + "' couldn't be loaded: it has no builder.");
				return false;
			}
			components.Clear();
			touching.Clear();
			GL.BeginFrame();
			build();
			Application.loadedLevelName = scene;
			return true;
		}

		/// <summary>Every object in creation order.</summary>
		public static List<GameObject> objects => components.OfType<Transform>().Select(t => t.gameObject).ToList();

		public static void Frame()
		{
			if (hasQuit)
				return;
			Time.deltaTime = FrameTime;
			Time.time += FrameTime;

			foreach (MonoBehaviour script in Scripts())
				if (!script.started && script.gameObject.activeInHierarchy)
				{
					script.started = true;
					Send(script, "Start");
				}

			Triggers();

			foreach (MonoBehaviour script in Scripts())
				if (script.started && script.gameObject.activeInHierarchy)
					Send(script, "Update");

			GL.BeginFrame();
			foreach (Camera camera in components.OfType<Camera>().ToList())
				if (camera.gameObject.activeInHierarchy)
					SendToObject(camera.gameObject, "OnPostRender", null);

			Input.EndFrame();
			if (Application.pendingLevel != null)
				Load(Application.pendingLevel);
			if (Application.quitRequested)
				hasQuit = true;
		}

		/// <summary>The editor's scene view: OnDrawGizmos once on the active scripts.</summary>
		public static void DrawGizmos()
		{
			Gizmos.BeginPass();
			foreach (MonoBehaviour script in Scripts())
				if (script.gameObject.activeInHierarchy)
					Send(script, "OnDrawGizmos");
		}

		static List<MonoBehaviour> Scripts() => components.OfType<MonoBehaviour>().ToList();

		/// <summary>Trigger enter for each pair of active circles that starts to overlap this frame.</summary>
		static void Triggers()
		{
			List<CircleCollider2D> circles = components.OfType<CircleCollider2D>().Where(c => c.gameObject.activeInHierarchy).ToList();

			HashSet<(CircleCollider2D, CircleCollider2D)> now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
			for (int i = 0; i < circles.Count; i++)
				for (int j = i + 1; j < circles.Count; j++)
				{
					CircleCollider2D a = circles[i], b = circles[j];
					Vector3 d = a.transform.position - b.transform.position;
					float reach = a.radius + b.radius;
					if (d.x * d.x + d.y * d.y + d.z * d.z <= reach * reach)
						now.Add((a, b));
				}

			foreach ((CircleCollider2D a, CircleCollider2D b) in now)
				if (!touching.Contains((a, b)))
				{
					SendToObject(a.gameObject, "OnTriggerEnter2D", b);
					SendToObject(b.gameObject, "OnTriggerEnter2D", a);
				}
			touching.Clear();
			touching.UnionWith(now);
		}

		static void SendToObject(GameObject target, string message, object argument)
		{
			foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
				if (target.activeInHierarchy)
					Send(script, message, argument);
		}

		/// <summary>Calls the script's method of that name, private ones too, as Unity sends a message.</summary>
		static void Send(MonoBehaviour script, string message, object argument = null)
		{
			Type type = script.GetType();
			if (!messages.TryGetValue((type, message), out MethodInfo method))
			{
				method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				messages[(type, message)] = method;
			}
			if (method == null)
				return;
			try
			{
				method.Invoke(script, method.GetParameters().Length == 1 ? new[] { argument } : null);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}
}
