/*
 * Makes a UI element drop and bounce on a baseline dropHeight units below its starting anchored
 * position, then destroys its GameObject after destroyTime seconds. Start records that baseline,
 * and Update steps the motion each frame.
 */
using UnityEngine;

namespace MyLibrary.UIEffect{
	public class Bound : MonoBehaviour {

		RectTransform rect;
		Vector3 baseLinePos;

		float time_c;
		int bound_c;
		int dir;
		float drop_time_c;

		/// <summary>落下距離</summary>
		public int dropHeight =7;

		/// <summary>
		/// Each frame the velocity gains gravity times the time since the last bounce.
		/// </summary>
		public float gravity = -10;

		public float destroyTime = 1;

		void Start () {
			this.rect = this.gameObject.GetComponent<RectTransform>();
			this.baseLinePos = rect.anchoredPosition;
			this.baseLinePos.y -= this.dropHeight;

		}

		void Update () {
			bound ();
		}

		void bound(){
			this.time_c += Time.deltaTime;
			// The velocity is an int, so it is truncated each frame: with gravity -10 it stays 0
			// until about 0.1 s of falling have passed.
			this.dir = (int)(this.dir + this.gravity * this.drop_time_c);
			this.drop_time_c += Time.deltaTime;
			float targetY = rect.anchoredPosition.y +this.dir;
			// On reaching the baseline the velocity is reversed, scaled by 0.7 (-10 becomes 7),
			// and the fall timer restarts.
			if(targetY <= this.baseLinePos.y){
				targetY = this.baseLinePos.y;
				this.dir *= -1;
				this.dir = (int)(this.dir*0.7f);
				this.drop_time_c = 0;
			}
			Vector3 vi = rect.anchoredPosition;
			vi.y = targetY;
			rect.anchoredPosition = vi;

			// A destroyTime of 0 or less keeps the object bouncing without end.
			if(this.destroyTime > 0 && this.time_c >= this.destroyTime){
				Destroy(this.gameObject);
				return;
			}
		}


	}
}
