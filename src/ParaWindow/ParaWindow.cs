/*
 * Runs a paged status window. button_pageNext plays a sound and shows the next entry of ob_pages,
 * and paging past the last allowed page calls end. The static boxmode and boxmode_braveindex tell
 * the pages which brave to show. end saves a changed name, updates the on-screen Brave name when
 * the renamed brave is the active one, then clears boxmode and destroys the window.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ParaWindow{
	public class ParaWindow : MonoBehaviour {

		GameData gd;

		public GameObject[] ob_pages;

		/// <summary>
		/// Static so the page components can read it. setBoxMode has to run before the pages' Start
		/// for them to show the chosen slot.
		/// </summary>
		public static bool boxmode;
		public static int boxmode_braveindex = -1;

		/// <summary>
		/// One-based: page 1 is ob_pages[0].
		/// </summary>
		int page = 1;

		/// <summary>
		/// Name at open time, compared in end to detect a rename.
		/// </summary>
		string firstname = string.Empty;


		void Start () {
			this.gd = GameObject.Find ("GameData").GetComponent<GameData> ();
			if (boxmode) {
				this.firstname = this.gd.sd.brave [boxmode_braveindex].cData.nameMemo;
			} else {
				this.firstname = this.gd.getBraveData ().cData.nameMemo;
			}
		}
	
		void Update () {
		
		}

		public void setBoxMode(int braveindex){
			boxmode_braveindex = braveindex;
			boxmode = true;
		}

		public void button_pageNext(){
			this.gd.seSelect ();
			page++;
			this.changePage ();
		}

		void changePage(){
			// Box mode drops the last two pages: with 4 pages, moving to page 3 closes the window.
			if (page > this.ob_pages.Length || ( boxmode && page > this.ob_pages.Length-2 )) {
				this.end ();
				return;
			}
			foreach(GameObject x in ob_pages){
				x.SetActive (false);
			}
			this.ob_pages [page - 1].SetActive (true);

		}

		public void end(){
			//名前の変更保存
			string name = ob_pages [0].GetComponent<PagePara> ().input_name.text;
			if (!this.firstname.Equals (name)) {
				//変更がされていたら保存する
				bool rename = false;
				if (boxmode) {
					gd.sd.brave [boxmode_braveindex].cData.nameMemo = name;
					// A box-mode rename updates the on-screen name only when that slot is the
					// active brave.
					if(boxmode_braveindex == gd.sd.braveActiveIndex){
						rename = true;
					}
				} else {
					gd.getBraveData().cData.nameMemo = name;
					rename = true;
				}

				if(rename){
					// Expects a sibling named Brave under this window's parent that has a
					// BraveCtr.
					this.transform.parent.FindChild ("Brave").GetComponent<BraveCtr> ().setName (name);
				}
					this.gd.save ();
			}
			// Box mode is cleared so the next window opens on the current brave unless setBoxMode
			// is called again.
			boxmode = false;
			Destroy (this.gameObject);
		}

	}
}
