// A stand-in for Unity's engine (not the game's code): Resources and the assets it gives. Text
// assets are read from Resources/ beside the running program; prefabs are what the host registered;
// art is missing, so sprites, sounds and fonts are blank placeholders named after their path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text;
	}
	public class Sprite : Object { }
	public class AudioClip : Object { }
	public class Font : Object { }

	public static class Resources
	{
		static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static string folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		/// <summary>A host call, since prefab assets are not written: the object leaves the scene
		/// and Load gives it under that path.</summary>
		public static void Register(string path, GameObject prefab)
		{
			prefab.transform.SetParent(null, false);
			PlayerLoop.roots.Remove(prefab.transform);
			prefab.asset = true;
			prefabs[path] = prefab;
		}

		public static Object Load(string path)
		{
			GameObject g;
			if (prefabs.TryGetValue(path, out g)) return g;
			TextAsset t = loadText(path);
			if (t != null) return t;
			g = new GameObject(path, false);
			g.asset = true;
			return g;
		}

		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) == typeof(TextAsset)) return loadText(path) as T;
			if (typeof(T) == typeof(GameObject)) return Load(path) as T;
			return placeholder<T>(path);
		}

		/// <summary>One a file of the folder Resources/path, else one blank placeholder.</summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string dir = Path.Combine(folder, path);
			if (!Directory.Exists(dir)) return new T[] { placeholder<T>(path) };
			string[] files = Directory.GetFiles(dir);
			Array.Sort(files, StringComparer.Ordinal);
			T[] all = new T[files.Length];
			for (int i = 0; i < files.Length; i++) all[i] = placeholder<T>(path + "/" + Path.GetFileNameWithoutExtension(files[i]));
			return all;
		}

		static T placeholder<T>(string path) where T : Object
		{
			T o = (T)Activator.CreateInstance(typeof(T));
			o.name = path;
			return o;
		}

		static TextAsset loadText(string path)
		{
			string f = Path.Combine(folder, path + ".csv");
			return File.Exists(f) ? new TextAsset { name = path, text = File.ReadAllText(f) } : null;
		}
	}
}
