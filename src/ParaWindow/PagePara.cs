/*
 * Shows a brave's editable name, level, HP, stats, unlocked abilities and the distance left to the
 * devil lord castle. up picks the brave like the other ParaWindow pages: the save slot
 * boxmode_braveindex in box mode, otherwise the current brave. ParaWindow.end later reads
 * input_name back to save a rename.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ParaWindow{
	public class PagePara : MonoBehaviour {

		GameData gd;

		public InputField input_name;

		public Text text_para;
		public Text text_ability;
		public Text text_mao;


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
			CharacterData cd = bd.cData;

			this.input_name.text = cd.nameMemo;

			// HP is shown as current over maximum, and each stat is on its own line.
			this.text_para.text ="Lv:" + cd.getPara (CharacterData.Para.LV)
				+ "\nHp:" + cd.getHp() + "/" + cd.getPara (CharacterData.Para.HPMAX)
					+ "\n力:" + cd.getPara (CharacterData.Para.POWER)
					+ "\n守:" + cd.getPara (CharacterData.Para.GUARD)
					+ "\n早:" + cd.getPara (CharacterData.Para.SPEED)
					+ "\n";

			string abilitytext = string.Empty;
			for(int i = 0;i<SaveData.BRAVE_TYPE_NUM;i++){
				// Brave IDs are taken as consecutive enum values starting at BRAVE, one for each
				// of BRAVE_TYPE_NUM types.
				CharacterData.BraveID bid =CharacterData.BraveID.BRAVE+i;
				// Abilities show for the shown brave's own ID or any merit already unlocked.
				if(bd.getBraveID() == bid || this.gd.isMeritOK(bid)){
					for(int x = 0;x<this.gd.getBraveMeritNumMax();x++){
						// Merit text fields start at TEXT1; a null result is skipped.
						string addtext = this.gd.getBraveMeritTextPlus(BraveMeritDataLib.Para.TEXT1+x,bid);
						if(addtext != null){
							abilitytext += addtext + "\n";
						}
					}
				}
			}

			this.text_ability.text = abilitytext;
			// In box mode the castle line is cleared. Otherwise it shows MAXSINDO minus the saved
			// sindo.
			if(ParaWindow.boxmode){
				this.text_mao.text = string.Empty;
			}else{
				int  maoadd = GameData.MAXSINDO - this.gd.sd.sindo;

                if (!SaveData.english)
                {
                    this.text_mao.text = "魔王城まであと" + maoadd;
                }
                else
                {
                    this.text_mao.text = "Devil lord Castle " + maoadd;
                }
			}

		}

	}
}
