/*
 * Plays sounds through two AudioSources added by init: a looping one for music and one for
 * one-shot effects. Effects come from the preloaded SE_NAME list, from a second list loaded by
 * seLoad, or from a path loaded on each call. init has to run before any play or volume call,
 * since both sources are null until then.
 */
using UnityEngine;

/// <summary>
/// Sound effects and music through two AudioSources.
/// </summary>
public class MySound : MonoBehaviour {

	/// <summary>
	/// The list se(index) plays: 0 select, 1 OK, 2 cancel, 6 the completion fanfare.
	/// </summary>
	static string[] SE_NAME = { "sound/se/select", "sound/se/ok", "sound/se/cancel", "sound/se/levelup", "sound/se/gold", "sound/se/item", "sound/se/fanfare" };

	AudioSource as_bgm;
	AudioSource as_se;
	AudioClip[] list_se;
	AudioClip[] list_se2 = new AudioClip[0];

	public void init() {
		// A second init returns here, so the sources are not added twice.
		if (as_se != null) {
			return;
		}
		as_bgm = gameObject.AddComponent<AudioSource>();
		as_bgm.loop = true;
		as_se = gameObject.AddComponent<AudioSource>();
		list_se = load(SE_NAME);
	}

	AudioClip[] load(string[] paths) {
		AudioClip[] clips = new AudioClip[paths.Length];
		for (int i = 0; i < paths.Length; i++) {
			clips[i] = Resources.Load<AudioClip>(paths[i]);
		}
		return clips;
	}

	public void se(string path) {
		// Loads the clip on every call rather than keeping it.
		as_se.PlayOneShot(Resources.Load<AudioClip>(path));
	}
	public void se(int index) {
		as_se.PlayOneShot(list_se[index]);
	}
	public void seLoad(string[] paths) {
		list_se2 = load(paths);
	}
	public void se2(int index) {
		as_se.PlayOneShot(list_se2[index]);
	}
	public void bgm(string path) {
		as_bgm.clip = Resources.Load<AudioClip>(path);
		as_bgm.Play();
	}
	public void bgmStop() {
		as_bgm.Stop();
	}
	public void setVolumeBgm(float v) {
		as_bgm.volume = v;
	}
	public void setVolumeSe(float v) {
		as_se.volume = v;
	}
}
