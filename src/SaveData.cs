/*
 * Holds one player's saved state as public fields, plus static settings and word tables shared by
 * all instances. Nothing here reads or writes storage; other code fills these fields and calls
 * save, as RankingWindow does through GameData. Array sizes come from fixed counts or static
 * constants.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Home;
using SpecialTime.Ctr;

/// <summary>
/// セーブデータクラス
/// </summary>
public class SaveData
{
	public static int BRAVE_TYPE_NUM = 3;
	public static int MINICARD_MAXHAVECARDNUM = 999;

	public static string playerName = string.Empty;
	public static bool english = false;


	public bool liteMode;
	public int gp;
	public int medal;
	public int loginDays;
	public BraveData[] brave;
	public int braveActiveIndex;

	/// <summary>
	/// Twelve flags, in step with the twelve words in angoJp and angoEn.
	/// </summary>
	public bool[] ango = new bool[12];
	public static string[] angoJp = new string[] { "レベマオオ", "レベダイマオウ", "レベアオリュウ", "レベセンマン", "レベセンシ", "レベケイブ", "レベインテリ", "レベモノガタリ", "レベストオリイ", "レベノマル", "レベキョウジャ", "レベプロ" };
	public static string[] angoEn = new string[] { "levemao", "leveultra", "leveryu", "levemilli", "levewarri", "levecave", "leveint", "levestor", "leveepi", "levenormal", "levehard", "levepro" };

	public int sindo;
	public int gold;
	public int newplayNum;
	public float volumeBgm = 1;
	public float volumeSe = 1;
	public bool kill_mao;
	public bool kill_daimao;
	public bool kill_aoryu;
	public int kill_mao_num;
	public int kill_daimao_num;
	public int kill_aoryu_num;

	public System.DateTime braveHpTime = System.DateTime.Now;
	/// <summary>
	/// The static sizes are declared further down, but static initializers run before any instance,
	/// so these arrays get 100 and 200 slots.
	/// </summary>
	public bool[] unlock_function = new bool[UNLOCK_FUNCTION_MAX];
	public bool[] unlock_function_new = new bool[UNLOCK_FUNCTION_MAX];
	public bool[] unlock_story = new bool[UNLOCK_STORY_MAX];
	public int[] story_showNum = new int[UNLOCK_STORY_MAX];
	public static int UNLOCK_FUNCTION_MAX = 100;
	public static int UNLOCK_STORY_MAX = 200;
	/// <summary>
	/// The sixteen values index into unlock_function and unlock_function_new, which have 100 slots.
	/// </summary>
	public enum UnlockFunction
	{
		MINIGAME1, MINIGAME2, MINIGAME3, SHOP, BRAVENEW, BRAVEBOX, RANKING,
		TAP_LUCKY, TAP_GOD, TIME_LUCKY, TIME_GOD, TIME_GODDESS,
		NEWBRAVE_GIRL, NEWBRAVE_PENGUIN, ABILITYLEARN_GIRL, ABILITYLEARN_PENGUIN
	};

	public bool[] braveMerit = new bool[BRAVE_TYPE_NUM];
	/// <summary>
	/// Ten slots; RankingWindow uses ten-element merit results from GameData.calcRankingMerit.
	/// </summary>
	public bool[] rankingMerit = new bool[10];


	public int questNum;//ストーリ受注済み数
	public bool questSindoLock;

	public List<int> questHave = new List<int>();


	public int questNumMax = QUESTMUM_DEFAULT;
	public DateTime questTime = System.DateTime.Now;
	/// <summary>
	/// Creates 500 empty slots; the elements themselves are not created here.
	/// </summary>
	public QuestSaveData[] questData = new QuestSaveData[500];
	public static int QUESTMUM_DEFAULT = 20;

	//ボス討伐情報
	public bool[] questBossKill = new bool[QUESTBOSSKILL_NUM];
	/// <summary>
	/// Static, so it is already 20 when questBossKill is sized above.
	/// </summary>
	public static int QUESTBOSSKILL_NUM = 20;

	//タップラッキーチャンスが入手したか
	public bool[] tap_lucky_unlock = new bool[2];
	public bool[] specialtime_unlock = new bool[3];	//0:幸福　1：幸運　2：超幸運
	public string specialtime_makeToday = string.Empty;
	public List<SpecialTimeData> list_specialTime = new List<SpecialTimeData>();

	public int[] home_orb = new int[10];


	//始めてかチェックフラグ
	public bool[] specialTime_firstHelp = new bool[5];

	public bool firstHelp;//ホーム
	public bool lastBattle_firstHelp;


	//ミニバトル
	public bool minib_new = true;
	public int minib_f = 1;
	public bool minib_firstHelp;
	public MiniBattleSaveData minib_data;
	public bool minib_clear;
	public bool minib_clear50;

	//ミニダン
	public bool minid_new = true;
	public int minid_f = 1;
	public bool minid_firstHelp;
	public MiniDungeonSaveData minid_data;
	public int minid_clearNum;
	public bool minid_clear;
	public bool minid_clear50;
	public int minid_onigiri = 3;

	public int[] minid_f_order = new int[10];//「ランダムランダム」の順番。

	public int minid_floor10Index;//10面でどのイベントかかの番号。
	public int minid_raremonid;//何を倒すと手に入るか。


	public int[] minid_raremonf = new int[10];//動的ダンジョン用ｆ値

	public static int MINID_PARTY_MAXNUM = 6;
	public CharacterData[] minid_party;

	public bool minid_gimmick_dark_on;
	public int minid_gimmick_poson_per;
	public int minid_enemyUp;
	public int minid_nakamaPerUp;
	public MiniDungeonItemBarCtr.Item[] minid_items;

	//ミニカード
	public bool minic_new = true;
	public int minic_f = 1;
	public bool minic_firstHelp;
	public MiniCardSaveData minic_data;
	public bool minic_clear;
	public bool minic_clear50;
	public int minic_tip = 3;
	public int minic_cardNum = 0;
	public int[] minic_card = new int[MINICARD_MAXHAVECARDNUM];

	//大魔王
	public bool daimao_killMao;
	public bool daimao_killMaoByGirl;
	public bool daimao_miniBattle;
	public bool daimao_miniDungeon;
	public bool daimao_miniCard;
	public bool daimao_questComp;


	//アオリュウ
	public bool aoryu_killDaimao;
	public bool aoryu_questComp;


	public bool secret;//シークレットの入手


	/// <summary>
	/// Set by RankingWindow when field 5 of the verified server block is above zero.
	/// </summary>
	public bool gold_ng;


	public bool networkBan;



	/// <summary>
	/// Per-ranking results indexed by rankingIndex, plus userName and limit_hour, read and written
	/// by RankingWindow.
	/// </summary>
	public SimpleRankingData rankData = new SimpleRankingData();
	public int[] luck = new int[30];

	//セーブ選びの為に
	public string userID = string.Empty;
	public string userPass = string.Empty;


	public int bugreportListVer = -1;//最後に取得したバグ報告データリストのバージョンid
	public int infoListVer = -1;//最後に取得したお知らせリストのバージョンid


	public string limitTimeRankingNet = string.Empty;	//ランキング全体を再チェックする日
	public int netBattleWinNum;


	public bool firstHelpSumi; //初めての説明終わりフラグ


	public string loginBonusTime = string.Empty;
	public string infoLimitTime = string.Empty;//お知らせ通信間隔
	public string bugReportLimitTime = string.Empty;//バグ報告通信間隔


	public bool infoIcon_new;

	public bool bugReport_reportBan;
	public int bugReport_report_userReportID_count;
}
