using UnityEngine;

/// <summary>
/// A brave's or an enemy's name and parameters.
/// </summary>
public class CharacterData {

	public enum Para {
		LV,
		HP,
		HPMAX,
		POWER,
		GUARD,
		SPEED,
	}
	public enum BraveID {
		BRAVE = 1000,
		GIRL = 1001,
		PENGUIN = 1002,
	}

	public string name = string.Empty;
	public string nameMemo = string.Empty;
	public int ID;
	public int[] para = new int[6];

	static string[] braveTypeNameJp = { "勇者", "少女勇者", "ペンギン勇者" };
	static string[] braveTypeNameEn = { "Brave", "Girl brave", "Penguin brave" };

	public int getPara(Para p) {
		return this.para[(int)p];
	}
	public void setPara(Para p, int value) {
		this.para[(int)p] = value;
	}
	/// <summary>
	/// HP stays within 0 and HPMAX.
	/// </summary>
	public void addPara(Para p, int value) {
		this.para[(int)p] += value;
		if (p == Para.HP) {
			this.para[(int)p] = System.Math.Clamp(this.para[(int)p], 0, getPara(Para.HPMAX));
		}
	}
	public int getHp() {
		return getPara(Para.HP);
	}
	public bool isDead() {
		return getHp() < 1;
	}
	/// <summary>
	/// Sets HPMAX and the stats from LV; HP is kept, within the new HPMAX.
	/// </summary>
	public void enableLvToPara() {
		int lv = getPara(Para.LV);
		setPara(Para.HPMAX, 20 + lv * 5);
		setPara(Para.POWER, 5 + lv * 2);
		setPara(Para.GUARD, 3 + lv);
		setPara(Para.SPEED, 3 + lv);
		addPara(Para.HP, 0);
	}

	public static string getBraveTypeName(BraveID id) {
		int i = (int)id - (int)BraveID.BRAVE;
		return SaveData.english ? braveTypeNameEn[i] : braveTypeNameJp[i];
	}
	public static int makeEnemyHp(int lv, int defenseNum) {
		return (5 + lv * 2) * defenseNum;
	}
	public static int makeEnemyPower(int lv, int attackNum) {
		return (2 + lv) * attackNum / 2;
	}
}
