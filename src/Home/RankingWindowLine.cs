/*
 * Shows one row of the ranking list. Start finds the child UI parts by name and blanks them, and
 * setData fills the row from one tab-split server row read by DataPara position. Tapping the row
 * calls button, which shows kill counts from the stored row in an info window placed relative to
 * the ranking window.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Home
{
	/// <summary>
	/// ランキングウィンドウ
	/// ランク行
	/// </summary>
	public class RankingWindowLine : MonoBehaviour
	{
		MyWork w;
		GameData gd;
		Canvas canvas;

		public Image img_back;
		public Text text_rank;
		public Image img_rankOkan;
		public Sprite[] sprites_okan;
		public Text text_name;
		public Text text_score;
		public GameObject ob_sub;
		public Text text_useCharaName;

		public enum ScoreType
		{
			NONE,
			SCORE,
			TIME,
			TIME_HOUR,
		}
		/// <summary>
		/// Field positions in a tab-split row; each value is cast to an array index.
		/// </summary>
		public enum DataPara
		{
			NAME,
			USERID,
			UPDAY,
			UPNUM,
			BASESCORE,
			SCORE,
			USECHARAID,
			MAO,
			DAIMAO,
			AORYU,
		}

		string[] data;


		// Use this for initialization
		void Start()
		{
			canvas = GameObject.Find("CanvasHome").GetComponent<Canvas>();
			gd = GameObject.Find("GameData").GetComponent<GameData>();
			w = gameObject.AddComponent<MyWork>();

			setPublic();
			setNoData();
		}

		// Update is called once per frame
		void Update()
		{

		}



		void setPublic()
		{
			img_back = transform.FindChild("back").GetComponent<Image>();
			text_rank = transform.FindChild("Text_rank").GetComponent<Text>();
			img_rankOkan = transform.FindChild("back_rank").FindChild("okan").GetComponent<Image>();
			text_name = transform.FindChild("Text_name").GetComponent<Text>();
			text_score = transform.FindChild("Text_score").GetComponent<Text>();
			ob_sub = transform.FindChild("sub").gameObject;
			text_useCharaName = ob_sub.transform.FindChild("Text_chara").GetComponent<Text>();
		}

		public void setNoData()
		{
			// Grey backdrop used for empty rows.
			img_back.color = new Color(0.52156866f, 0.52156866f, 0.52156866f, 0.68235296f);
			text_rank.text = "-----";
			img_rankOkan.enabled = false;
			text_name.text = "-----";
			text_score.text = "-----";
			ob_sub.SetActive(false);
		}

		public void setData(int rank, string[] data)
		{
			this.data = data;
			// A row with fewer than two fields or an empty USERID is treated as empty. Its data is
			// cleared, so button shows nothing, and the row shows no data.
			if (data.Length < 2 || data[1].Length < 1)
			{
				this.data = null;
				setNoData();
				return;
			}
			img_back.color = new Color(1f, 1f, 1f, 0.68235296f);
			text_rank.text = string.Empty + rank;
			// Ranks 1 to 3 use sprites_okan[0..2]. A row whose name equals the player's name then
			// uses sprites_okan[3] and a blue backdrop instead.
			if (rank <= 3)
			{
				img_rankOkan.sprite = sprites_okan[rank - 1];
				img_rankOkan.enabled = true;
			}
			else
			{
				img_rankOkan.enabled = false;
			}

			if (getDStr(data, DataPara.NAME).Equals(gd.sd.rankData.userName))
			{
				img_rankOkan.sprite = sprites_okan[3];
				img_rankOkan.enabled = true;
				img_back.color = new Color(0.54509807f, 0.8117647f, 1f, 0.68235296f);
			}
			// Uses the static font set by RankingWindow.Start.
			text_name.font = RankingWindow.fontArial;
			text_name.text = getDStr(data, DataPara.NAME);
			text_score.text = "Lv" + getD(data, DataPara.SCORE);
			text_useCharaName.text = CharacterData.getBraveTypeName((CharacterData.BraveID)getD(data, DataPara.USECHARAID));
			ob_sub.SetActive(true);
		}

		/// <summary>
		/// These overloads read the row stored by setData and are used by button.
		/// </summary>
		public string getDStr(DataPara p)
		{
			return data[(int)p];
		}
		public int getD(DataPara p)
		{
			return int.Parse(getDStr(data, p));
		}

		public string getDStr(string[] data, DataPara p)
		{
			return data[(int)p];
		}
		public int getD(string[] data, DataPara p)
		{
			return int.Parse(getDStr(data, p));
		}


		public void button()
		{
			gd.seSelect();
			if (data == null)
			{
				return;
			}

			InfoWindow iw = null;
			if (!SaveData.english)
			{
				iw = InfoWindow.makeOK(
				"魔王討伐回数:" + getD(DataPara.MAO) + "   大魔王討伐回数:" + getD(DataPara.DAIMAO) + "   ｱｵﾘｭｳ討伐回数:" + getD(DataPara.AORYU)
				, canvas.transform);
			}
			else
			{
				iw = InfoWindow.makeOK(
				"Killed Devil lord:" + getD(DataPara.MAO) + "   Killed Deep devil lord:" + getD(DataPara.DAIMAO) + "   Killed Aoryu:" + getD(DataPara.AORYU)
				, canvas.transform);
			}

			// Moves the ranking window to the last sibling, then sets the info window's index to
			// the stored index plus 10.
			RankingWindow.rankingwindow_transform.SetAsLastSibling();
			iw.transform.SetSiblingIndex(RankingWindow.rankingwindow_siblingindex + 10);
		}
	}
}
