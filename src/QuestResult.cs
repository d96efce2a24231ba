using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A quest's reward popup: grows from scale 0, stays a moment and goes.
/// </summary>
public class QuestResult : MonoBehaviour {

	public Text text;
	float in_time = 0.2f;
	float life_time = 1.0f;
	float timeC;

	public void initItem(string name) {
		text.text = name;
	}
	public void initLv(int lv) {
		text.text = "Lv+" + lv;
	}
	public void initSindo(int sindo) {
		text.text = (SaveData.english ? "Progress+" : "進度+") + sindo;
	}

	void Update () {
		timeC += Time.deltaTime;
		float s = System.Math.Min(timeC / in_time, 1f);
		transform.localScale = new Vector3(s, s, s);
		if (timeC >= life_time) {
			Destroy(gameObject);
		}
	}
}
