using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The brave on the home screen, with its name.
/// </summary>
public class BraveCtr : MonoBehaviour {

	public Text text_name;

	void Start () {
		setName(GameObject.Find("GameData").GetComponent<GameData>().getBraveData().cData.nameMemo);
	}

	public void setName(string name) {
		text_name.text = name;
	}
}
