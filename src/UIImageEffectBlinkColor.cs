/*
 * Ping-pongs an Image's colour between its starting colour and the rgba target, taking time
 * seconds each way. It can stop itself after stopTime seconds. Start caches both colours and a
 * per-millisecond step for each channel. Update steps all channels, clamps each at the end it is
 * heading to, and reverses once the whole colour has arrived. stop restores the base colour, and
 * play resumes from there.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIImageEffectBlinkColor : MonoBehaviour {

	/// <summary>
	/// Needs four entries, red, green, blue and alpha, each 0 to 255, which are divided by 255.
	/// </summary>
	public int[] rgba;//color *255

	Image img;
	Color baseColor;
	Color targetColor;

	[Tooltip("一回変化するまでの秒")]
	public float time = 0.3f;
	float[] add = new float[4];
	int dir = 1;

	[Tooltip("指定すると、指定秒後に停止")]
	public float stopTime;
	float timeC;
	bool stopFlag;

	void Start () {
		this.img = this.gameObject.GetComponent<Image> ();
		this.baseColor = this.img.color;
		this.targetColor = new Color (this.rgba [0] / 255.0f, this.rgba [1] / 255.0f, this.rgba [2] / 255.0f,this.rgba [3] / 255.0f);
		// Steps are per millisecond, and Update multiplies by deltaTime times 1000, so a leg lasts
		// time seconds. For example, red from 0 to 1 with time 0.3 gives 1/300 per ms.
		this.add [0] = (this.targetColor.r - this.baseColor.r) / (this.time * 1000);
		this.add [1] = (this.targetColor.g - this.baseColor.g) / (this.time * 1000);
		this.add [2] = (this.targetColor.b - this.baseColor.b) / (this.time * 1000);
		this.add [3] = (this.targetColor.a - this.baseColor.a) / (this.time * 1000);
	}

	void Update () {

		// A stopped effect leaves the colour alone until play clears the flag.
		if (this.stopFlag) {
			return;
		}

		// A stopTime of 0 or less never stops. Otherwise the countdown resets, so after play it
		// runs another stopTime seconds.
		if (this.stopTime > 0) {
			this.timeC += Time.deltaTime;
			if (this.timeC >= this.stopTime) {
				this.timeC = 0;
				this.stop ();
				return;
			}
		}
		// Steps from the Image's current colour, so outside colour changes carry into the
		// animation.
		Color target = this.img.color;
		target.r += this.add [0] * dir * Time.deltaTime * 1000;
		target.g += this.add [1] * dir * Time.deltaTime * 1000;
		target.b += this.add [2] * dir * Time.deltaTime * 1000;
		target.a += this.add [3] * dir * Time.deltaTime * 1000;


		if (dir == 1) {
			// The clamp test depends on which side of base the target lies. A channel equal at
			// both ends has a zero step and needs no clamp.
			if (this.targetColor.r > this.baseColor.r && target.r >= this.targetColor.r) {
				target.r = this.targetColor.r;
			} else if (this.targetColor.r < this.baseColor.r && target.r <= this.targetColor.r) {
				target.r = this.targetColor.r;

			}
			if (this.targetColor.g > this.baseColor.g && target.g >= this.targetColor.g) {
				target.g = this.targetColor.g;
			} else if (this.targetColor.g < this.baseColor.g && target.g <= this.targetColor.g) {			
				target.g = this.targetColor.g;
			}
			if (this.targetColor.b > this.baseColor.b && target.b >= this.targetColor.b) {
				target.b = this.targetColor.b;
			} else if (this.targetColor.b < this.baseColor.b && target.b <= this.targetColor.b) {
				target.b = this.targetColor.b;
			}
			if (this.targetColor.a > this.baseColor.a && target.a >= this.targetColor.a) {
				target.a = this.targetColor.a;
			} else if (this.targetColor.a < this.baseColor.a && target.a <= this.targetColor.a) {
				target.a = this.targetColor.a;
			}
			// Direction reverses only once the whole colour equals the target, so a channel that
			// has not arrived holds the others at their clamp.
			if (target == this.targetColor) {
				dir *= -1;
			}


		} else if (dir == -1) {
			// The return leg clamps against the base colour instead.
			if (this.targetColor.r > this.baseColor.r && target.r <= this.baseColor.r) {
				target.r = this.baseColor.r;
			} else if (this.targetColor.r < this.baseColor.r && target.r >= this.baseColor.r) {
				target.r = this.baseColor.r;

			}
			if (this.targetColor.g > this.baseColor.g && target.g <= this.baseColor.g) {
				target.g = this.baseColor.g;
			} else if (this.targetColor.g < this.baseColor.g && target.g >= this.baseColor.g) {			
				target.g = this.baseColor.g;
			}
			if (this.targetColor.b > this.baseColor.b && target.b <= this.baseColor.b) {
				target.b = this.baseColor.b;
			} else if (this.targetColor.b < this.baseColor.b && target.b >= this.baseColor.b) {
				target.b = this.baseColor.b;
			}
			if (this.targetColor.a > this.baseColor.a && target.a <= this.baseColor.a) {
				target.a = this.baseColor.a;
			} else if (this.targetColor.a < this.baseColor.a && target.a >= this.baseColor.a) {
				target.a = this.baseColor.a;
			}
			// Arriving back at the base colour turns the ramp toward the target again.
			if (target == this.baseColor) {
				dir *= -1;
			}

		}

		this.img.color = target;

	}

	/// <summary>
	/// Stops the ramp and shows the base colour. dir keeps its last value, so play may resume
	/// heading either way.
	/// </summary>
	public void stop(){
		this.stopFlag = true;
		this.timeC = 0;
		this.img.color = this.baseColor;
	}

	/// <summary>
	/// Resumes stepping from whatever colour the Image now shows.
	/// </summary>
	public void play(){
		this.stopFlag = false;
	}

}
