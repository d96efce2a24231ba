/*
 * Lists every ranking merit, one per line. Unlocked merits show their text. Locked ones show ?????
 * and the number of entrants needed to unlock them. Start finds GameData and builds the text once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ParaWindow{
	public class PageRankingMerit : MonoBehaviour {


		GameData gd;

		public Text text_text;


		// Use this for initialization
		void Start () {
			this.gd = GameObject.Find ("GameData").GetComponent<GameData> ();
			this.setText ();
		}
		
		void Update () {
	
		}

		void setText(){

			string text = string.Empty;
			for (int i = 0; i < this.gd.getRankingMeritEntryNumMax (); i++) {
								// The loop index is cast straight to the enum, so merits map to
								// values 0 up to the entry count minus one.
								GameData.RankingMerit merit = (GameData.RankingMerit)i;
				if (gd.isRankingMerit (merit)) {
					text += this.gd.getRankingMeritText(merit) + "\n";
				}else{
                    if (!SaveData.english)
                    {
                        // The entrant threshold comes from GameData for each locked merit.
                        text += "?????:参加者" + this.gd.getRankingMeritEntryNum(merit) + "人でｱﾝﾛｯｸ\n";
                    }
                    else
                    {
                        text += "?????:Unlock by " + this.gd.getRankingMeritEntryNum(merit) + " people\n";
                    }
				}
						}

			this.text_text.text = text;

		}

	}
}
