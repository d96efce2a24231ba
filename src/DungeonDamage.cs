/*
 * Displays a damage number by writing the integer given to init into the assigned Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class DungeonDamage : MonoBehaviour {
	public Text text;

	void Start () {
	
	}

	void Update () {
	
	}

	public void init(int num){
		text.text  = "" + num;
	}



}
