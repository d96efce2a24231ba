using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The home screen's map: the road walked, as a share of the way to the castle.
/// </summary>
public class MapWalk : MonoBehaviour {

	static MapWalk instance;
	public Image img_road;

	void Awake () {
		instance = this;
	}
	void Start () {
		setSindo(GameObject.Find("GameData").GetComponent<GameData>().getSindo());
	}

	public static void setSindo(int sindo) {
		instance.img_road.fillAmount = (float)sindo / GameData.MAXSINDO;
	}
}
