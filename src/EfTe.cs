using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A hand shown in the tower battle, then its outcome; it goes after a moment.
/// </summary>
public class EfTe : MonoBehaviour {

	public Text text_te;
	public Text text_result;

	static string[] TE_NAME = { "攻撃", "防御", "呪文", "必殺", "超必殺" };
	static string[] TE_NAMEEN = { "Attack", "Guard", "Magic", "Super", "Super2" };
	float life_time = 1.5f;
	float timeC;

	public void init(MiniBattle.Te te) {
		text_te.text = SaveData.english ? TE_NAMEEN[(int)te] : TE_NAME[(int)te];
		text_result.text = string.Empty;
	}
	public void win() {
		text_result.text = SaveData.english ? "Win" : "勝ち";
	}
	public void lose() {
		text_result.text = SaveData.english ? "Lose" : "負け";
	}
	public void draw() {
		text_result.text = SaveData.english ? "Draw" : "あいこ";
	}

	void Update () {
		timeC += Time.deltaTime;
		if (timeC >= life_time) {
			Destroy(gameObject);
		}
	}
}
