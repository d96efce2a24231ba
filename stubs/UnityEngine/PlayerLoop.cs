// A stand-in for Unity's engine (not the game's code): the player loop, run by the host one frame
// a call, and Instantiate's cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal static List<Transform> roots = new List<Transform>();
		internal static List<Object> destroyQueue = new List<Object>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>What the scripts threw; Unity logs it and goes on.</summary>
		public static List<Exception> exceptions = new List<Exception>();

		/// <summary>One frame: Start where due, Update on enabled components of active objects,
		/// then the destroys.</summary>
		public static void RunFrame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Input.beginFrame();
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (Transform t in roots.ToArray()) collect(t, list);
			foreach (MonoBehaviour b in list)
			{
				if (isLive(b) && !b.started)
				{
					b.started = true;
					call(b, "Start");
				}
			}
			foreach (MonoBehaviour b in list)
			{
				if (isLive(b) && b.started) call(b, "Update");
			}
			flushDestroy();
			Input.endFrame();
		}

		/// <summary>The scene's root objects, in order.</summary>
		public static GameObject[] GetRootGameObjects() { return roots.ConvertAll(t => t.gameObject).ToArray(); }

		/// <summary>Empties the scene, for a host that builds it again.</summary>
		public static void Reset()
		{
			roots.Clear();
			destroyQueue.Clear();
			exceptions.Clear();
		}

		static bool isLive(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		static void collect(Transform t, List<MonoBehaviour> list)
		{
			if (!t.gameObject.active) return;
			foreach (Component c in t.gameObject.comps)
			{
				if (c is MonoBehaviour m) list.Add(m);
			}
			foreach (Transform child in t.children.ToArray()) collect(child, list);
		}

		static void call(Component c, string name)
		{
			MethodInfo m;
			if (!methods.TryGetValue((c.GetType(), name), out m))
			{
				for (Type t = c.GetType(); t != null && m == null; t = t.BaseType)
				{
					m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				methods[(c.GetType(), name)] = m;
			}
			if (m == null) return;
			try
			{
				// An IEnumerator that Start returns is dropped here, while Unity runs it as a
				// coroutine.
				m.Invoke(c, null);
			}
			catch (TargetInvocationException e)
			{
				exceptions.Add(e.InnerException);
				Console.Error.WriteLine(e.InnerException);
			}
		}

		internal static void Awake(Component c)
		{
			if (c.awoken) return;
			c.awoken = true;
			call(c, "Awake");
		}

		/// <summary>Awake for the components of an object that has become active in the scene.</summary>
		internal static void AwakeTree(GameObject g)
		{
			if (!g.activeInHierarchy) return;
			foreach (Component c in g.comps.ToArray()) Awake(c);
			foreach (Transform child in g.transform.children.ToArray()) AwakeTree(child.gameObject);
		}

		static void flushDestroy()
		{
			foreach (Object o in destroyQueue.ToArray())
			{
				if (o is GameObject g)
				{
					Transform t = g.transform;
					(t.parentT == null ? roots : t.parentT.children).Remove(t);
					// No OnDisable or OnDestroy is called on destroyed components here, unlike
					// Unity.
					markDestroyed(g);
				}
				else if (o is Component c)
				{
					c.gameObject.comps.Remove(c);
					c.destroyed = true;
				}
			}
			destroyQueue.Clear();
		}
		static void markDestroyed(GameObject g)
		{
			g.destroyed = true;
			foreach (Component c in g.comps) c.destroyed = true;
			foreach (Transform child in g.transform.children) markDestroyed(child.gameObject);
		}

		/// <summary>Instantiate: the object, its children and components, fields copied and
		/// references into the cloned tree pointed at the clones.</summary>
		internal static GameObject Clone(GameObject source)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = cloneTree(source, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component from && !(from is Transform)) copyFields(from, (Component)pair.Value, map);
			}
			root.name = source.name + "(Clone)";
			roots.Add(root.transform);
			AwakeTree(root);
			return root;
		}
		static GameObject cloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(source.name, false);
			g.tag = source.tag;
			g.active = source.active;
			g.transform.localPosition = source.transform.localPosition;
			g.transform.localScale = source.transform.localScale;
			map[source] = g;
			map[source.transform] = g.transform;
			foreach (Component c in source.comps)
			{
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType());
				g.attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject cg = cloneTree(child.gameObject, map);
				cg.transform.parentT = g.transform;
				g.transform.children.Add(cg.transform);
			}
			return g;
		}
		static void copyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				// Every instance field, private and non-serialized ones included, is copied here;
				// Unity's Instantiate copies only serialized fields.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					f.SetValue(to, mapValue(f.GetValue(from), map));
				}
			}
		}
		static object mapValue(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o)
			{
				Object clone;
				return map.TryGetValue(o, out clone) ? clone : o;
			}
			if (v is Array a)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(mapValue(copy.GetValue(i), map), i);
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object x in list) copy.Add(mapValue(x, map));
				return copy;
			}
			return v;
		}
	}
}
