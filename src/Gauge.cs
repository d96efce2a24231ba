/*
 * Keeps a current and a maximum value, clamps each change into 0 to max, and redraws the fill and
 * the "now/max" text after every change.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An HP gauge: the fill and "now/max".
/// </summary>
public class Gauge : MonoBehaviour {

	public Image img_gauge;
	public Text text_num;
	int max;
	int now;

	public void setInit(int max, int now) {
		this.max = max;
		this.now = now;
		up();
	}

	public void addNum(int n) {
		now = System.Math.Clamp(now + n, 0, max);
		up();
	}

	void up() {
		// A max of 0 shows an empty fill instead of dividing by zero; 30 of 120 fills 0.25.
		img_gauge.fillAmount = max > 0 ? (float)now / max : 0;
		text_num.text = now + "/" + max;
	}
}
