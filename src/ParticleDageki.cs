/*
 * After an initial wait, spawns num copies of ob_base at random points within radius of this
 * object, one every time seconds. Once all are spawned, it destroys itself after the last spawned
 * particle system stops playing.
 */
using UnityEngine;

public class ParticleDageki : MonoBehaviour {
	
	public GameObject ob_base;

	[Tooltip("打撃の発生する範囲　半径")]
	public float radius = 40;

	[Tooltip("打撃の発生間隔")]
	public float time = 0.1f;

	[Tooltip("打撃の数")]
	public int num = 5;


	Transform tra;

	float countTime;
	float countNum;


	public float wait = 0.2f;


	ParticleSystem lastParticle;


	void Start () {
		tra = transform;
		// Starting the counter at time makes the first spawn happen on the first frame after the
		// wait.
		countTime = time;
	}
	
	void Update () {

		this.make ();
	}

	void make(){

		this.wait -= Time.deltaTime;
		if (this.wait > 0) {
			return;
		}


				countTime += Time.deltaTime;
				if (countTime >= time) {
					countTime = 0;
					countNum ++;
					// After num spawns, every interval checks the last particle, so the object
					// lingers until that particle system has finished.
					if(countNum > num){
						if(!this.lastParticle.isPlaying){
							Destroy (this.gameObject);
						}
					}else{
						GameObject ob = Instantiate (this.ob_base);
			ob.transform.SetParent (this.tra);
						// insideUnitCircle is a 2D point, so clones spread on the local XY plane
						// with z 0.
						ob.transform.localPosition = Random.insideUnitCircle*radius;
				// The clone's own scale is moved onto its children, each centred and activated,
				// while the clone is reset to unit scale.
				Vector3 pscale = ob.transform.localScale;
				ob.transform.localScale = Vector3.one;
				foreach(Transform x in ob.transform){
					x.localPosition = Vector3.zero;
					x.localScale = pscale;
					x.gameObject.SetActive(true);
				}
						ob.SetActive (true);
						this.lastParticle = ob.GetComponent<ParticleSystem>();
					}

				}

	}



}
