/*
 * Lists the battle items carried by a brave, one per line as the name, x and the count. up takes
 * the brave from save slot ParaWindow.boxmode_braveindex in box mode, otherwise the current brave
 * from GameData. Names come from the item library in Japanese or English according to
 * SaveData.english.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ParaWindow{
	public class PageItems : MonoBehaviour {

		GameData gd;

		public Text text_text;

		void Start () {
			this.gd = GameObject.Find ("GameData").GetComponent<GameData> ();
			this.up ();
		}
		void Update () {

		}
		void up(){
			BraveData bd = null;
			if(ParaWindow.boxmode){
				bd = this.gd.sd.brave[ParaWindow.boxmode_braveindex];
			}else{
				bd = this.gd.getBraveData();
			}
			System.Collections.Generic.List<BattleItemData> items = bd.items;
			this.text_text.text = string.Empty;
			// A null item list leaves the text empty rather than throwing in the loop.
			if(items == null){return;}
			foreach(BattleItemData x in items){
                if (!SaveData.english)
                {
                    this.text_text.text += string.Empty + this.gd.lib_item.getS(x.ID, ItemDataLib.Para.NAME) + "x" + x.num;
                }
                else
                {
                    this.text_text.text += string.Empty + this.gd.lib_item.getS(x.ID, ItemDataLib.Para.NAMEEN) + "x" + x.num;
                }
				// Every entry ends with a newline, including the last.
				this.text_text.text += "\n";
			}

		}

	}
}
