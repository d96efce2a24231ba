/*
 * Pulses a UI Outline's effect colour between its starting colour and blinkColor, taking loopTime
 * seconds each way. Start uses the Outline on the same GameObject when none is assigned. It also
 * caches the base colour and the RGB difference to blinkColor. Update then ramps the colour every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MyLibrary.UIEffect{
	public class OutLineBlinkColor : MonoBehaviour {


		//点滅する色
		public Color blinkColor;

		//(非必須)未設定の時設置ゲームオブジェクトからOutlineを自動取得
		[Tooltip("未指定の時設置オブジェクトのOutlineを自動取得")]
		public Outline outline;
		Color baseColor;
		Color colorDir;

		float blink_c;

		//色が変化し始めてから最大変化するまでの時間
		public float loopTime = 0.2f;
		int blink_order = 1;

		void Start () {
			if(this.outline==null){
				this.outline = this.gameObject.GetComponent<Outline>();
			}

			//初期のシャドウ色
			this.baseColor = this.outline.effectColor;
			//シャドウ色が変化する隔たり
			this.colorDir = new Color(this.blinkColor.r - this.baseColor.r,this.blinkColor.g - this.baseColor.g,this.blinkColor.b - this.baseColor.b);

		}

		void Update () {
			blink();
		}

		void blink(){
			this.blink_c+=Time.deltaTime;
			if(this.blink_c >= this.loopTime){
				this.blink_c = 0;
				// Flipping the sign switches between the leg toward blinkColor and the leg back
				// toward the base colour.
				this.blink_order *= -1;
			}
			Color target = blink_order == 1 ? this.baseColor : this.blinkColor;
			// power runs 0 to 1 from the base colour, then 0 to -1 from blinkColor, so each leg
			// covers the full difference. The three-argument Color sets alpha to 1.
			float power = (this.blink_c) / this.loopTime * this.blink_order;
			//自身のシャドウと点滅先色の隔たりを時間により保管して色変化
			this.outline.effectColor = new Color(target.r + this.colorDir.r * power,
			                                     target.g + this.colorDir.g * power , 
			                                     target.b + this.colorDir.b * power);
		}

	}
}
