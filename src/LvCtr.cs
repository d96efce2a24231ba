/*
 * Shows the level in text_lv; Awake stores the instance for the static setLevel, and Start reads
 * GameData's level.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The home screen's level.
/// </summary>
public class LvCtr : MonoBehaviour {

	static LvCtr instance;
	public Text text_lv;

	void Awake () {
		instance = this;
	}
	void Start () {
		setLevel(GameObject.Find("GameData").GetComponent<GameData>().getLv());
	}

	public static void setLevel(int lv) {
		instance.text_lv.text = "Lv" + lv;
	}
}
