/*
 * Loops an Image through every sprite loaded from a Resources path, changing frame every frameTime
 * seconds. init loads the sprites, shows the first at native size and resets the counters. Start
 * calls init with spriteName only if init has not already run, so an earlier init call overrides
 * the default path.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIImageEffectAnime : MonoBehaviour {

	Sprite[] sprites;
	public string spriteName = "img/BadState_Poison";

	float time = 0;
	public float frameTime = 0.2f;
	int animeC = 0;

	Image baseImage;

	public void init(string spritename){
		this.initOK = true;
		this.spriteName = spritename;
		this.sprites = Resources.LoadAll<Sprite> (this.spriteName);
		this.baseImage = this.transform.GetComponent<Image> ();
		// The path must yield at least one sprite, or indexing the first one throws.
		this.baseImage.sprite = this.sprites [0];
		this.baseImage.SetNativeSize();
		this.animeC = 0;
		this.time = 0;
	}

	bool initOK = false;
	void Start () {
		if(this.initOK){
			return;
		}
		init (this.spriteName);
	}
	void Update () {
		this.time += Time.deltaTime;
		if(this.time >= this.frameTime){
			this.time = 0;
			this.baseImage.sprite = this.sprites[this.animeC];
			this.animeC++;
			// Wraps back to the first sprite after the last.
			if(this.animeC >= this.sprites.GetLength(0)){
				this.animeC = 0;
			}
		}
	}
}
