/*
 * Fades an Image's alpha back and forth between 0 and 1, changing by speed per second.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIImageEffectBlink : MonoBehaviour {

	Image uiimg;
	float alpha;
	[Tooltip("1フレームで変化する透明度量")]
	public float speed = 1;
	int dir = -1;

	void Start () {
		uiimg = this.gameObject.GetComponent<Image> ();
	}

	void Update () {
		alpha += this.speed * dir * Time.deltaTime;
		// Alpha starts at 0 heading down, so the first frame clamps it and turns upward.
		if(alpha <= 0){
			alpha = 0;
			dir *= -1;
		}else if(alpha >= 1){
			alpha = 1;
			dir *= -1;
		}

		// RGB is forced to white each frame, and only alpha varies.
		this.uiimg.color = new Color (1, 1, 1, alpha);
	}

}
