/*
 * Runs a tower battle minigame as a scene machine driven by frames. changeScene only records the
 * next Scene; each Update runs the current scene's Task, then initScene swaps in the pending scene
 * and calls its Init, then loopWait advances the one shared timer. A scene requested from a Task
 * therefore gets its Init later in the same frame, while one requested from an Init waits a frame.
 * Each turn, buttonCommand takes the brave's hand and battletaskMake resolves the whole turn at
 * once into a list of BattleData steps, changing HP as it goes (attack beats magic, guard beats
 * attack, magic beats guard). battletaskBattle then plays those steps back one per frame, gated by
 * text, taps and the timer. Floor progress, the generated tower (enemy per floor, command tables,
 * box and mimic flags), gold and clear flags live in gd.sd; makeMonsterData fills the tower part
 * once per new tower.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MiniBattle : MonoBehaviour {

	private MyWork w;
	private MySound s;

	//
	//	シーン
	//
	public enum Scene {
		/// <summary>
		/// NONE is the starting value of scene and the default nextScene of a BattleData step,
		/// where it means stay in BATTLETASK; initScene and taskScene have no case for it.
		/// </summary>
		NONE,
		FADEIN,		//ﾌｪｰﾄﾞｲﾝ
		HELP,		//ﾍﾙﾌﾟ
		OP,			//はじまるよ
		APPEAR,		//登場
		COMMAND,	//ｺﾏﾝﾄﾞ選択
		BATTLETASK,	//戦闘演出
		ESCAPE,		//逃げ出した
		LOSE,		//負け
		WIN,		//勝ち
		BOX,		//宝箱
		BOXGET,		//宝箱獲得
		WIN50,		//50勝
		NEXT,		//次へ
		CLEAR,		// クリア
		END,		//おわり
	}
	/// <summary>
	/// scene is the one whose Task runs, and nextScene is the request from changeScene. They differ
	/// only between a changeScene call and the next initScene. Start queues FADEIN while scene is
	/// still NONE, so the first Update runs fadeinInit.
	/// </summary>
	Scene scene;
	Scene nextScene;

	public TextWindowCtr textw;
	public GameObject ob_tower;
	public MiniBattleTopBar topbar;
	public GameObject ob_hpbar;
	public Text text_hpbar_enemy;
	public Text text_hpbar_bravepower;
	public GameObject ob_enemy;
	public Image img_enemy;
	public GameObject ob_brave;
	public GameObject ob_command;
	public Animator ani_command;
	public Button button_hissatu;
	public Image img_hissatu;
	public Gauge gauge_brave;
	public Gauge gauge_enemy;
	public GameObject ob_particleLayer;
	public GameObject ob_targetBrave;
	public GameObject ob_targetEnemy;
	public Animator ani_brave;
	public Animator ani_enemy;
	public CanvasGroup canvasG;
	public GameObject ob_box;
	public Animator ani_box;
	public GameObject ob_buttonSet_box;
	public GameObject ob_buttonSet_nextFloor;
	public Image img_braveface;
	/// <summary>
	/// Indexed by brave ID minus one in setBrave, so a brave ID of 1 uses element 0.
	/// </summary>
	public Sprite[] sprites_braveface;

	private GameData gd;

	/** ミニバトルで使用するデータライブラリ */
	private MiniBattleDataLib lib_d;
	private BraveDataLib lib_b;

	private EfTe tePlayer;
	private EfTe teEnemy;

	private GameObject ob_help;

	/// <summary>
	/// Tap counter for OP: 0 waits for the first tap, 1 for the second, and 2 waits on the
	/// half-second timer before APPEAR.
	/// </summary>
	private int op_s;
	private int appear_s;

	/// <summary>
	/// battletask_tapwait holds playback until the text window reports its text ended.
	/// battletask_wait holds it until the shared timer runs out, and battletask_waitTapOK lets a
	/// tap cut that timer short.
	/// </summary>
	private bool battletask_tapwait;
	private bool battletask_wait;
	private bool battletask_waitTapOK;
	/// <summary>
	/// Position in the enemy's cyclic command table; setEnemy puts it back to 0 for each new enemy.
	/// </summary>
	private int battletask_enemyCommandSelect_index;
	/// <summary>
	/// Pair of distinct hands cached for RANDOM2 when the enemy's hand pool is not exactly two
	/// hands. It is null until first needed and is cleared by setEnemy, so the pair stays fixed for
	/// one enemy.
	/// </summary>
	private Te[] battletask_enemyCommandSelect_te2;

	/// <summary>
	/// Steps of the current turn in play order; battletaskMake refills it and battletaskBattle
	/// takes from the front. Every list it builds ends with a step that sets nextScene, which moves
	/// play out of BATTLETASK before the list can run dry.
	/// </summary>
	private List<BattleData> list_bd=new List<BattleData>();

	/// <summary>
	/// 0 until the first tap in BOX shows the open and cancel buttons, then 1, so later taps in BOX
	/// do nothing.
	/// </summary>
	private int box_s;

	/** 敵の名前 */
	private string enemyName=string.Empty;

	/** 敵の番号 */
	private int enemyID;

	/** 何階目 */
	private int floor;

	/** 敵の種類 */
	private MiniBattleTopBar.Boss boss;

	/** 敵のデータ */
	private MiniBattleSaveData enemyD;

	/** 必殺技までの残り回数。0以下で発動できる。負けると減る。 */
	private int hissatuCount;

	/** 最終必殺技までの残り回数。0以下で発動できる。勝つと減る。 */
	private int hissatu2Count;
	
	/** 勇者の力値。1で等倍、1.5で1.5倍、2で2倍 */
	private float bravePower=1.0f;

	/** 終了時のフェードアウト用アルファ値 */
	private float end_a=1.0f;

	/// <summary>
	/// Order matters here: makeMonsterData must fill gd.sd.minib_data before setEnemy reads the
	/// floor's enemy and command table from it. setEnemy must also run before FADEIN, so enemyName
	/// and both gauges are ready when APPEAR shows them.
	/// </summary>
	void Start () {
		w=gameObject.AddComponent<MyWork>();
		s=gameObject.AddComponent<MySound>();
		s.init();

		gd=GameObject.Find("GameData").GetComponent<GameData>();
		lib_d=new MiniBattleDataLib("data/tower_monster");
		lib_b=gd.lib_b;

		//se
		{
			string[] name_se={ "se_steps","escape","sword","dageki","fire","hibana","hissatu","se_mb_hissatu","se_mb_critical","se_mb_miss","se_mb_damage","se_mb_kill","dan_se_box" };
			// Each entry is prefixed in place, so the array handed to s.seLoad keeps the order
			// written above.
			for(int i=0;i<name_se.Length;i++) {
				name_se[i]="sound/se/minibattle/"+name_se[i];
			}
			s.seLoad(name_se);
		}

		s.setVolumeBgm(gd.sd.volumeBgm);
		s.setVolumeSe(gd.sd.volumeSe);

		setBrave();

		makeMonsterData();

		setEnemy();

		//スタート
		changeScene(Scene.FADEIN);
	}
	
	/// <summary>
	/// Task runs before initScene, so a change asked for by a Task gets its Init this frame and its
	/// Task from the next frame. loopWait runs last, so a wait set by an Init starts counting in
	/// the same frame.
	/// </summary>
	void Update () {
		taskScene();
		initScene();
		loopWait();
	}

	/** 状態切り替え */
	void changeScene(Scene scene) {
		// Only records the request; nothing switches until initScene runs, and a second call
		// before then replaces the first.
		nextScene=scene;
	}

	/** 切り替え初期化 */
	void initScene() {
		// Each Init runs once per change; a request for the scene already current is ignored, so
		// an Init cannot restart its own scene.
		if(scene==nextScene) return;
		scene=nextScene;

		switch(scene) {
			case Scene.FADEIN: fadeinInit(); break;
			case Scene.HELP: helpInit(); break;
			case Scene.OP: opInit(); break;
			case Scene.APPEAR: appearInit(); break;
			case Scene.COMMAND: commandInit(); break;
			case Scene.BATTLETASK: battletaskInit(); break;
			case Scene.ESCAPE: escapeInit(); break;
			case Scene.LOSE: loseInit(); break;
			case Scene.WIN: winInit(); break;
			case Scene.BOX: boxInit(); break;
			case Scene.BOXGET: boxgetInit(); break;
			case Scene.WIN50: win50Init(); break;
			case Scene.NEXT: nextInit(); break;
			case Scene.CLEAR: clearInit(); break;
			case Scene.END: endInit(); break;
		}
	}

	/** 各シーンの状態ごとの動作 */
	void taskScene() {
		switch(scene) {
			case Scene.FADEIN: fadeinTask(); break;
			case Scene.HELP: helpTask(); break;
			case Scene.OP: opTask(); break;
			case Scene.APPEAR: appearTask(); break;
			case Scene.COMMAND: commandTask(); break;
			case Scene.BATTLETASK: battletaskTask(); break;
			case Scene.ESCAPE: escapeTask(); break;
			case Scene.LOSE: loseTask(); break;
			case Scene.WIN: winTask(); break;
			case Scene.BOX: boxTask(); break;
			case Scene.BOXGET: boxgetTask(); break;
			case Scene.WIN50: win50Task(); break;
			case Scene.NEXT: nextTask(); break;
			case Scene.CLEAR: clearTask(); break;
			case Scene.END: endTask(); break;
		}
	}

	//
	//	ステージ
	//
	void fadeinInit() {
		// Half-second pause before the help or the intro text.
		setWait(0.5f);
	}
	void fadeinTask() {
		if(isWaitEnd()) {
			changeScene(Scene.HELP);
		}
	}

	void helpInit() {
		// The help is shown only while gd.sd.minib_firstHelp is false, and the flag is set before
		// it opens. Otherwise OP is queued from this Init and starts next frame.
		if(gd.sd.minib_firstHelp==false) {
			gd.sd.minib_firstHelp=true;
			ob_help=gd.showHelp(4,transform.parent);
		} else {
			changeScene(Scene.OP);
		}
	}
	void helpTask() {
		// Unity's equality check treats a destroyed object as null, so destroying the object
		// gd.showHelp returned ends this wait.
		if(ob_help==null) {
			changeScene(Scene.OP);
		}
	}

	void opInit() {
		textw.tapOff();
		ob_tower.SetActive(true);
		if(SaveData.english==false) {
			textw.addText("勇者は戦士の塔に踏み込んだ…");
		} else {
			textw.addText("Brave go to the tower!");
		}
		op_s=0;
	}
	void opTask() {
		// Taps count only once the intro text has finished. The first tap calls s.se2(0); the
		// second clears the text and starts a 0.5 s wait, after which the tower is hidden and
		// APPEAR begins.
		if(textw.isEnd() && Input.GetMouseButtonDown(0)) {
			if(op_s==0) {
				s.se2(0);
				op_s++;
			} else
			if(op_s==1) {
				gd.seSelect();
				op_s++;
				textw.reset();
				setWait(0.5f);
			}
		}

		if(op_s==2 && isWaitEnd()) {
			ob_tower.SetActive(false);
			changeScene(Scene.APPEAR);
		}
	}

	void appearInit() {
		appear_s=0;
		//bgm
		if(floor==100) {
			s.bgm("sound/bgm/minibattle/bgm_lastboss");
		} else
		if(floor==50) {
			s.bgm("sound/bgm/minibattle/bgm_lastboss");
		} else
		if(floor%10==0) {
			s.bgm("sound/bgm/minibattle/bgm_boss");
		} else {
			s.bgm("sound/bgm/minibattle/bgm_battle");
		}

		//text
		if(SaveData.english==false) {
			textw.addText(enemyName+"があらわれた！");
		} else {
			textw.addText("Appeared "+enemyName+"!");
		}

		//画像
		topbar.init(gd.sd.minib_f);
		topbar.gameObject.SetActive(true);
		// The sprite path is built from enemyID, so every ID setEnemy can pick needs a matching
		// image under this name.
		img_enemy.sprite=w.loadRSprite("img/enemyL/dan_e"+enemyID+"@2x");
		img_enemy.SetNativeSize();
		ob_enemy.SetActive(true);
		// The death flags are cleared and bigsmall set because the same enemy object is reused
		// floor after floor, including after a death animation.
		ani_enemy.SetBool("dead",false);
		ani_enemy.SetBool("dead2",false);
		ani_enemy.SetBool("bigsmall",true);
	}
	void appearTask() {
		// After the appear text ends and a tap arrives, fills the HP bar captions; the power
		// caption shows bravePower, which setEnemy has just put back to 1.
		if(textw.isEnd() && Input.GetMouseButtonDown(0)) {
			gd.seSelect();
			textw.reset();
			text_hpbar_enemy.text=enemyName;
			text_hpbar_bravepower.text="力x"+bravePower;
			if(SaveData.english) {
				text_hpbar_bravepower.text="Power x"+bravePower;
			}
			ob_hpbar.SetActive(true);
			ob_brave.SetActive(true);
			changeScene(Scene.COMMAND);
		}
	}

	void commandInit() {
		textw.reset();
		if(SaveData.english==false) {
			textw.addText("コマンドを選択！");
		} else {
			textw.addText("Please select command!");
		}
		ob_command.SetActive(true);
		ani_command.SetBool("close",false);
		// open fires only when the panel is not already in its tower_command state, so returning
		// to COMMAND does not retrigger it.
		if(
		ani_command.GetCurrentAnimatorStateInfo(0).shortNameHash!=Animator.StringToHash("tower_command")
		) {
			ani_command.SetTrigger("open");
		}

		text_hpbar_bravepower.text="力x"+bravePower;
		if(SaveData.english) {
			text_hpbar_bravepower.text="Power x"+bravePower;
		}
		// Uses the same priority as buttonCommand: a ready final move (hissatu2Count at 0 or
		// below) enables the button with blinking. Otherwise a ready normal move enables it
		// without blinking, and otherwise it is disabled and greyed. Example: three losses in a
		// row take hissatuCount from 3 to 0 and light the button.
		if(hissatu2Count<=0) {
			button_hissatu.interactable=true;
			img_hissatu.color=new Color(1f,1f,1f);
			img_hissatu.gameObject.GetComponent<UIImageEffectBlinkColor>().enabled=true;
		} else {
			if(hissatuCount<=0) {
				button_hissatu.interactable=true;
				img_hissatu.color=new Color(1f,1f,1f);
				img_hissatu.gameObject.GetComponent<UIImageEffectBlinkColor>().enabled=false;
			} else {
				button_hissatu.interactable=false;
				img_hissatu.color=w.newColor(79,79,79,1f);
				img_hissatu.gameObject.GetComponent<UIImageEffectBlinkColor>().enabled=false;
			}
		}

		// One turn is counted each time commands are offered.
		topbar.addTurn();
	}
	/// <summary>
	/// Input for this scene comes through buttonCommand from the UI buttons, not from polling here.
	/// </summary>
	void commandTask() {
	}

	/** 戦闘演出の初期化 */
	void battletaskInit() {
		// Clears the text, puts the window in no-tap mode and builds the whole turn in this Init,
		// before the first playback frame.
		textw.reset();
		textw.tapOff();

		/** 戦闘の演出のデータを作る */
		battletaskMake();
	}
	void battletaskTask() {
		battletaskBattle();
	}

	/// <summary>
	/// The first three values are the hands, and code relies on that: values from w.random(3) are
	/// cast straight to Te, and a full hand pool holds each hand at its own index. RANDOM2 and
	/// RANDOM3 occur only in command tables and are resolved each turn. ESCAPE doubles as the
	/// no-hand marker in BattleData.
	/// </summary>
	public enum Te {
		ATTACK,//0
		GUARD,//1
		MAGIC,//2
		SUPER,//3
		SUPER2,//4
		RANDOM2,//5
		RANDOM3,//6
		ESCAPE,//7
	}
	private Te braveCommand;
	private Te enemyCommand;

	private CharacterData enemyCharaData;
	private CharacterData braveCharaData;
	/// <summary>
	/// enemy_power is set to the enemy's POWER at the start of each turn and is the damage the
	/// brave takes; battletask_ability_power can add POWER once more.
	/// </summary>
	private int enemy_power;
	private int enemy_guard;
	
	/// <summary>
	/// One playback step. battletaskBattle handles the fields in a fixed order: wait, tap mode,
	/// text, seID, gauges, particle effect, death animation, hand display, then hand result.
	/// Defaults mean do nothing: zero numbers, NONE effect and target, empty text, seID -1 and te
	/// ESCAPE.
	/// </summary>
	public class BattleData {
		/// <summary>
		/// damage has already been taken off CharacterData HP when the step is built, and playback
		/// only moves the gauge. recover is different: HP and gauge both change during playback.
		/// </summary>
		public int damage;
		public int recover;
		public Target target;
		public Effect effect;
		/// <summary>
		/// Seconds for the shared timer; waitTapOK lets a tap end that wait early.
		/// </summary>
		public float wait;
		public bool waitTapOK;
		public bool enemyDieEf;
		public bool enemyDieEf2;
		public enum Effect {
			NONE,
			SWORD,
			SHIELD,
			MAGIC,
			HISSATU,
			HISSATU2,
			AIKO,
		}
		public enum Target {
			NONE,
			ENEMY,
			BRAVE,
			ALL,
		}
		public Target owner;//演出の持ち主（チームのわけ方）
		public bool teWin;//このデータの時点で勝ってる
		public bool teLose;//負けてる
		public bool teDraw;//あいこ
		public bool textTapOff;
		public bool textTapOn;
		public string text=string.Empty;
		public int seID=-1;
		public Scene nextScene;
		public Te te=Te.ESCAPE;//ESCAPEは手の表示なしを表す初期値
	}

	/** 戦闘演出を作る。動作を作る。 */
	void battletaskMake() {
		// Builds the turn in this order: enemy command, hand displays for both sides, and the
		// brave's action text, where ESCAPE stops with a step to ESCAPE. Then come the enemy's
		// action text with a skippable 0.4 s pause, optional hand-changing abilities and the
		// outcome by hand matchup. Last is a down check sending play to LOSE, WIN, WIN50 or CLEAR,
		// or else an optional enemy heal and a return to COMMAND.
		list_bd.Clear();
		battletask_tapwait=false;
		battletask_wait=false;
		// enemyCommand is chosen before anything reads it, and the command table advances on every
		// turn, escapes included.
		battletask_enemyCommandSelect();

		// Resets this turn's enemy damage so a POWERUP from an earlier turn does not carry over.
		enemy_power=enemyCharaData.getPara(CharacterData.Para.POWER);
		enemy_guard=0;

		BattleData bd=new BattleData();

		// Hand displays are queued enemy first, then brave, and the brave step switches the text
		// window to no-tap mode. Both come before any win, lose or draw step, since those steps
		// call into the displays these create.
		if(braveCommand!=Te.ESCAPE) {
			bd=new BattleData();
			bd.owner=BattleData.Target.ENEMY;
			bd.te=enemyCommand;
			list_bd.Add(bd);
			bd=new BattleData();
			bd.owner=BattleData.Target.BRAVE;
			bd.te=braveCommand;
			bd.textTapOff=true;
			list_bd.Add(bd);

			bd=new BattleData();
		}
		switch(braveCommand) {
			case Te.ATTACK:
				if(SaveData.english==false) {
					bd.text=braveCharaData.name+"は攻撃した！";
				} else {
					bd.text=braveCharaData.name+" Attacks!";
				}
				break;
			case Te.GUARD:
				if(SaveData.english==false) {
					bd.text=braveCharaData.name+"は盾を構えている！";
				} else {
					bd.text=braveCharaData.name+" Guards!";
				}
				break;
			case Te.MAGIC:
				if(SaveData.english==false) {
					bd.text=braveCharaData.name+"は呪文を詠唱している！";
				} else {
					bd.text=braveCharaData.name+" chanting magic!";
				}
				break;
			case Te.SUPER:
				if(SaveData.english==false) {
					bd.text=braveCharaData.name+"の剣から炎が燃え盛る！！";
				} else {
					bd.text="Burning sword of"+braveCharaData.name+"!!";
				}
				break;
			case Te.SUPER2:
				if(SaveData.english==false) {
					bd.text=braveCharaData.name+"の剣から青い炎が燃え盛る！！";
				} else {
					bd.text="Ultra burning sword of"+braveCharaData.name+"!!";
				}
				break;
			case Te.ESCAPE:
				if(SaveData.english==false) {
					bd.text=braveCharaData.name+"は逃げ出した！";
				} else {
					bd.text=braveCharaData.name+" Escapes!";
				}
				// The escape line waits for a tap; the step after it leaves for ESCAPE.
				bd.textTapOn=true;
				bd.seID=1;
				break;
		}
		list_bd.Add(bd);
		if(braveCommand==Te.ESCAPE) {
			bd=new BattleData();
			bd.nextScene=Scene.ESCAPE;
			list_bd.Add(bd);
			return;
		}

		bd=new BattleData();
		switch(enemyCommand) {
			case Te.ATTACK:
				if(SaveData.english==false) {
					bd.text=enemyCharaData.name+"は攻撃した！";
				} else {
					bd.text=enemyCharaData.name+" Attacks!";
				}
				break;
			case Te.GUARD:
				if(SaveData.english==false) {
					bd.text=enemyCharaData.name+"は防御している！";
				} else {
					bd.text=enemyCharaData.name+" Guards!";
				}
				break;
			case Te.MAGIC:
				if(SaveData.english==false) {
					bd.text=enemyCharaData.name+"は呪文を詠唱している！";
				} else {
					bd.text=enemyCharaData.name+" chanting magic!";
				}
				break;
		}
		// 0.4 s pause after the enemy's action, which a tap can cut short.
		bd.wait=0.4f;
		bd.waitTapOK=true;
		list_bd.Add(bd);

		MiniBattleDataLib.Ability ability=
		(MiniBattleDataLib.Ability)lib_d.get(enemyID, MiniBattleDataLib.Para.ABILITY_ID);
		// TE_CHANGE: when its roll succeeds, the enemy draws from its own hand pool until the draw
		// differs from its current hand. The hand displays queued above still show the original
		// hands; only the text reports the change.
		if(ability==MiniBattleDataLib.Ability.TE_CHANGE &&
		w.kakuritu(lib_d.get(enemyID, MiniBattleDataLib.Para.ABILITY_PER))) {
			while(true) {
				Te te=enemyD.monsterD[enemyID].te_type[w.random(enemyD.monsterD[enemyID].te_type.Length)];
				if(enemyCommand!=te) {
					enemyCommand=te;
					break;
				}
			}
			bd=new BattleData();
			if(SaveData.english==false) {
				bd.text=enemyCharaData.name+"は"+MiniBattleDataLib.ABILITY_NAME[(int)ability]+"を発動した！";
			} else {
				bd.text=enemyCharaData.name+" used "+MiniBattleDataLib.ABILITY_NAMEEN[(int)ability]+"!";
			}
			bd.textTapOn=true;
			list_bd.Add(bd);

			bd=new BattleData();
			switch(enemyCommand) {
				case Te.ATTACK:
					if(SaveData.english==false) {
						bd.text=enemyCharaData.name+"は攻撃に変更！";
					} else {
						bd.text=enemyCharaData.name+" changed to Attacks!";
					}
					break;
				case Te.GUARD:
					if(SaveData.english==false) {
						bd.text=enemyCharaData.name+"は防御に変更！";
					} else {
						bd.text=enemyCharaData.name+" changed to Guards!";
					}
					break;
				case Te.MAGIC:
					if(SaveData.english==false) {
						bd.text=enemyCharaData.name+"は呪文に変更！";
					} else {
						bd.text=enemyCharaData.name+" changed to Magic!";
					}
					break;
			}
			list_bd.Add(bd);
		}
		// TE_CHANGE_BRAVE rolls a new hand for the brave until it differs from the current one. It
		// runs whatever the brave chose, so a SUPER or SUPER2 choice can also be swapped for a
		// rolled hand and then resolved as an ordinary hand.
		if(ability==MiniBattleDataLib.Ability.TE_CHANGE_BRAVE &&
		w.kakuritu(lib_d.get(enemyID, MiniBattleDataLib.Para.ABILITY_PER))) {
			while(true) {
				Te te=(Te)w.random(3);
				if(braveCommand!=te) {
					braveCommand=te;
					break;
				}
			}
			bd=new BattleData();
			if(SaveData.english==false) {
				bd.text=enemyCharaData.name+"は"+MiniBattleDataLib.ABILITY_NAME[(int)ability]+"を発動した！";
			} else {
				bd.text=enemyCharaData.name+" used "+MiniBattleDataLib.ABILITY_NAMEEN[(int)ability]+"!";
			}
			bd.textTapOn=true;
			list_bd.Add(bd);

			bd=new BattleData();
			switch(braveCommand) {
				case Te.ATTACK:
					if(SaveData.english==false) {
						bd.text=braveCharaData.name+"は攻撃に変更された！";
					} else {
						bd.text=braveCharaData.name+" became Attacks!";
					}
					break;
				case Te.GUARD:
					if(SaveData.english==false) {
						bd.text=braveCharaData.name+"は防御に変更された！";
					} else {
						bd.text=braveCharaData.name+" became Guards!";
					}
					break;
				case Te.MAGIC:
					if(SaveData.english==false) {
						bd.text=braveCharaData.name+"は呪文に変更された！";
					} else {
						bd.text=braveCharaData.name+" became Magic!";
					}
					break;
			}
			list_bd.Add(bd);
		}

		// Puts the window back in no-tap mode after the ability lines, which asked for taps, so
		// the outcome lines play through.
		bd=new BattleData();
		bd.textTapOff=true;
		list_bd.Add(bd);
		// Outcomes from the brave's side: ATTACK beats MAGIC, GUARD beats ATTACK, MAGIC beats
		// GUARD, and equal hands draw. A win resets hissatuCount to 3 and lowers hissatu2Count. A
		// loss lowers hissatuCount and resets hissatu2Count to 10 and bravePower to 1. A draw
		// resets both counters and adds 0.5 to bravePower, so two draws then a win deal POWER
		// times 2.0.
		switch(braveCommand) {
			case Te.ATTACK:
				switch(enemyCommand) {
					case Te.ATTACK: //attack_attack
						bdSetDraw();

						bd=new BattleData();
						hissatuCount=HISSATU_MAX;
						hissatu2Count=HISSATU2_MAX;
						bravePower+=0.5f;

						if(SaveData.english==false) {
							bd.text="互いの攻撃は弾け飛んだ！！";
						} else {
							bd.text="Attacks each other was cancel!";
						}
						bd.effect=BattleData.Effect.AIKO;
						bd.target=BattleData.Target.ALL;
						list_bd.Add(bd);
						break;

					case Te.GUARD: //attack_guard
						bdSetLose();

						bd=new BattleData();
						hissatuCount--;
						hissatu2Count=HISSATU2_MAX;
						bravePower=1.0f;
						if(SaveData.english==false) {
							bd.text=enemyCharaData.name+"のカウンターが炸裂！";
						} else {
							bd.text=enemyCharaData.name+" Counter attacks!";
						}
						list_bd.Add(bd);

						bd=new BattleData();
						if(SaveData.english==false) {
							bd.text=braveCharaData.name+"の攻撃はいなされた！";
						} else {
							bd.text="Attacks of "+braveCharaData.name+" canceled!";
						}
						// Called before the damage step is built so a POWERUP can raise
						// enemy_power first; its ability line is queued ahead of the line in bd,
						// which is added after it.
						battletask_ability_power();
						bd.effect=BattleData.Effect.SHIELD;
						bd.target=BattleData.Target.BRAVE;
						list_bd.Add(bd);

						battletask_damage(BattleData.Target.BRAVE,false);
						break;

					case Te.MAGIC: //attack_magic
						bdSetWin();

						bd=new BattleData();
						hissatuCount=HISSATU_MAX;
						hissatu2Count--;
						if(SaveData.english==false) {
							bd.text=braveCharaData.name+"の攻撃が放たれる！";
						} else {
							bd.text="Attacks of "+braveCharaData.name+" hitted!";
						}
						list_bd.Add(bd);

						bd=new BattleData();
						if(SaveData.english==false) {
							bd.text=enemyCharaData.name+"の詠唱は妨害された！";
						} else {
							bd.text="Chanting of "+enemyCharaData.name+" canceled!";
						}
						list_bd.Add(bd);

						bool critical=false;
						// Critical check: w.kakuritu gets 10 plus the brave's MINIBATTLE_CRITICAL
						// from lib_b. A hit queues the critical line and raises the damage
						// multiplier by 1 in battletask_damage.
						if(w.kakuritu(10+lib_b.get(braveCharaData.ID,BraveDataLib.Para.MINIBATTLE_CRITICAL))) {
							bd=new BattleData();
							if(SaveData.english==false) {
								bd.text="クリティカル！！";
							} else {
								bd.text="Critical hit!!";
							}
							bd.seID=8;
							list_bd.Add(bd);
							critical=true;
						}

						battletask_ability_power();

						bd=new BattleData();
						bd.effect=BattleData.Effect.SWORD;
						bd.target=BattleData.Target.ENEMY;
						list_bd.Add(bd);

						battletask_damage(BattleData.Target.ENEMY,critical);
						break;
				}
				break;

			case Te.GUARD:
				switch(enemyCommand) {
					case Te.ATTACK: //guard_attack
						bdSetWin();

						bd=new BattleData();
						hissatuCount=HISSATU_MAX;
						hissatu2Count--;
						if(SaveData.english==false) {
							bd.text=braveCharaData.name+"のカウンターが炸裂！";
						} else {
							bd.text=braveCharaData.name+" Counter attacks!";
						}
						list_bd.Add(bd);

						bd=new BattleData();
						if(SaveData.english==false) {
							bd.text=enemyCharaData.name+"の攻撃はいなされた！";
						} else {
							bd.text="Attacks of "+enemyCharaData.name+" canceled!";
						}
						battletask_ability_power();
						bd.effect=BattleData.Effect.SHIELD;
						bd.target=BattleData.Target.ENEMY;
						list_bd.Add(bd);

						battletask_damage(BattleData.Target.ENEMY,false);
						break;

					case Te.GUARD: //guard_guard
						bdSetDraw();

						bd=new BattleData();
						hissatuCount=HISSATU_MAX;
						hissatu2Count=HISSATU2_MAX;
						bravePower+=0.5f;

						if(SaveData.english==false) {
							bd.text="互いに様子を見ている…！";
						} else {
							bd.text="Neither move....!";
						}
						bd.effect=BattleData.Effect.AIKO;
						bd.target=BattleData.Target.ALL;
						list_bd.Add(bd);
						break;

					case Te.MAGIC: //guard_magic
						bdSetLose();

						bd=new BattleData();
						hissatuCount--;
						hissatu2Count=HISSATU2_MAX;
						bravePower=1.0f;

						if(SaveData.english==false) {
							bd.text=enemyCharaData.name+"の呪文が発動した！";
						} else {
							bd.text=enemyCharaData.name+" used magic!";
						}
						list_bd.Add(bd);

						bd=new BattleData();
						if(SaveData.english==false) {
							bd.text=braveCharaData.name+"の防御は粉砕された！";
						} else {
							bd.text="Guard of "+braveCharaData.name+" destroyed!";
						}
						list_bd.Add(bd);

						battletask_ability_power();

						bool avoid=false;
						// Avoid check uses 10 plus MINIBATTLE_AVOID. On success no damage step is
						// queued, but the loss still counts for the counters and bravePower
						// already changed above.
						if(w.kakuritu(10+lib_b.get(braveCharaData.ID,BraveDataLib.Para.MINIBATTLE_AVOID))) {
							avoid=true;
							bd=new BattleData();
							if(SaveData.english==false) {
								bd.text=braveCharaData.name+"はかろうじて回避した！";
							} else {
								bd.text=braveCharaData.name+" avoided!";
							}
							bd.seID=9;
							list_bd.Add(bd);
						}

						if(avoid==false) {
							bd=new BattleData();
							bd.effect=BattleData.Effect.MAGIC;
							bd.target=BattleData.Target.BRAVE;
							list_bd.Add(bd);

							battletask_damage(BattleData.Target.BRAVE,false);
						}
						break;
				}
				break;

			case Te.MAGIC:
				switch(enemyCommand) {
					case Te.ATTACK: //magic_attack
						bdSetLose();

						bd=new BattleData();
						hissatuCount--;
						hissatu2Count=HISSATU2_MAX;
						bravePower=1.0f;
						if(SaveData.english==false) {
							bd.text=enemyCharaData.name+"の攻撃が放たれる！";
						} else {
							bd.text="Attacks of "+enemyCharaData.name+" hitted!";
						}
						list_bd.Add(bd);

						bd=new BattleData();
						if(SaveData.english==false) {
							bd.text=braveCharaData.name+"の詠唱は妨害された！";
						} else {
							bd.text="Chanting of "+braveCharaData.name+" canceled!";
						}
						battletask_ability_power();
						bd.effect=BattleData.Effect.SWORD;
						bd.target=BattleData.Target.BRAVE;
						list_bd.Add(bd);

						battletask_damage(BattleData.Target.BRAVE,false);
						break;

					case Te.GUARD: //magic_guard
						bdSetWin();

						bd=new BattleData();
						hissatuCount=HISSATU_MAX;
						hissatu2Count--;
						if(SaveData.english==false) {
							bd.text=braveCharaData.name+"の呪文が発動した！";
						} else {
							bd.text=braveCharaData.name+" used magic!";
						}
						list_bd.Add(bd);

						bd=new BattleData();
						if(SaveData.english==false) {
							bd.text=enemyCharaData.name+"の防御は粉砕された！";
						} else {
							bd.text="Guard of "+enemyCharaData.name+" destroyed!";
						}
						battletask_ability_power();
						bd.effect=BattleData.Effect.MAGIC;
						bd.target=BattleData.Target.ENEMY;
						list_bd.Add(bd);

						battletask_damage(BattleData.Target.ENEMY,false);
						break;

					case Te.MAGIC: //magic_magic
						bdSetDraw();

						bd=new BattleData();
						hissatuCount=HISSATU_MAX;
						hissatu2Count=HISSATU2_MAX;
						bravePower+=0.5f;

						if(SaveData.english==false) {
							bd.text=braveCharaData.name+"の呪文が発動した！";
						} else {
							bd.text=braveCharaData.name+" used magic!";
						}
						list_bd.Add(bd);

						bd=new BattleData();
						if(SaveData.english==false) {
							bd.text=enemyCharaData.name+"の呪文が発動した！";
						} else {
							bd.text=enemyCharaData.name+" used magic!";
						}
						list_bd.Add(bd);

						bd=new BattleData();
						if(SaveData.english==false) {
							bd.text="互いの呪文は弾け飛んだ！！";
						}else {
							bd.text="Magic each other was cancel!";
						}
						bd.effect=BattleData.Effect.AIKO;
						bd.target=BattleData.Target.ALL;
						list_bd.Add(bd);
						break;
				}
				break;

			case Te.SUPER:
				// SUPER and SUPER2 win against any enemy hand. SUPER resets only hissatuCount and
				// SUPER2 only hissatu2Count, so the other counter keeps its value.
				bdSetWin();

				bd=new BattleData();
				hissatuCount=HISSATU_MAX;
				if(SaveData.english==false) {
					bd.text=enemyCharaData.name+"の全ての行動は粉砕された！！";
				} else {
					bd.text="All action of"+enemyCharaData.name+" destroyed!!";
				}
				bd.effect=BattleData.Effect.HISSATU;
				bd.target=BattleData.Target.ENEMY;
				list_bd.Add(bd);

				battletask_damage(BattleData.Target.ENEMY,false);
				break;

			case Te.SUPER2:
				bdSetWin();

				bd=new BattleData();
				hissatu2Count=HISSATU2_MAX;
				if(SaveData.english==false) {
					bd.text=enemyCharaData.name+"の全ての行動は超絶粉砕！！";
				} else {
					bd.text="All action of"+enemyCharaData.name+" ultra destroyed!!";
				}
				list_bd.Add(bd);

				bd=new BattleData();
				if(SaveData.english==false) {
					bd.text="青い炎が全てを呑み込んだ！！";
				} else {
					bd.text="Blue flame burned everything!!";
				}
				bd.effect=BattleData.Effect.HISSATU2;
				bd.target=BattleData.Target.ENEMY;
				list_bd.Add(bd);

				battletask_damage(BattleData.Target.ENEMY,false);
				break;
		}

		//死亡判定
		if(braveCharaData.getPara(CharacterData.Para.HP)<1) {
			bd=new BattleData();
			bd.textTapOn=true;
			if(SaveData.english==false) {
				bd.text=braveCharaData.name+"はたおれた！！";
			} else {
				bd.text=braveCharaData.name+" is down!";
			}
			list_bd.Add(bd);

			bd=new BattleData();
			bd.nextScene=Scene.LOSE;
			list_bd.Add(bd);
		} else
		if(enemyCharaData.getPara(CharacterData.Para.HP)<1) {
			bd=new BattleData();
			bd.textTapOn=true;
			if(SaveData.english==false) {
				bd.text=enemyCharaData.name+"はたおれた！！";
			} else {
				bd.text=enemyCharaData.name+" is down!";
			}
			list_bd.Add(bd);

			bd=new BattleData();
			// Floors 50 and 100 use the second death animation. Both variants hold play for 2 s,
			// which a tap cannot shorten because waitTapOK stays false.
			if(floor==100 || floor == 50) {
				bd.enemyDieEf2=true;
				bd.wait=2.0f;
			} else {
				bd.enemyDieEf=true;
				bd.wait=2.0f;
			}
			list_bd.Add(bd);

			bd=new BattleData();
			// Floor 100 ends the tower, floor 50 has its own reward scene, and every other floor
			// goes to WIN.
			if(floor==100) {
				bd.nextScene=Scene.CLEAR;
			} else
			if(floor == 50) {
				bd.nextScene = Scene.WIN50;
			} else {
				bd.nextScene=Scene.WIN;
			}
			list_bd.Add(bd);
		} else {
			MiniBattleDataLib.Ability ability2=
			(MiniBattleDataLib.Ability)lib_d.get(enemyID, MiniBattleDataLib.Para.ABILITY_ID);
			if(ability2==MiniBattleDataLib.Ability.RECOVER &&
				w.kakuritu(lib_d.get(enemyID, MiniBattleDataLib.Para.ABILITY_PER))) {

				bd=new BattleData();
				if(SaveData.english==false) {
					bd.text=enemyCharaData.name+"は"+MiniBattleDataLib.ABILITY_NAME[(int)ability2]+"を発動した！";
				} else {
					bd.text=enemyCharaData.name+" used "+MiniBattleDataLib.ABILITY_NAMEEN[(int)ability2]+"!";
				}
				bd.textTapOn=true;
				list_bd.Add(bd);

				// RECOVER heals 15% of HPMAX, truncated and at least 1: HPMAX 50 gives 7, and
				// HPMAX 5 gives 0.75, truncated to 0, then raised to 1. The HP change happens when
				// this step plays, unlike damage.
				int recover=(int)(enemyCharaData.getPara(CharacterData.Para.HPMAX)*0.15f);
				if(recover<1) recover=1;
				bd=new BattleData();
				bd.target=BattleData.Target.ENEMY;
				bd.recover=recover;
				if(SaveData.english==false) {
					bd.text=enemyCharaData.name+"はHPが"+recover+"回復した！";
				} else {
					bd.text=enemyCharaData.name+" recoverd Hp "+recover+"!";
				}
				list_bd.Add(bd);
			}

			// The last step of an unfinished fight returns to COMMAND, whose Init refreshes the
			// prompt and the special button.
			bd=new BattleData();
			bd.nextScene=Scene.COMMAND;
			bd.textTapOn=true;
			list_bd.Add(bd);
		}
	}

	/** 勇者の勝ち */
	void bdSetWin() {
		// Queues result marks for both hand displays, brave win and enemy lose. They must follow
		// the hand steps, since playback calls win, lose or draw on the display those steps
		// created.
		BattleData bd=new BattleData();
		bdSetWinPlayer(bd);
		list_bd.Add(bd);

		bd=new BattleData();
		bdSetLoseEnemy(bd);
		list_bd.Add(bd);
	}

	/** 勇者の負け */
	void bdSetLose() {
		// Mirror of bdSetWin: brave marked lose, enemy marked win.
		BattleData bd=new BattleData();
		bdSetLosePlayer(bd);
		list_bd.Add(bd);

		bd=new BattleData();
		bdSetWinEnemy(bd);
		list_bd.Add(bd);
	}

	/** あいこ */
	void bdSetDraw() {
		// Both sides are marked draw.
		BattleData bd=new BattleData();
		bdSetDrawPlayer(bd);
		list_bd.Add(bd);

		bd=new BattleData();
		bdSetDrawEnemy(bd);
		list_bd.Add(bd);
	}

	/** 勝ち情報登録 */
	void bdSetWinPlayer(BattleData bd) {
		bd.owner=BattleData.Target.BRAVE;
		bd.teWin=true;
	}

	/** 負け情報登録 */
	void bdSetLosePlayer(BattleData bd) {
		bd.owner=BattleData.Target.BRAVE;
		bd.teLose=true;
	}

	/** 引き分け情報登録 */
	void bdSetDrawPlayer(BattleData bd) {
		bd.owner=BattleData.Target.BRAVE;
		bd.teDraw=true;
	}

	void bdSetWinEnemy(BattleData bd) {
		bd.owner=BattleData.Target.ENEMY;
		bd.teWin=true;
	}

	void bdSetLoseEnemy(BattleData bd) {
		bd.owner=BattleData.Target.ENEMY;
		bd.teLose=true;
	}

	void bdSetDrawEnemy(BattleData bd) {
		bd.owner=BattleData.Target.ENEMY;
		bd.teDraw=true;
	}

	/** 防御力上昇 */
	void battletask_ability_guard() {
		MiniBattleDataLib.Ability ability=
		(MiniBattleDataLib.Ability)lib_d.get(enemyID, MiniBattleDataLib.Para.ABILITY_ID);
		if(ability==MiniBattleDataLib.Ability.GUARDUP &&
		w.kakuritu(lib_d.get(enemyID, MiniBattleDataLib.Para.ABILITY_PER))) {
			BattleData bd=new BattleData();
			if(SaveData.english==false) {
				bd.text=enemyCharaData.name+"は"+MiniBattleDataLib.ABILITY_NAME[(int)ability]+"を発動した！";
			} else {
				bd.text=enemyCharaData.name+" used "+MiniBattleDataLib.ABILITY_NAMEEN[(int)ability]+"!";
			}
			list_bd.Add(bd);
			enemy_guard++;
		}
	}

	/** 攻撃上昇 */
	void battletask_ability_power() {
		// When the enemy's POWERUP check succeeds, adds an ability line and raises enemy_power by
		// the enemy's POWER. That doubles this turn's damage to the brave: POWER 12 hits for 24.
		MiniBattleDataLib.Ability ability=
		(MiniBattleDataLib.Ability)lib_d.get(enemyID, MiniBattleDataLib.Para.ABILITY_ID);
		if(ability==MiniBattleDataLib.Ability.POWERUP &&
		w.kakuritu(lib_d.get(enemyID, MiniBattleDataLib.Para.ABILITY_PER))) {
			BattleData bd=new BattleData();
			if(SaveData.english==false) {
				bd.text=enemyCharaData.name+"は"+MiniBattleDataLib.ABILITY_NAME[(int)ability]+"を発動した！";
			} else {
				bd.text=enemyCharaData.name+" used "+MiniBattleDataLib.ABILITY_NAMEEN[(int)ability]+"!";
			}
			list_bd.Add(bd);
			enemy_power+=enemyCharaData.getPara(CharacterData.Para.POWER);
		}
	}

	/** 戦闘演出。ダメージ */
	void battletask_damage(BattleData.Target target) {
		battletask_damage(target,false);
	}
	/** クリティカルが発生した時の場合 */
	void battletask_damage(BattleData.Target target,bool critical) {
		// Damage to the brave is enemy_power. Damage to the enemy is the brave's POWER times
		// (bravePower, plus 1 on a critical), truncated; SUPER multiplies that by 5. SUPER2
		// replaces it with the enemy's current HP when w.kakuritu(80) returns true, or HP minus 1
		// otherwise, which leaves the enemy at 1. Example: POWER 10, bravePower 1.5 and a critical
		// deal 10 × 2.5 = 25.
		BattleData bd=new BattleData();
		bd.target=target;
		int damage=0;
		if(target==BattleData.Target.BRAVE) {
			damage=enemy_power;
			bd.damage=damage;
			braveCharaData.addPara(CharacterData.Para.HP,-bd.damage);
			if(SaveData.english==false) {
				bd.text=braveCharaData.name+"は"+damage+"のﾀﾞﾒｰｼﾞ！";
			} else {
				bd.text=braveCharaData.name+" received "+damage+" damage!";
			}
		} else {
			/** クリティカルの時は倍率を1上げる */
			int criticalNum=0;
			if(critical) {
				criticalNum=1;
			}
			damage=(int)(braveCharaData.getPara(CharacterData.Para.POWER)*(bravePower+criticalNum));
			if(braveCommand==Te.SUPER) {
				damage*=5;
			}
			if(braveCommand==Te.SUPER2) {
				if(w.kakuritu(80)) {
					damage=enemyCharaData.getPara(CharacterData.Para.HP);
				} else {
					damage=enemyCharaData.getPara(CharacterData.Para.HP)-1;
				}
			}
			bd.damage=damage;
			enemyCharaData.addPara(CharacterData.Para.HP,-bd.damage);
			if(SaveData.english==false) {
				bd.text=enemyCharaData.name+"は"+damage+"のﾀﾞﾒｰｼﾞ！";
			} else {
				bd.text=enemyCharaData.name+" received "+damage+" damage!";
			}
			bravePower=1.0f;
		}
		list_bd.Add(bd);
	}

	/** 敵のコマンドをコマンドテーブルから順に決める。ランダム指定の時はその場で決める。*/
	void battletask_enemyCommandSelect() {
		// The table is cyclic, with the index wrapping to 0 at the end: a table of ATTACK, GUARD,
		// RANDOM3 yields ATTACK, GUARD, a rolled hand, then ATTACK again.
		if(battletask_enemyCommandSelect_index>=enemyD.monsterD[enemyID].te.Length) {
			battletask_enemyCommandSelect_index=0;
		}

		Te te=enemyD.monsterD[enemyID].te[battletask_enemyCommandSelect_index];

		// RANDOM3 rolls any of the three hands. RANDOM2 picks from the enemy's pool if it holds
		// exactly two hands. Otherwise it picks from a pair of distinct rolled hands, built on
		// first use and kept until setEnemy clears it.
		if(te==Te.RANDOM3) {
			te=(Te)w.random(3);
		} else
		if(te==Te.RANDOM2) {
			if(enemyD.monsterD[enemyID].te_type.Length==2) {
				te=enemyD.monsterD[enemyID].te_type[w.random(2)];
			} else {
				if(battletask_enemyCommandSelect_te2 == null) {
					battletask_enemyCommandSelect_te2=new Te[2];
					int te2Num=0;
					while(true) {
						Te te3=(Te)w.random(3);
						if(te2Num==0) {
							battletask_enemyCommandSelect_te2[te2Num]=te3;
							te2Num++;
						} else {
							if(battletask_enemyCommandSelect_te2[0]!=te3) {
								battletask_enemyCommandSelect_te2[te2Num]=te3;
								break;
							} else {
								continue;
							}
						}
					}
				}
				te=battletask_enemyCommandSelect_te2[w.random(2)];
			}
		}
		battletask_enemyCommandSelect_index++;

		enemyCommand=te;
	}

	/** リストで戦闘を行う */
	void battletaskBattle() {
		// Plays at most one step per frame. While the text window has not reported its end, play
		// halts. Once it does, gd.seSelect() is called and the next step plays on the following
		// frame.
		if(battletask_tapwait) {
			if(textw.isEnd()) {
				gd.seSelect();
				battletask_tapwait=false;
			}
			return;//更新しない
		}
		// 戦闘の間にはウェイト（時間まち）があり、演出をすこし見えやすくしてくれます。
		if(battletask_wait) {
			// The timer ends the pause, and a tap ends it too when waitTapOK is set; either way
			// play resumes on the next frame.
			if(isWaitEnd()) {
				battletask_wait=false;
				battletask_waitTapOK=false;
			}
			if(battletask_waitTapOK) {
				if(Input.GetMouseButtonDown(0)) {
					battletask_wait=false;
					battletask_waitTapOK=false;
				}
			}
			return;//更新しない
		}

		if(battletask_tapwait || battletask_wait) {
			return;
		}

		// 戦闘リストを見て、演出を行う
		BattleData bd=list_bd[0];
		list_bd.RemoveAt(0);

		// A step carrying nextScene only switches scene; none of its other fields are acted on.
		if(bd.nextScene!=Scene.NONE) {
			changeScene(bd.nextScene);
			return;
		}

		if(bd.wait>0) {
			setWait(bd.wait);
			battletask_wait=true;
		}
		if(bd.waitTapOK) {
			battletask_waitTapOK=true;
		}
		if(bd.textTapOff) {
			textw.tapOff();
		}
		if(bd.textTapOn) {
			textw.tapOn();
		}
		// In tap mode the added text holds playback until the window reports its end; in no-tap
		// mode steps keep flowing one per frame.
		if(bd.text.Length>0) {
			textw.addText(bd.text);
			if(!textw.isTapOff()) {
				battletask_tapwait=true;
			}
		}
		if(bd.seID>-1) {
			s.se2(bd.seID);
		}

		//ｴﾌｪｸﾄ
		if(bd.damage>0) {
			if(bd.target==BattleData.Target.BRAVE) {
				ani_brave.SetTrigger("blink");
				gauge_brave.addNum(-bd.damage);
			} else
			if(bd.target==BattleData.Target.ENEMY) {
				ani_enemy.SetTrigger("blink");
				gauge_enemy.addNum(-bd.damage);
			}
		}
		if(bd.recover>0) {
			if(bd.target==BattleData.Target.BRAVE) {
				braveCharaData.addPara(CharacterData.Para.HP,bd.recover);
				gauge_brave.addNum(bd.recover);
			} else
			if(bd.target==BattleData.Target.ENEMY) {
				enemyCharaData.addPara(CharacterData.Para.HP,bd.recover);
				gauge_enemy.addNum(bd.recover);
			}
		}

		if(bd.effect!=BattleData.Effect.NONE) {
			// efname and se are indexed by effect minus 1, so both must follow the Effect order
			// after NONE: SWORD, SHIELD, MAGIC, HISSATU, HISSATU2, AIKO.
			string[] efname=new string[]{
				"sword",
				"dageki",
				"fire",
				"hissatu",
				"hissatu2",
				"hibana",
			};
			int[] se=new int[]{
				2,
				3,
				4,
				6,
				7,
				5,
			};
			// For ALL the effect is spawned on both sides, but its se value goes to s.se2 only
			// once, from the brave side.
			bool effectAll=false;//対象が全てなら
			if(bd.target==BattleData.Target.ALL) {
				effectAll=true;
			}
			if(bd.target==BattleData.Target.BRAVE ||
				bd.target==BattleData.Target.ALL) {
				GameObject ob=(GameObject)Instantiate(w.loadR("Prefabs/MiniBattleEffect/Particle_"+efname[(int)bd.effect-1]));
				ob.transform.SetParent(ob_particleLayer.transform);
				ob.transform.localPosition=ob_targetBrave.transform.localPosition;
				// SWORD, HISSATU and HISSATU2 effects are shifted 30 units on x and y from the
				// target point.
				if(
				bd.effect==BattleData.Effect.SWORD ||
				bd.effect==BattleData.Effect.HISSATU ||
				bd.effect==BattleData.Effect.HISSATU2) {
					RectTransform rt=ob.GetComponent<RectTransform>();
					rt.localPosition=rt.localPosition+new Vector3(30,30,0);
				}
				ob.SetActive(true);
				s.se2(se[(int)bd.effect-1]);
			}
			if(bd.target==BattleData.Target.ENEMY ||
				bd.target==BattleData.Target.ALL) {
				GameObject ob=(GameObject)Instantiate(w.loadR("Prefabs/MiniBattleEffect/Particle_"+efname[(int)bd.effect-1]));
				ob.transform.SetParent(ob_particleLayer.transform);
				ob.transform.localPosition=ob_targetEnemy.transform.localPosition;
				if(
				bd.effect==BattleData.Effect.SWORD ||
				bd.effect==BattleData.Effect.HISSATU ||
				bd.effect==BattleData.Effect.HISSATU2) {
					RectTransform rt=ob.GetComponent<RectTransform>();
					rt.localPosition=rt.localPosition+new Vector3(30,30,0);
				}
				ob.SetActive(true);
				if(!effectAll) {
					s.se2(se[(int)bd.effect-1]);
				}
			}
		}

		if(bd.enemyDieEf) {
			ani_enemy.SetBool("dead",true);
		}
		if(bd.enemyDieEf2) {
			ani_enemy.SetBool("dead2",true);
		}

		//演出2
		if(bd.te!=Te.ESCAPE) {
			// Creates a hand display at the owner's side and keeps it in tePlayer or teEnemy; any
			// owner other than BRAVE, NONE included, counts as the enemy.
			GameObject ob=(GameObject)Instantiate(w.loadR("Prefabs/MiniBattleEffect/MBattle_Te"));
			ob.transform.SetParent(ob_particleLayer.transform);
			if(bd.owner==BattleData.Target.BRAVE) {
				ob.transform.localPosition=ob_targetBrave.transform.localPosition;
				tePlayer=ob.GetComponent<EfTe>();
				tePlayer.init(bd.te);
			} else {
				ob.transform.localPosition=ob_targetEnemy.transform.localPosition;
				teEnemy=ob.GetComponent<EfTe>();
				teEnemy.init(bd.te);
			}
			ob.transform.localScale=Vector3.one;
			ob.SetActive(true);
		}

		// Result marks call into the most recent hand display for that side, so they depend on the
		// hand steps earlier in the same list.
		if(bd.teWin) {
			if(bd.owner==BattleData.Target.BRAVE) {
				tePlayer.win();
			} else {
				teEnemy.win();
			}
		}
		if(bd.teLose) {
			if(bd.owner==BattleData.Target.BRAVE) {
				tePlayer.lose();
			} else {
				teEnemy.lose();
			}
		}
		if(bd.teDraw) {
			if(bd.owner==BattleData.Target.BRAVE) {
				tePlayer.draw();
			} else {
				teEnemy.draw();
			}
		}
	}

	//
	//	終了
	//
	void escapeInit() {
		// Escape and a loss both go straight to END, one frame later since the request comes from
		// an Init, with no gold or floor change made here.
		changeScene(Scene.END);
	}
	void escapeTask() {
	}

	void loseInit() {
		changeScene(Scene.END);
	}
	void loseTask() {
	}

	void winInit() {
		s.bgmStop();
		// Gold is GameData.makeGold(floor), times 1.5 and truncated when the enemy's MIMIC
		// parameter is 1. Only a win over a non-MIMIC enemy advances gd.sd.minib_f. The floor
		// field keeps the floor just fought, which BOX reads as floor-1.
		int addGold=GameData.makeGold(floor);
		if(lib_d.get(enemyID,MiniBattleDataLib.Para.MIMIC)==1) {
			addGold=(int)(addGold*1.5f);
		}
		gd.addGold(addGold);
		if(lib_d.get(enemyID,MiniBattleDataLib.Para.MIMIC)!=1) {
		gd.sd.minib_f++;
		}
		gd.save();
		if(SaveData.english==false) {
			textw.addText(addGold+"ｺﾞｰﾙﾄﾞ入手！");
		} else {
			textw.addText("Get "+addGold+" gold!");
		}
	}
	void winTask() {
		// A MIMIC win skips BOX and goes straight to NEXT.
		if(textw.isEnd() && Input.GetMouseButtonDown(0)) {
			gd.seSelect();
			if(lib_d.get(enemyID,MiniBattleDataLib.Para.MIMIC)==1) {
				changeScene(Scene.NEXT);
			} else {
				changeScene(Scene.BOX);
			}
		}
	}

	void boxInit() {
		box_s=0;
		// Both flag arrays are read at floor-1 for the floor just cleared; with neither flag set,
		// the box step is skipped.
		if(enemyD.boxF[floor-1] || enemyD.monsterMimicF[floor-1]) {
			ob_box.SetActive(true);
			ani_box.SetBool("open",false);
			ani_box.SetTrigger("start");
			if(SaveData.english==false) {
				textw.addText("宝箱が落ちている！");
			} else {
				textw.addText("There is a treasure box!");
			}
			box_s=0;
		} else {
			changeScene(Scene.NEXT);
		}
	}
	void boxTask() {
		if(box_s==0) {
			if(textw.isEnd() && Input.GetMouseButtonDown(0)) {
				gd.seSelect();
				ob_buttonSet_box.SetActive(true);
				box_s++;
			}
		}
	}

	public void button_box_open() {
		// Opening hides the choice buttons and leaves the box object to boxgetInit.
		gd.seOK();
		changeScene(Scene.BOXGET);
		ob_buttonSet_box.SetActive(false);
	}
	public void button_box_cancel() {
		// Declining hides the box and the buttons and moves on to NEXT without gold.
		gd.seCancel();
		changeScene(Scene.NEXT);
		ob_box.SetActive(false);
		ob_buttonSet_box.SetActive(false);
	}

	void boxgetInit() {
		// Only the mimic flag set: the box hides and a new fight starts, via APPEAR, against the
		// enemy setEnemy(53) loads. setEnemy rereads floor from gd.sd.minib_f, which winInit has
		// already raised, so that fight uses the next floor's number. With a real box set, mimic
		// flag or not, gold from GameData.makeGold(floor) is added.
		if(enemyD.boxF[floor-1]==false && enemyD.monsterMimicF[floor-1]) {
			ob_box.SetActive(false);
			setEnemy(53);
			changeScene(Scene.APPEAR);
		} else {
			s.se2(12);
			ani_box.SetBool("open",true);
			int value=GameData.makeGold(floor);
			if(SaveData.english==false) {
				textw.addText(value+"ｺﾞｰﾙﾄﾞ入手！");
			} else {
				textw.addText("Get "+value+" gold!");
			}
			gd.addGold(value);
		}
	}
	void boxgetTask() {
		if(textw.isEnd() && Input.GetMouseButtonDown(0)) {
			ani_box.SetBool("open",false);
			ob_box.SetActive(false);
			gd.seSelect();
			changeScene(Scene.NEXT);
		}
	}

	void win50Init() {
		// Floor 50 reward: gold, a floor advance and gd.sd.minib_clear50, all saved; no box step
		// follows.
		s.bgmStop();
		int addGold=GameData.makeGold(floor);
		gd.addGold(addGold);
		gd.sd.minib_f++;
		gd.sd.minib_clear50=true;
		gd.save();
		if(SaveData.english==false) {
			textw.addText(addGold+"ｺﾞｰﾙﾄﾞ入手！");
		} else {
			textw.addText("Get "+addGold+" gold!");
		}
		if(SaveData.english==false) {
			textw.addText("塔の半分まで制覇した！！");
		} else {
			textw.addText("You cleared half of this tower!!");
		}
	}
	void win50Task() {
		if(textw.isEnd() && Input.GetMouseButtonDown(0)) {
			gd.seSelect();
			changeScene(Scene.NEXT);
		}
	}

	void nextInit() {
		// Shows the continue and stop buttons; button_next_up and button_next_cancel decide what
		// follows.
		ob_buttonSet_nextFloor.SetActive(true);
	}

	void nextTask() {
	}

	public void button_next_up() {
		// Moves floor to the value winInit or win50Init advanced and loads that floor's enemy.
		// setEnemy also resets bravePower, both special counters and the command table position.
		floor=gd.sd.minib_f;
		s.se2(0);
		ob_buttonSet_nextFloor.SetActive(false);
		setEnemy();
		changeScene(Scene.APPEAR);
	}
	public void button_next_cancel() {
		gd.seCancel();
		ob_buttonSet_nextFloor.SetActive(false);
		changeScene(Scene.END);
	}

	void clearInit() {
		// Floor 100 reward: gold plus the gd.sd clear flags, saved before the text runs;
		// gd.sd.minib_f is not advanced here.
		s.bgmStop();
		int addGold=GameData.makeGold(floor);
		gd.addGold(addGold);
		gd.sd.minib_clear=true;

		gd.sd.ango[4]=true;
		gd.sd.daimao_miniBattle=true;
		gd.save();
		if(SaveData.english==false) {
			textw.addText(addGold+"ｺﾞｰﾙﾄﾞ入手！");
		} else {
			textw.addText("Get "+addGold+" gold!");
		}
		if(SaveData.english==false) {
			textw.addText("塔を完全制覇した！！");
		} else {
			textw.addText("You cleared this tower!!　Wonderful!!");
		}
		if(SaveData.english==false) {
			textw.addText("暗号を入手！");
		} else {
			textw.addText("Get password!");
		}
		if(SaveData.english==false) {
			textw.addText("「レベセンシ」");
		} else {
			textw.addText("[ levewarri ]");
		}
	}
	void clearTask() {
		if(textw.isEnd() && Input.GetMouseButtonDown(0)) {
			gd.seSelect();
			changeScene(Scene.END);
		}
	}

	void endInit() {
		end_a=1.0f;
		s.bgmStop();
	}
	void endTask() {
		// Alpha is applied before it drops, so the first frame still shows 1. It falls 5 per
		// second, so at 60 fps about 0.083 per frame, and the object destroys itself after about
		// 12 frames.
		canvasG.alpha=end_a;
		end_a-=5.0f*Time.deltaTime;
		if(end_a<=0) {
			Destroy(gameObject);
		}
	}

	/** 顔の設定 */
	void setBrave() {
		// gd.getBraveData().getID() minus one picks the face, so ID 1 uses the first sprite.
		img_braveface.sprite=sprites_braveface[gd.getBraveData().getID()-1];
	}

	/** 敵の設定 */
	void setEnemy() {
		setEnemy(-1);
	}
	void setEnemy(int enemyid) {
		// floor always comes from gd.sd.minib_f; an enemyid of -1 takes the floor's enemy from the
		// generated table, and any other value forces that ID.
		floor=gd.sd.minib_f;
		enemyD=gd.sd.minib_data;
		
		// Same tiering as appearInit: 50 and 100 are checked before the multiple-of-10 case.
		if(floor==50) {
			boss=MiniBattleTopBar.Boss.BOSS50;
		} else
		if(floor==100) {//lastboss
			boss=MiniBattleTopBar.Boss.LASTBOSS;
		} else
		if(floor%10==0) {
			boss=MiniBattleTopBar.Boss.BOSS;
		} else {
			boss=MiniBattleTopBar.Boss.NONE;
		}

		if(enemyid==-1) {
			enemyID=enemyD.monsterF[floor-1];
		} else {
			enemyID=enemyid;
		}
		if(SaveData.english==false) {
			enemyName=
			lib_d.getS(enemyID,MiniBattleDataLib.Para.NAME);
		} else {
			enemyName=
			lib_d.getS(enemyID,MiniBattleDataLib.Para.NAMEEN);
		}
		bravePower=1.0f;
		// Enemy HP and POWER scale with a level derived from the floor, combined with the enemy's
		// DIFENSE_NUM and ATTACK_NUM columns. HPMAX is set to the new HP so the enemy starts full.
		int makeMiniGameDefaultLv=GameData.makeMiniGameDefaultLv(floor);
		enemyCharaData=new CharacterData();
		enemyCharaData.setPara(CharacterData.Para.HP,
			CharacterData.makeEnemyHp(makeMiniGameDefaultLv,
				lib_d.get(enemyID,MiniBattleDataLib.Para.DIFENSE_NUM)));
		enemyCharaData.setPara(CharacterData.Para.HPMAX, enemyCharaData.getPara(CharacterData.Para.HP));
		enemyCharaData.setPara(CharacterData.Para.POWER,
			CharacterData.makeEnemyPower(makeMiniGameDefaultLv,
				lib_d.get(enemyID,MiniBattleDataLib.Para.ATTACK_NUM)));
		if(SaveData.english==false) {
			enemyCharaData.name=lib_d.getS(enemyID,MiniBattleDataLib.Para.NAME);
		} else {
			enemyCharaData.name=lib_d.getS(enemyID,MiniBattleDataLib.Para.NAMEEN);
		}
		braveCharaData=gd.getBraveData().cData;
		braveCharaData.enableLvToPara();
		gauge_brave.setInit(braveCharaData.getPara(CharacterData.Para.HPMAX),braveCharaData.getPara(CharacterData.Para.HP));
		// The enemy gauge starts full on both values, while the brave gauge starts at
		// braveCharaData's current HP rather than its maximum.
		gauge_enemy.setInit(enemyCharaData.getPara(CharacterData.Para.HPMAX),enemyCharaData.getPara(CharacterData.Para.HPMAX));
		hissatuCount=HISSATU_MAX;
		hissatu2Count=HISSATU2_MAX;

		/** 敵のコマンド選択を最初から */
		battletask_enemyCommandSelect_index=0;
		// Clearing the cached RANDOM2 pair makes a fresh pair roll for the next enemy.
		battletask_enemyCommandSelect_te2=null;
	}

	void setWait(float time) {
		// One timer serves every wait; calling this again restarts it from zero with the new
		// length.
		wait_on=true;
		wait_time=time;
		wait_time_c=0.0f;
	}

	bool isWaitEnd() {
		return !wait_on;
	}

	bool wait_on=false;
	float wait_time=0.0f;
	float wait_time_c=0.0f;

	void loopWait() {
		// Counts frame time; with a 0.5 s wait at 60 fps the wait ends around the 30th counting
		// frame, after which isWaitEnd returns true.
		if(!wait_on) return;
		wait_time_c+=Time.deltaTime;
		if(wait_time_c>=wait_time) {
			wait_on=false;
		}
	}

	public void buttonCommand(int x) {
		// Accepts a command only in COMMAND and only while the command panel's animator is in its
		// wait state, so taps during the open or close animation are ignored.
		if(scene!=Scene.COMMAND) return;
		if(ani_command.GetCurrentAnimatorStateInfo(0).shortNameHash!=Animator.StringToHash("wait")) return;

		gd.seOK();
		braveCommand=(Te)x;
		// x is the button index: 0 to 2 are the hands and 3 is the special button. It becomes
		// SUPER2 when hissatu2Count is below 1, else SUPER when hissatuCount is below 1, with the
		// final move checked first. 4 becomes ESCAPE, since Te value 4 would otherwise be SUPER2.
		// With neither counter ready, 3 stays SUPER by the cast, but commandInit disables that
		// button then.
		if(x==3) {
			if(hissatu2Count<1) {
				braveCommand=Te.SUPER2;
			} else
			if(hissatuCount<1) {
				braveCommand=Te.SUPER;
			}
		} else
		if(x==4) {
			braveCommand=Te.ESCAPE;
		}

		ani_command.SetBool("close",true);
		changeScene(Scene.BATTLETASK);
	}

	public static int MAXF=100;
	/// <summary>
	/// Values the counters reset to: 3 losses in a row make SUPER ready, and 10 ordinary wins with
	/// no loss or draw between make SUPER2 ready.
	/// </summary>
	static int HISSATU_MAX=3;
	static int HISSATU2_MAX=10;

	/** 新しい塔の敵データ（出現モンスター、コマンドテーブル、ミミック、宝箱）を作って保存する */
	void makeMonsterData() {
		// Runs only while gd.sd.minib_new is set and clears it first, so one generated tower is
		// reused until that flag is set again.
		if(!gd.sd.minib_new) {
			return;
		}
		gd.sd.minib_new=false;
		MiniBattleSaveData minib=new MiniBattleSaveData();
		for(int i=0;i<minib.monsterF.Length;i++) {
			// Every tenth floor (index 9, 19 and so on to 99) gets enemy ID floor/10, so floor 10
			// gets 1 and floor 100 gets 10; the rest come from lib_d.getMonsterID with the 1-based
			// floor.
			if(i%10==9) {
				minib.monsterF[i]=(i+1)/10;
			} else {
				minib.monsterF[i]=lib_d.getMonsterID(i+1);
			}
		}

		// A hand pool and command table are made for each table row that appears on floors or has
		// MIMIC set, stored under its ID.
		for(int i=0;i<lib_d.data.GetLength(0);i++) {
			int id=int.Parse(lib_d.data[i,0]);

			if(lib_d.get(id,MiniBattleDataLib.Para.APPEARF)==0
			&& lib_d.get(id,MiniBattleDataLib.Para.MIMIC)==0) {
				continue;
			}

			//パターンランダム設定
			MiniBattleSaveData.MonsterData md=new MiniBattleSaveData.MonsterData();
			// Hand pool: a count of 1 gives one rolled hand, 2 gives two distinct rolled hands,
			// and any other count gives all three in enum order.
			int teTypeNum=lib_d.get(id,MiniBattleDataLib.Para.TE_TYPE_NUM);
			if(teTypeNum == 1) {
				md.te_type=new Te[1];
				md.te_type[0]=(Te)w.random(3);
			} else if(teTypeNum == 2) {
				Te[] type2=new Te[2];
				type2[0]=(Te)w.random(3);
				while(true) {
					int t=w.random(3);
					if(type2[0]!=(Te)t) {
						type2[1]=(Te)t;
						break;
					}
				}
				md.te_type=type2;
			} else {
				Te[] type=new Te[3] { Te.ATTACK,Te.GUARD,Te.MAGIC };
				md.te_type=type;
			}

			//コマンドテーブル
			int teOrder=lib_d.get(id,MiniBattleDataLib.Para.TE_ORDER);
			Te[] te=new Te[lib_d.get(id,MiniBattleDataLib.Para.TE_NUM)];
			// With TE_CONTINUITY_NUM n above 0, each newly chosen hand is repeated n more times: n
			// = 1 gives A A B B, and n = 2 gives A A A B B B.
			int teContinuityNum=lib_d.get(id,MiniBattleDataLib.Para.TE_CONTINUITY_NUM);
			int teContinuityNumC=0;
			for(int ii=0;ii<te.Length;ii++) {
				if(teContinuityNum > 0) {
					if(teContinuityNumC > 0) {
						te[ii]=te[ii-1];
						if(teContinuityNumC>=teContinuityNum) {
							teContinuityNumC=0;
						} else {
							teContinuityNumC++;
						}
						continue;
					} else {
						teContinuityNumC++;
					}
				}
				// TE_ORDER 0 rolls each hand from the pool. 1 and 2 roll only the first, then step
				// through the pool from the previous hand, alternating for a two-hand pool.
				if(teOrder==0) {
					te[ii]=md.te_type[w.random(md.te_type.Length)];
				} else
				if(teOrder==1) {
					// 昇順
					if(ii==0) {
						te[ii]=md.te_type[w.random(md.te_type.Length)];
					} else {
						if(teTypeNum==2) {
							if(te[ii-1]== md.te_type[0]) te[ii]= md.te_type[1];
							else te[ii]= md.te_type[0];
						} else {
							// All three hands sit at their own index; a single hand repeats.
							te[ii]=md.te_type[(int)Mathf.Repeat((int)te[ii-1]+1, md.te_type.Length)];
						}
					}
				} else
				if(teOrder==2) {
					// 降順
					if(ii==0) {
						te[ii]=md.te_type[w.random(md.te_type.Length)];
					} else {
						if(teTypeNum==2) {
							if(te[ii-1]== md.te_type[0]) te[ii]= md.te_type[1];
							else te[ii]= md.te_type[0];
						} else {
							// Descending from MAGIC gives GUARD, then ATTACK, then MAGIC again,
							// because Mathf.Repeat(-1, 3) is 2.
							te[ii]=md.te_type[(int)Mathf.Repeat((int)te[ii-1]-1, md.te_type.Length)];
						}
					}
				}
			}

			int rn=lib_d.get(id,MiniBattleDataLib.Para.RANDOMP_NUM);
			// RANDOMP_TYPE plus 4 picks the random marker, so 1 gives RANDOM2 and 2 gives RANDOM3.
			// RANDOMP_NUM markers go at distinct positions; a position already holding the marker
			// is rolled again.
			Te te2=(Te)(lib_d.get(id,MiniBattleDataLib.Para.RANDOMP_TYPE)+4);
			//ランダムコマンドを違う場所に指定数だけ入れる
			int j=0;
			while(j<rn) {
				int rn2=w.random(te.Length);
				if(te[rn2]!=te2) {
					te[rn2]=te2;
				} else {
					continue;
				}
				j++;
			}
			md.te=te;
			minib.monsterD[id]=md;
		}

		//ミミック設定
		int mimicnum=0;
		// Each floor gets its own mimic flag and box flag from separate w.kakuritu(20) calls; the
		// totals are only logged.
		for(int i=0;i < minib.monsterMimicF.Length;i++) {
			minib.monsterMimicF[i]=w.kakuritu(20);
			if(minib.monsterMimicF[i]) {
				mimicnum++;
			}
		}
		Debug.Log("今回のミニバトルのミミックの数は"+mimicnum);

		int boxnum=0;
		for(int i=0;i < minib.boxF.Length;i++) {
			minib.boxF[i]=w.kakuritu(20);
			if(minib.boxF[i]) {
				boxnum++;
			}
		}
		Debug.Log("今回のミニバトルの宝箱の数は"+boxnum);

		//保存
		gd.sd.minib_data=minib;
		gd.save();
	}
}
