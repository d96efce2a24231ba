/*
 * Finds GameData on start and calls up, which currently does nothing.
 */
using UnityEngine;

namespace ParaWindow{
	public class PageOrbs : MonoBehaviour {

		GameData gd;

		void Start () {
			this.gd = GameObject.Find ("GameData").GetComponent<GameData> ();
			this.up ();
		}

		void Update () {
		
		}

		void up(){

		}

	}
}
