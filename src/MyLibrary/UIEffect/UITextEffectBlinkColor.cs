/*
 * Pulses this GameObject's Text colour between its starting colour and blinkColor, taking loopTime
 * seconds each way. Start caches the base colour and the RGB difference, and Update ramps the
 * colour every frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MyLibrary.UIEffect{
	public class UITextEffectBlinkColor : MonoBehaviour {


		//点滅する色
		public Color blinkColor;

		Text text;
		Color baseColor;
		Color colorDir;

		float blink_c;

		//色が変化し始めてから最大変化するまでの時間
		public float loopTime = 0.2f;
		int blink_order = 1;

		void Start () {
				// The Text is always taken from this GameObject, and the component must be
				// present.
				this.text = this.gameObject.GetComponent<Text>();

			this.baseColor = this.text.color;
			this.colorDir = new Color(this.blinkColor.r - this.baseColor.r,this.blinkColor.g - this.baseColor.g,this.blinkColor.b - this.baseColor.b);

		}

		void Update () {
			blink();
		}

		void blink(){
			this.blink_c+=Time.deltaTime;
			if(this.blink_c >= this.loopTime){
				this.blink_c = 0;
				this.blink_order *= -1;
			}
			Color target = blink_order == 1 ? this.baseColor : this.blinkColor;
			// The sign of blink_order decides direction: 0 to 1 starts at the base colour, 0 to -1
			// starts at blinkColor. The alpha is reset to 1.
			float power = (this.blink_c) / this.loopTime * this.blink_order;
			this.text.color = new Color(target.r + this.colorDir.r * power,
			                                     target.g + this.colorDir.g * power , 
			                                     target.b + this.colorDir.b * power);
		}

	}
}
