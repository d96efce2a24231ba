using UnityEngine;

/// <summary>
/// Fades the object's alpha from 1 to 0 and back over looptime seconds per half.
/// </summary>
public class UIEffectBlink : MonoBehaviour {
	private CanvasGroup cg;
	private float count = 0;
	public float looptime = 1;
	int dir = 1;

	// Use this for initialization
	void Start () {
		// Adds a new CanvasGroup each Start, so the object needs none already.
		cg = this.gameObject.AddComponent<CanvasGroup>();
	}
	
	// Update is called once per frame
	void Update () {
		count+=Time.deltaTime;
		if(dir == 1){
			cg.alpha = 1- 1* (count/looptime);
		}else{
			cg.alpha = 1* (count/looptime);
		}
		if(count>= looptime){
			count = 0;
			dir *= -1;
		}
	
	}
}
