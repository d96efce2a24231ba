using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On "GameCtr": records the scene and battle requested (the battle is not in these files), and
/// makes the level popup.
/// </summary>
public class GameMain : MonoBehaviour {

	public enum Scene {
		HOME,
		BATTLE,
	}
	public static Scene nextScene = Scene.HOME;
	public static Battle.Battle.Mode battleMode;
	public static int battleQuestID;

	public static void changeScene(Scene scene) {
		nextScene = scene;
	}

	public static void setBattleMode(Battle.Battle.Mode mode, int questID) {
		battleMode = mode;
		battleQuestID = questID;
	}

	/// <summary>
	/// A "Lv+N" popup on the home canvas that drops, bounces and goes.
	/// </summary>
	public void makeLvIcon(int type, int lv) {
		GameObject ob = new GameObject("LvIcon");
		ob.transform.SetParent(GameObject.Find("CanvasHome").transform, false);
		ob.AddComponent<Text>().text = "Lv+" + lv;
		ob.AddComponent<MyLibrary.UIEffect.Bound>();
	}
}
