// A stand-in for Unity's engine (not the game's code): GameObject.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal bool active = true;
		/// <summary>A prefab asset: outside the scene, never awoken or updated.</summary>
		internal bool asset;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			// Every object gets a RectTransform in this stub, where Unity gives a new non-UI
			// object a plain Transform.
			transform = new RectTransform();
			attach(transform);
			if (inScene) PlayerLoop.roots.Add(transform);
		}

		internal void attach(Component c)
		{
			c.go = this;
			comps.Add(c);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get
			{
				if (!active) return false;
				Transform p = transform.parent;
				return p == null ? !asset : p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			// Only Awake runs here; Unity also calls OnEnable on activation and OnDisable on
			// deactivation.
			if (value) PlayerLoop.AwakeTree(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			attach(c);
			if (activeInHierarchy) PlayerLoop.Awake(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in comps)
			{
				if (c is T t && !c.destroyed) return t;
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in comps)
			{
				if (c is T t && !c.destroyed) list.Add(t);
			}
			return list.ToArray();
		}

		/// <summary>The first active object in the scene with that name.</summary>
		public static GameObject Find(string name) { return find(g => g.name == name); }

		internal static GameObject find(System.Predicate<GameObject> match)
		{
			foreach (Transform t in PlayerLoop.roots.ToArray())
			{
				GameObject g = find(t, match);
				if (g != null) return g;
			}
			return null;
		}
		static GameObject find(Transform t, System.Predicate<GameObject> match)
		{
			if (!t.gameObject.active) return null;
			if (match(t.gameObject)) return t.gameObject;
			foreach (Transform c in t.children)
			{
				GameObject g = find(c, match);
				if (g != null) return g;
			}
			return null;
		}
	}
}
