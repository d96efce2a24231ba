/*
 * Toggles the target Text's enabled state every blinktime seconds, making it blink.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Text must be assigned in the inspector.
/// </summary>
public class UITextEffectBlink : MonoBehaviour {


	public Text target;
	public float blinktime = 0.3f;
	float timecount;
	Transform tra;


	void Start () {
		tra = transform;

	}
	
	// Update is called once per frame
	void Update () {
		timecount += Time.deltaTime;
		if(timecount>= blinktime){
			timecount = 0;
			target.enabled = !target.enabled;
		}

	}

}
