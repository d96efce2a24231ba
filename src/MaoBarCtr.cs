using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The home screen's distance to the demon lord's castle.
/// </summary>
public class MaoBarCtr : MonoBehaviour {

	static MaoBarCtr instance;
	public Text text_mao;

	void Awake () {
		instance = this;
	}
	void Start () {
		setSindo(GameObject.Find("GameData").GetComponent<GameData>().getSindo());
	}

	public static void setSindo(int sindo) {
		int maoadd = GameData.MAXSINDO - sindo;
		if (!SaveData.english) {
			instance.text_mao.text = "魔王城まであと" + maoadd;
		} else {
			instance.text_mao.text = "Devil lord Castle " + maoadd;
		}
	}
}
