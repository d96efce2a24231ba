/*
 * Fills one orb page with the orb's name, its owned count and a description of its effect, for the
 * orb chosen by OrbIndex. Start finds the scene object named GameData and calls up. up reads the
 * name and effect value from Shop.Shop and the count from the save data's home_orb array. It then
 * writes a Japanese or English description according to SaveData.english.
 */
using UnityEngine;
using UnityEngine.UI;
using Shop;

public class PageOrb : MonoBehaviour {


	GameData gd;

	/// <summary>
	/// Indexes home_orb and selects the description text. Values outside 0 to 6 leave text_des
	/// unchanged.
	/// </summary>
	public int OrbIndex;
	public Text text_title;
	public Text text_num;
	public Text text_des;



	void Start () {
		// A GameObject named exactly GameData must exist, or Find returns null and this line
		// throws.
		this.gd = GameObject.Find ("GameData").GetComponent<GameData> ();
		this.up ();
	}

	void Update () {
	
	}

	/// <summary>
	/// Runs only from Start, so the texts reflect the counts at the time the page opened.
	/// </summary>
	void up(){
		this.text_title.text =Shop.Shop.getOrbName(this.OrbIndex);
		// Shows the owned count prefixed with x, for example x3.
		this.text_num.text ="x"+ this.gd.sd.home_orb[this.OrbIndex];
		// The effect value is computed by Shop from the orb index and the current game data.
		int value = Shop.Shop.getOrbValue(this.OrbIndex,this.gd);

		switch(this.OrbIndex){
		case 0:
			
                if (!SaveData.english)
                {
                    this.text_des.text = "ﾀｯﾌﾟで上がるLv+" + value;
                }
                else
                {
                    this.text_des.text = "Tap Lv +" + value;
                }
			break;
		case 1:
			
                if (!SaveData.english)
                {
                    this.text_des.text = "ﾗｯｷｰﾀｯﾌﾟ発生確率+" + value + "%";
                }
                else
                {
                    this.text_des.text = "Lucky tap probability +" + value + "%";
                }
			break;
		case 2:
			
                if (!SaveData.english)
                {
                    this.text_des.text = "ｺﾞｯﾄﾞﾀｯﾌﾟ発生確率+" + value + "%";
                }
                else
                {
                    this.text_des.text = "God tap probability +" + value + "%";
                }
			break;
		case 3:
			
                if (!SaveData.english)
                {
                    // Shows value plus one as the multiplier, so a value of 2 reads as 3 times.
                    this.text_des.text = "ｸｴｽﾄで獲得できるLv量を+" + (value + 1) + "倍";
                }
                else
                {
                    this.text_des.text = "Getting Lv in Quest +" + (value + 1) + "times";
                }
			break;
		case 4:
			
                if (!SaveData.english)
                {
                    this.text_des.text = "ｸｴｽﾄの成功率+" + value + "%";
                }
                else
                {
                    this.text_des.text = "Quest success probability +" + value + "%";
                }
			break;
		case 5:
			
                if (!SaveData.english)
                {
                    this.text_des.text = "ｸｴｽﾄのｽﾄｯｸ数+" + value;
                }
                else
                {
                    this.text_des.text = "Stock of Quest +" + value;
                }
			break;
		case 6:
			
                if (!SaveData.english)
                {
                    this.text_des.text = "ｸｴｽﾄの発生量+" + value;
                }
                else
                {
                    this.text_des.text = "Quest +" + value;
                }
			break;
		// Unknown indexes fall through without touching the description.
		default:
			break;
		}
	
	}

}
