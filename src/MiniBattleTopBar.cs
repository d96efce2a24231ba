using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tower's top bar: the floor and the turn.
/// </summary>
public class MiniBattleTopBar : MonoBehaviour {

	public enum Boss {
		NONE,
		BOSS,
		BOSS50,
		LASTBOSS,
	}

	public Text text_floor;
	public Text text_turn;
	int turn;

	public void init(int floor) {
		text_floor.text = SaveData.english ? floor + "F" : floor + "階";
		turn = 0;
		showTurn();
	}

	public void addTurn() {
		turn++;
		showTurn();
	}

	void showTurn() {
		text_turn.text = SaveData.english ? "Turn " + turn : turn + "ターン";
	}
}
