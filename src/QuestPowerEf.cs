using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A boss card's aura copy: grows to scale and fades out over time, then goes.
/// </summary>
public class QuestPowerEf : MonoBehaviour {

	Image img;
	float time;
	float scale;
	Color color;
	float timeC;

	public void init(float time, float scale, Color c) {
		this.time = time;
		this.scale = scale;
		this.color = c;
		img = GetComponent<Image>();
		img.color = c;
	}

	void Update () {
		timeC += Time.deltaTime;
		float p = System.Math.Min(timeC / time, 1f);
		float s = 1 + (scale - 1) * p;
		transform.localScale = new Vector3(s, s, s);
		img.color = new Color(color.r, color.g, color.b, color.a * (1 - p));
		if (timeC >= time) {
			Destroy(gameObject);
		}
	}
}
