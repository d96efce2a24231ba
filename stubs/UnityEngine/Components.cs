// A stand-in for Unity's engine (not the game's code): camera, canvas, particles, sound, animator.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>The camera of the active object tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				GameObject g = GameObject.find(o => o.tag == "MainCamera" && o.GetComponent<Camera>() != null);
				return g == null ? null : g.GetComponent<Camera>();
			}
		}
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera;
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
	}

	public class CanvasScaler : Behaviour
	{
		public Vector2 referenceResolution = new Vector2(800, 600);
		public float matchWidthOrHeight;
	}

	public class GraphicRaycaster : Behaviour { }

	public class Collider2D : Behaviour { }

	public class ParticleSystem : Component
	{
		public float duration = 1;
		float startTime;
		void Awake() { startTime = Time.time; }
		/// <summary>True until its duration has passed since the object became active.</summary>
		public bool isPlaying { get { return Time.time - startTime < duration; } }
	}

	public class AudioSource : Behaviour
	{
		/// <summary>The names of what every source played, for the host to read.</summary>
		public static List<string> played = new List<string>();
		public AudioClip clip;
		public bool loop;
		public float volume = 1;

		public void Play() { if (clip != null) record(clip); }
		public void Stop() { }
		public void PlayOneShot(AudioClip c) { if (c != null) record(c); }
		void record(AudioClip c) { played.Add(c.name); }
	}

	public struct AnimatorStateInfo
	{
		public int shortNameHash;
	}

	public class Animator : Behaviour
	{
		/// <summary>Given by the host, as the controller asset would be: a trigger name, or a
		/// bool as "name=True" or "name=False", to the state it leads to at once.</summary>
		public Dictionary<string, string> table = new Dictionary<string, string>();
		public string state = string.Empty;

		public void SetBool(string name, bool value) { follow(name + "=" + value); }
		public void SetTrigger(string name) { follow(name); }
		public void Play(string stateName) { state = stateName; }
		void follow(string key)
		{
			string next;
			if (table != null && table.TryGetValue(key, out next)) state = next;
		}
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			return new AnimatorStateInfo { shortNameHash = StringToHash(state) };
		}
		public static int StringToHash(string name)
		{
			int h = 17;
			foreach (char c in name) h = h * 31 + c;
			return h;
		}
	}
}
