using UnityEngine;

/// <summary>
/// After time seconds, shrinks the object by speed a second, then destroys it.
/// </summary>
public class GOEffectSmallLost : MonoBehaviour {

	float speed;
	float wait;

	public void init(float speed, float time) {
		this.speed = speed;
		this.wait = time;
	}

	void Update () {
		if (wait > 0) {
			wait -= Time.deltaTime;
			return;
		}
		float s = transform.localScale.x - speed * Time.deltaTime;
		if (s <= 0) {
			Destroy(gameObject);
			return;
		}
		transform.localScale = new Vector3(s, s, s);
	}
}
