/*
 * After wait seconds, moves this object along its local back axis for time seconds, then destroys
 * it. Within that span it snaps back to its start position slice_num times, giving repeated
 * slashes.
 */
using UnityEngine;

public class ParticleSword : MonoBehaviour {


	Transform tra;

	public float wait = 0.2f;

	public float speed = 10;
	public float time = 1;
	float timeC;
	Vector3 base_pos;

	public int slice_num = 1;
	float timeC_num;

	void Start () {
		this.tra = transform;
		this.base_pos = this.tra.position;
	}

	void Update () {
		this.move ();
	}

	void move(){
		this.wait -= Time.deltaTime;
		if (this.wait > 0) {
			return;
		}

		this.timeC_num += Time.deltaTime;
		if (this.timeC_num >= this.time/this.slice_num) {
			this.timeC_num = 0;
			// Each slice restarts from the position recorded in Start.
			this.tra.position = this.base_pos;
		}
		// Speed is multiplied by slice_num so each shorter slice covers the same distance. For
		// example, slice_num 2 with time 1 gives two 0.5 s passes at double speed.
		this.tra.Translate (-Vector3.forward * this.speed * Time.deltaTime*this.slice_num);
		this.timeC += Time.deltaTime;
		if (this.timeC >= this.time) {
			Destroy (this.gameObject);
		}
	}

}
