using UnityEngine;

namespace Shop
{
	/// <summary>
	/// The orb shop: fills its rows at start, and the orbs' names, values and prices.
	/// </summary>
	public class Shop : MonoBehaviour
	{
		public ItemBar[] itemBars;

		static string[] orbName = { "タップのオーブ", "幸運のオーブ", "神のオーブ", "経験のオーブ", "成功のオーブ", "蓄えのオーブ", "発生のオーブ" };
		static string[] orbNameEn = { "Orb of tap", "Orb of luck", "Orb of god", "Orb of experience", "Orb of success", "Orb of stock", "Orb of quest" };

		void Start()
		{
			GameData gd = GameObject.Find("GameData").GetComponent<GameData>();
			foreach (ItemBar x in itemBars)
			{
				x.up(gd);
			}
		}

		public static string getOrbName(int index)
		{
			return SaveData.english ? orbNameEn[index] : orbName[index];
		}

		/// <summary>
		/// One step of the orb's effect for each owned.
		/// </summary>
		public static int getOrbValue(int index, GameData gd)
		{
			return gd.sd.home_orb[index];
		}

		/// <summary>
		/// The price of the next orb, by how many are owned.
		/// </summary>
		public static int getPrice(int num)
		{
			return 1000 * (num + 1);
		}

		/// <summary>
		/// The price of the rows from 7, by index.
		/// </summary>
		public static int getPrice2(int index)
		{
			return 500 * (index - 6);
		}
	}
}
