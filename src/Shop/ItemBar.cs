/*
 * Shows one shop row with the price and count for home_orb[index]. Call up with GameData to
 * refresh the texts; blinkOn and blinkOff drive the blink effect that Start looks up.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Shop
{
	/// <summary>
	/// ショップのアイテム行。
	/// </summary>
	public class ItemBar : MonoBehaviour
	{
		public int index;
		public Text text_gold;
		public Text text_num;
		UIImageEffectBlinkColor blink;

		int gold;
		int num = 1;


		// Use this for initialization
		void Start()
		{
			blink = gameObject.GetComponent<UIImageEffectBlinkColor>();
		}

		// Update is called once per frame
		void Update()
		{
		}

		public void up(GameData gd)
		{
			num = gd.sd.home_orb[index];
			// Index 7 and above use a price based on the index. Lower indexes use a price based on
			// the owned count up to 9, and 0 once 10 are owned; for example, 10 owned shows
			// "-----" and "10/10".
			if (index >= 7)
			{
				gold = Shop.getPrice2(index);
			}
			else if (num < 10)
			{
				gold = Shop.getPrice(num);
			}
			else
			{
				gold = 0;
			}
			text_gold.text = string.Empty + gold;
			if (gold <= 0)
			{
				text_gold.text = "-----";
			}
			if (index >= 7)
			{
				// Caps the shown count at 99999; num is reloaded from save data on every call to
				// up.
				if (num > 99999)
				{
					num = 99999;
				}
				if (!SaveData.english)
				{
					text_num.text = "購入数" + num;
				}
				else
				{
					text_num.text = "Bought " + num;
				}
			}
			else
			{
				if (!SaveData.english)
				{
					text_num.text = "所持数" + num + "/10";
				}
				else
				{
					text_num.text = string.Empty + num + "/10";
				}
			}
		}

		public void blinkOn()
		{
			blink.enabled = true;
			blink.play();
		}
		public void blinkOff()
		{
			// Only stops the effect; the component stays enabled.
			if (blink.enabled)
			{
				blink.stop();
			}
		}
	}
}
