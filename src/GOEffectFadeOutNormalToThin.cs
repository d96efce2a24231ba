using UnityEngine;

/// <summary>
/// Once enabled, fades the CanvasGroup out over time seconds.
/// </summary>
public class GOEffectFadeOutNormalToThin : MonoBehaviour {

	public CanvasGroup canvasGroup;
	public float time = 0.2f;

	void Update () {
		canvasGroup.alpha = System.Math.Max(0, canvasGroup.alpha - Time.deltaTime / time);
	}
}
