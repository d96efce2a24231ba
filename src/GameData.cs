using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using MyLibrary;

/// <summary>
/// The game's data on the object "GameData": the save, the data tables, the sound, and the rules
/// that read them.
/// </summary>
public class GameData : MonoBehaviour {

	public static bool DEBUG = false;
	public static int MAXSINDO = SaveData.QUESTBOSSKILL_NUM * 10;
	/// <summary>
	/// Seconds for the brave to get back 1 HP.
	/// </summary>
	public static float HP_RECOVER_TIME = 10;
	static string SAVE_FILE = "save.xml";

	public SaveData sd;
	public QuestDataLib lib_q;
	public ItemDataLib lib_item;
	public BraveDataLib lib_b;
	BraveMeritDataLib lib_merit;
	public MySound s;

	/// <summary>
	/// A copy of each brave's level, set whenever the game sets a level.
	/// </summary>
	SecurityNumber[] memory_lv = new SecurityNumber[SaveData.BRAVE_TYPE_NUM];

	void Awake () {
		SaveData.english = Application.systemLanguage != SystemLanguage.Japanese;
		lib_q = new QuestDataLib();
		lib_item = new ItemDataLib();
		lib_b = new BraveDataLib();
		lib_merit = new BraveMeritDataLib();
		s = gameObject.AddComponent<MySound>();
		s.init();
		load();
	}

	void Update () {
		recoverHp();
	}

	string savePath() {
		return Path.Combine(Application.persistentDataPath, SAVE_FILE);
	}

	void load() {
		bool newGame = !File.Exists(savePath());
		if (newGame) {
			makeNewGame();
		} else {
			using (FileStream f = File.OpenRead(savePath())) {
				sd = (SaveData)new XmlSerializer(typeof(SaveData)).Deserialize(f);
			}
		}
		for (int i = 0; i < sd.questData.Length; i++) {
			if (sd.questData[i] == null) {
				sd.questData[i] = new QuestSaveData();
			}
		}
		for (int i = 0; i < sd.brave.Length; i++) {
			setMemoryLv(i);
		}
		if (newGame) {
			save();
		}
	}

	void makeNewGame() {
		sd = new SaveData();
		BraveData bd = new BraveData();
		bd.ID = (int)CharacterData.BraveID.BRAVE;
		bd.lv = 1;
		bd.cData = new CharacterData();
		bd.cData.ID = bd.ID;
		bd.cData.name = CharacterData.getBraveTypeName(bd.getBraveID());
		bd.cData.nameMemo = bd.cData.name;
		bd.cData.setPara(CharacterData.Para.LV, bd.lv);
		bd.cData.enableLvToPara();
		bd.cData.setPara(CharacterData.Para.HP, bd.cData.getPara(CharacterData.Para.HPMAX));
		sd.brave = new BraveData[SaveData.BRAVE_TYPE_NUM];
		sd.brave[0] = bd;
		sd.userID = Guid.NewGuid().ToString("N");
		sd.rankData.userName = "Player" + sd.userID.Substring(0, 5);
	}

	public void save() {
		Directory.CreateDirectory(Application.persistentDataPath);
		using (FileStream f = File.Create(savePath())) {
			new XmlSerializer(typeof(SaveData)).Serialize(f, sd);
		}
	}

	/// <summary>
	/// Gives back 1 HP every HP_RECOVER_TIME seconds since braveHpTime, also for the time the game
	/// was closed.
	/// </summary>
	void recoverHp() {
		CharacterData cd = getBraveData().cData;
		if (cd.getHp() >= cd.getPara(CharacterData.Para.HPMAX)) {
			sd.braveHpTime = DateTime.Now;
			return;
		}
		int n = (int)((DateTime.Now - sd.braveHpTime).TotalSeconds / HP_RECOVER_TIME);
		if (n < 1) {
			return;
		}
		cd.addPara(CharacterData.Para.HP, n);
		sd.braveHpTime = sd.braveHpTime.AddSeconds(n * HP_RECOVER_TIME);
	}

	public BraveData getBraveData() {
		return sd.brave[sd.braveActiveIndex];
	}
	public int getLv() {
		return getBraveData().lv;
	}
	public void addLv(int n) {
		BraveData bd = getBraveData();
		bd.lv += n;
		bd.cData.setPara(CharacterData.Para.LV, bd.lv);
		bd.cData.enableLvToPara();
		setMemoryLv(sd.braveActiveIndex);
	}
	public int getSindo() {
		return sd.sindo;
	}
	public void setSindo(int n) {
		sd.sindo = n;
	}
	public void addSindo(int n) {
		sd.sindo = Math.Min(sd.sindo + n, MAXSINDO);
	}
	public void addGold(int n) {
		sd.gold += n;
	}
	public void addItem(int id) {
		BraveData bd = getBraveData();
		foreach (BattleItemData x in bd.items) {
			if (x.ID == id) {
				x.num++;
				return;
			}
		}
		bd.items.Add(new BattleItemData { ID = id, num = 1 });
	}

	public void seSelect() {
		s.se(0);
	}
	public void seOK() {
		s.se(1);
	}
	public void seCancel() {
		s.se(2);
	}

	//クエスト
	public void removeQuest(int id) {
		sd.questHave.Remove(id);
	}
	/// <summary>
	/// The level a quest's base value gives: one more percent of it for each level of the brave.
	/// </summary>
	public int getQuestGetLv(int baseLv) {
		return baseLv + baseLv * getLv() / 100;
	}
	public void addQuestChallengeNum(int id) {
		sd.questData[id].challengeNum++;
	}
	public void addQuestSuccessNum(int id) {
		sd.questData[id].successNum++;
	}
	public void addQuestFailureNum(int id) {
		sd.questData[id].failureNum++;
	}
	/// <summary>
	/// Under the needed level the success falls in proportion to the brave's level.
	/// </summary>
	public int getQuestSuccessPer(int success, int needLevel) {
		if (getLv() >= needLevel) {
			return success;
		}
		return success * getLv() / needLevel;
	}
	/// <summary>
	/// Under the needed level the danger rises toward 100 by the share of the level missing.
	/// </summary>
	public int getQuestDangerPer(int danger, int needLevel) {
		if (getLv() >= needLevel) {
			return danger;
		}
		return Math.Min(100, danger + (100 - danger) * (needLevel - getLv()) / needLevel);
	}
	/// <summary>
	/// The success bonus of the merits that apply: the active brave's own type's and those unlocked.
	/// </summary>
	public int getMeritQuest() {
		int per = 0;
		for (int i = 0; i < SaveData.BRAVE_TYPE_NUM; i++) {
			CharacterData.BraveID bid = CharacterData.BraveID.BRAVE + i;
			if (getBraveData().getBraveID() == bid || isMeritOK(bid)) {
				per += lib_merit.get((int)bid, BraveMeritDataLib.Para.QUEST_SUCCESS);
			}
		}
		return per;
	}
	public void setQuestSindoLock() {
		sd.questSindoLock = true;
	}
	public void setQuestSindoUnlock() {
		sd.questSindoLock = false;
	}
	/// <summary>
	/// One boss every 10 of progress; below 10 there is none.
	/// </summary>
	public void setQuestBossKill(int sindo) {
		if (sindo < 10) {
			return;
		}
		sd.questBossKill[sindo / 10 - 1] = true;
	}
	public bool isQuestBossKillSindoOK(int sindo) {
		if (sindo < 10) {
			return true;
		}
		return sd.questBossKill[sindo / 10 - 1];
	}

	//勇者の特性
	public bool isMeritOK(CharacterData.BraveID bid) {
		return sd.braveMerit[(int)bid - (int)CharacterData.BraveID.BRAVE];
	}
	public int getBraveMeritNumMax() {
		return BraveMeritDataLib.TEXT_NUM;
	}
	/// <summary>
	/// Null where the cell is empty.
	/// </summary>
	public string getBraveMeritTextPlus(BraveMeritDataLib.Para p, CharacterData.BraveID bid) {
		int column = (int)p + (SaveData.english ? BraveMeritDataLib.TEXT_NUM : 0);
		string text = lib_merit.getS((int)bid, column);
		return text.Length > 0 ? text : null;
	}

	//ランキング報酬
	public enum RankingMerit {
		ENTRY2,
		ENTRY10,
		ENTRY100,
		ENTRY1000,
		ENTRY10000,
	}
	static int[] rankingMeritEntryNum = { 2, 10, 100, 1000, 10000 };
	static float[] rankingMeritQuestUpLevel = { 0.1f, 0.1f, 0.2f, 0.2f, 0.5f };

	public int getRankingMeritEntryNumMax() {
		return rankingMeritEntryNum.Length;
	}
	public int getRankingMeritEntryNum(RankingMerit rm) {
		return rankingMeritEntryNum[(int)rm];
	}
	public bool isRankingMerit(RankingMerit rm) {
		return sd.rankingMerit[(int)rm];
	}
	public string getRankingMeritText(RankingMerit rm) {
		int per = (int)Math.Round(rankingMeritQuestUpLevel[(int)rm] * 100);
		if (!SaveData.english) {
			return "クエストで獲得できるLv量+" + per + "%";
		}
		return "Getting Lv in Quest +" + per + "%";
	}
	/// <summary>
	/// Unlocks and saves the merits that the entrant count reaches; true for those new this time.
	/// </summary>
	public bool[] calcRankingMerit(int entryNum) {
		bool[] news = new bool[getRankingMeritEntryNumMax()];
		for (int i = 0; i < news.Length; i++) {
			if (!sd.rankingMerit[i] && entryNum >= rankingMeritEntryNum[i]) {
				sd.rankingMerit[i] = true;
				news[i] = true;
			}
		}
		save();
		return news;
	}
	public float getRankingMerit_QuestUpLevel() {
		float up = 0;
		for (int i = 0; i < getRankingMeritEntryNumMax(); i++) {
			if (sd.rankingMerit[i]) {
				up += rankingMeritQuestUpLevel[i];
			}
		}
		return up;
	}

	//不正の目印
	public enum Cake {
		NET_RECEIVE,
		NET_SEND,
		NET_SEND_HASH,
		MEMORY_LV,
	}
	public void addCake(Cake cake) {
		sd.luck[(int)cake]++;
	}
	void setMemoryLv(int index) {
		if (sd.brave[index] == null) {
			return;
		}
		memory_lv[index] = new SecurityNumber();
		memory_lv[index].setInt(sd.brave[index].lv);
	}
	/// <summary>
	/// The brave's level against the copy kept when the game set it; a difference is marked.
	/// </summary>
	public bool memory_lv_isok(BraveData bd) {
		int i = Array.IndexOf(sd.brave, bd);
		if (memory_lv[i].getInt() == bd.lv) {
			return true;
		}
		addCake(Cake.MEMORY_LV);
		return false;
	}
	/// <summary>
	/// The ranking protocol's AES key, IV and hash salt; the server uses the same.
	/// </summary>
	public static string getCakeK() {
		return "r7Kq2xVm9TzW4bNc8LpY3sHd6FgJ1uEa";
	}
	public static string getCakeF() {
		return "Qm4Xz8Rt2Wv6Lp9N";
	}
	public static string getCakeS() {
		return "s4Lt_ranking";
	}

	//ミニゲーム
	public static int makeGold(int floor) {
		return 100 + floor;
	}
	public static int makeMiniGameDefaultLv(int floor) {
		return floor;
	}
	/// <summary>
	/// The help window of that index (data/help); its OK closes and destroys it.
	/// </summary>
	public GameObject showHelp(int index, Transform parent) {
		string text = new MyDataLib("data/help").getS(index, SaveData.english ? 2 : 1);
		return InfoWindow.makeOK(text, parent).gameObject;
	}
}
