using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tower's monsters. Ids 1 to 10 are the bosses of every tenth floor.
/// </summary>
public class MiniBattleDataLib : MyDataLib {
	public static int BOSS_NUM = 10;
	public enum Para {
		ID,
		NAME,
		NAMEEN,
		APPEARF,
		MIMIC,
		TE_TYPE_NUM,
		TE_ORDER,
		TE_NUM,
		TE_CONTINUITY_NUM,
		RANDOMP_NUM,
		RANDOMP_TYPE,
		DIFENSE_NUM,
		ATTACK_NUM,
		ABILITY_ID,
		ABILITY_PER,
	}
	public enum Ability {
		NONE,
		POWERUP,
		GUARDUP,
		RECOVER,
		TE_CHANGE,
		TE_CHANGE_BRAVE,
	}
	public static string[] ABILITY_NAME = { "", "パワーアップ", "ガードアップ", "回復", "気まぐれ", "まどわし" };
	public static string[] ABILITY_NAMEEN = { "", "Power up", "Guard up", "Recover", "Whim", "Confusion" };

	public MiniBattleDataLib(string path) : base(path) {
	}

	/// <summary>
	/// An ordinary monster (no boss, no mimic) that appears from that floor or below.
	/// </summary>
	public int getMonsterID(int floor) {
		List<int> ids = new List<int>();
		for (int i = 0; i < data.GetLength(0); i++) {
			int id = int.Parse(data[i, 0]);
			int appear = get(id, Para.APPEARF);
			if (id > BOSS_NUM && get(id, Para.MIMIC) == 0 && appear > 0 && appear <= floor) {
				ids.Add(id);
			}
		}
		return ids[Random.Range(0, ids.Count)];
	}
}
