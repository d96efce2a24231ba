/*
 * Builds a message window at runtime: a new object under the given parent, or under CanvasHome,
 * gets an InfoWindow and a Text holding the message, and button_ok destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message window with an OK button.
/// </summary>
public class InfoWindow : MonoBehaviour {

	public Text text;

	public static InfoWindow makeOK(string text) {
		return makeOK(text, GameObject.Find("CanvasHome").transform);
	}

	public static InfoWindow makeOK(string text, Transform parent) {
		GameObject ob = new GameObject("InfoWindow");
		ob.transform.SetParent(parent, false);
		InfoWindow iw = ob.AddComponent<InfoWindow>();
		iw.text = ob.AddComponent<Text>();
		iw.text.text = text;
		return iw;
	}

	public void button_ok() {
		Destroy(gameObject);
	}
}
