// Stands in for Unity's scene objects: game objects with components, the transform hierarchy
// (world position = parent's position + localPosition; no rotation or scale), and the
// components the game's scripts use.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class GameObject
	{
		public string name;
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
		}

		public Transform transform { get; }

		public bool activeSelf => active;

		/// <summary>Active itself and all its parents: only such objects get messages.</summary>
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			active = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			Engine.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();
	}

	public class Component
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string name => gameObject.name;

		public Collider2D collider2D => GetComponent<Collider2D>();
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		/// <summary>Components of type T on this object and its descendants, active ones only, depth first.</summary>
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			Collect(transform, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform node, List<T> found) where T : Component
		{
			if (!node.gameObject.activeInHierarchy)
				return;
			found.AddRange(node.gameObject.GetComponents<T>());
			foreach (Transform child in node.children)
				Collect(child, found);
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;

		/// <summary>Setting the parent keeps the world position, as in Unity.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				parentTransform?.children.Add(this);
				position = world;
			}
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Matrix4x4 localToWorldMatrix => Matrix4x4.TRS(position, Quaternion.identity, Vector3.one);
	}

	/// <summary>Base of the scripts: the engine calls their messages (Start, Update, ...) by name.</summary>
	public class MonoBehaviour : Component
	{
		internal bool started;
	}

	public class Camera : Component
	{
		public float orthographicSize = 5f;

		/// <summary>The scene's first camera on an active object.</summary>
		public static Camera main
		{
			get { return Engine.components.OfType<Camera>().FirstOrDefault(camera => camera.gameObject.activeInHierarchy); }
		}
	}

	public class SpriteRenderer : Component
	{
		public Color color = Color.white;
	}

	public class Collider2D : Component
	{
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
	}

	public class Material
	{
		/// <summary>The renderer is not rebuilt: there is no shader pass to set.</summary>
		public bool SetPass(int pass) => true;
	}
}
