/*
 * Runs one quest panel through a per-frame state machine. The panel scales in and waits for a tap
 * or drag. A progress gauge then fills while the quest outcome is rolled and saved, win or lose
 * feedback plays, and floating reward labels appear before the panel closes or fades out. init
 * reads the quest's values into the public fields and tints and labels the panel. Update runs the
 * effects, inertia and off-screen checks before sceneTask and sceneInit. A scene is only requested
 * through sceneChange and is applied by sceneInit after the current task has run. A shared wait
 * timer paces the timed steps, and QuestCtr.TEST collapses the animations and waits.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestWindow : MonoBehaviour {

    public enum QuestWindowType
    {
        NORMAL,//<通常
        BONUS,//<ボーナス
        RARE,//<レア
        DANGER,//<絶体絶命
        BOSS,//<ボス
        BIGBOSS,//<四天王
        MAO,//<裏のラスボス
        DAIMAO,//<真のラスボス
        AORYU,//<青竜
    }
    /// <summary>
    /// States in the order a panel passes through them. REMOVE is final, because sceneChange drops
    /// every request made after it.
    /// </summary>
    public enum Scene
    {
        NONE,
        IN,
        WAIT,
        WALK,
        WALKOK,
        SUCCESS,
        RESULT,
        REMOVE,
    }
    /// <summary>
    /// scene is the state whose Task runs each frame. nextScene is the requested one, and the two
    /// differ only until sceneInit copies nextScene across and runs that state's Init.
    /// </summary>
    Scene scene = Scene.NONE;
    Scene nextScene = Scene.NONE;
    float walkTime = 0.5f;//<歩きにかかる時間

    
    MyWork w;
    GameData gd; QuestDataLib lib_q; GameMain gm;
    
    public GameObject powerBaseOb;
    public GameObject animeOb;
    public Image animeGauge;
    public Animator animeAnimator;
    public GameObject animeSuccess;
    public GameObject animeFailure;
    public QuestResult baseQuestResult;
    public CanvasGroup canvasGroup;


    public Image img_window;
    public Text text_title;
    public GameObject ob_sindo;
    public Text text_sindo;
    public GameObject ob_item;
    public GameObject ob_lv;
    public Text text_lv;
    public Text text_success;
    public Text text_danger;
    public GameObject[] obs_icon;//<アイコンの生成

    public string title = "";//<地名


    /// <summary>
    /// Shared timer: setWait resets it, waitCount adds deltaTime until waitC reaches waitTime, and
    /// isWaitEnd reports when it has.
    /// </summary>
    float waitC;
    float waitTime;

    Transform tra;
    RectTransform rtra;

    bool success;//<クエストの成功判定
    

    float in_time = 0.5f;//<お知らせの登場に必要な時間
    float in_timeC;

    Vector3 in_baseScale;//<デフォルトの大きさ

    float walk_timeC;

    /// <summary>
    /// Step index for resultTask. It starts at 0 from the field default, and failure sets it to 999
    /// so that no case matches.
    /// </summary>
    int result_s;

    float removeCheck_c;

    /// <summary>
    /// Set on the accepted tap in WAIT so later taps are ignored. It goes back to false only when a
    /// boss battle is refused.
    /// </summary>
    bool tap_ok;//<クエストに入ってOKのタイミング判定

    /// <summary>
    /// Offset from the converted pointer position to the panel position, taken when the press
    /// starts. drag applies it only while it is non-zero.
    /// </summary>
    Vector2 drag_baseSa = Vector2.zero;
    bool drag_on;//<ドラッグ中
    /// <summary>
    /// Set by every drag call and cleared by dragEnd or by the next tap, which it swallows so that
    /// a drag is not also taken as a tap.
    /// </summary>
    bool drag_now;//<ドラッグとタップの判別用
    /// <summary>
    /// Panel position sampled on the previous drag frame. Zero means no sample yet, so no velocity
    /// is taken from it.
    /// </summary>
    Vector2 drag_oldPos = Vector2.zero;
    int inertia_skip;
    /// <summary>
    /// Per-frame displacement used as throw velocity. It is clamped to ±10 per axis on release and
    /// decays in inertia.
    /// </summary>
    Vector2 inertia_d = Vector2.zero;

    /// <summary>
    /// True while another object tagged QuestWindow touches this panel's trigger. tap reads it.
    /// </summary>
    bool overlap;

    public enum PowerMode
    {
        SMALL,
        BIG,
    }

    bool powerTask_on;
    PowerMode powerTask_mode;
    Color powerTask_color;
    float powerTask_timeC;
    /// <summary>
    /// Interval in seconds between power effect clones while powerTask_on is set.
    /// </summary>
    float powerTask_time = 0.1f;

    public int ID;
    public int sindo;
    public int itemID;
    public int lv;
    public int successPer;//<成功率
    public int dangerousPer;//<危険度
    public QuestWindowType windowType;

    /// <summary>
    /// Set by makeWindow for types 2, 3, 5, 6 and 7. tap only sends types 5, 6 and 7 straight to
    /// battle.
    /// </summary>
    public bool boss;//<クエストがボスか否か


    // Use this for initialization
    void Start () {
        // init also calls setToolClass. Its null checks make the second call do nothing, so either
        // call order works.
        setToolClass();

        tra = transform;
        rtra = GetComponent<RectTransform>();

        // Keep the scale authored on the panel before shrinking it, because inTask grows the panel
        // back toward this value.
        in_baseScale = tra.localScale;
        tra.localScale = new Vector3(0.1f, 0.1f, 0.1f);

        sceneChange(Scene.IN);
    }
    void setToolClass()
    {
        if (w == null)
        {
            w = gameObject.AddComponent<MyWork>();
        }
        if(gd == null)
        {
            gd = GameObject.Find("GameData").GetComponent<GameData>();
            lib_q = gd.lib_q;
            gm = GameObject.Find("GameCtr").GetComponent<GameMain>();
        }
    }

    // Update is called once per frame
    void Update () {
        
        // Order matters. sceneTask runs before sceneInit, so a state requested during a Task has
        // its Init run at the end of the same frame and its Task from the next frame. waitCount
        // runs last, so a wait set in an Init already counts this frame's deltaTime.
        powerTask();
        inertia();

        removeCheck();

        sceneTask();
        sceneInit();
        waitCount();
    }

    public void init(int questID)
    {
        setToolClass();
        ID = questID;
        //生成情報読みこみ
        makeData(questID);
        //ウィンドウを作る
        makeWindow(questID);
    }
    void makeData(int questID)
    {
        sindo = lib_q.get(questID, QuestDataLib.Para.GETSINDO);
        itemID = lib_q.get(questID, QuestDataLib.Para.GETITEM);
        // The base level for the quest is scaled by one plus two bonuses, and the (int) cast
        // truncates the product. For example, a base of 10 with bonuses summing to 0.25 gives
        // (int)12.5 = 12.
        lv = (int)(gd.getQuestGetLv(lib_q.get(questID, QuestDataLib.Para.GETLEVEL))
            * (1+Shop.Shop.getOrbValue(3,gd)+gd.getRankingMerit_QuestUpLevel()));

        upSuccessAndDanger(questID);
    }
    void makeWindow(int questID)
    {
        // type==0:通常クエスト
        // type==1:ボーナスクエスト
        // type==2:ラスボス
        // type==3:四天王
        // type==4:隠しボス

        // bonus==0:通常クエスト
        // bonus==1:金ボーナス
        // bonus==3:隠しボス
        int type = lib_q.get(questID, QuestDataLib.Para.TYPE);
        int bonus = lib_q.get(questID, QuestDataLib.Para.BONUS);
        if (type == 0 || type == 1 || type == 4 )
        {
            if (bonus == 0)
            {
                // Only plain type 0, 1 or 4 quests with bonus 0 use this field: value 1 and value
                // 2 each pick a tint, and any other value keeps the prefab colour.
                int sec = lib_q.get(questID,QuestDataLib.Para.SECRETBOSSQUEST);
                if (sec == 1)
                {
                    Color c1 = w.newColor(155, 0, 33,img_window.color.a);
                    img_window.color = c1;
                }
                else if(sec == 2)
                {
                    Color c1 = w.newColor(11, 48, 155, img_window.color.a);
                    img_window.color = c1;
                }
            }
        }
        if (type == 0 || type == 1 || type == 4)
        {
            if (bonus == 1)//金ボーナスクエスト
            {
                Color c1 = w.newColor(255, 252, 152, img_window.color.a);
                img_window.color = c1;
            }
        }
        if (type == 0 || type == 1 || type == 4)
        {
            if (bonus == 3)//隠しボスクエスト
            {
                Color c1 = w.newColor(255,118,229, img_window.color.a);
                img_window.color = c1;
                // obs_icon indices 0 to 4 are switched on by the bonus 3 and types 3, 5, 6 and 7
                // branches respectively.
                obs_icon[0].SetActive(true);//ザコ魔物イベント出現アイコン
            }
        }
        if (type == 2 && bonus == 0)
        {
            Color c1 = w.newColor(142, 41, 41, img_window.color.a);
            img_window.color = c1;
            boss = true;
        }
        if (type == 3 && bonus == 0)
        {
            Color c1 = w.newColor(255, 88, 88, img_window.color.a);
            img_window.color = c1;
            obs_icon[1].SetActive(true);//四天王出現アイコン
            boss = true;
        }
        if (type == 5 && bonus == 0)
        {
            Color c1 = w.newColor(255, 17, 17, img_window.color.a);
            img_window.color = c1;
            obs_icon[2].SetActive(true);//魔王出現アイコン
            // Types 5, 6 and 7 also start the repeating power effect in powerTask. Type 5 uses
            // SMALL, and types 6 and 7 use BIG.
            setPower(PowerMode.SMALL, c1);
            boss = true;
        }
        if (type == 6 && bonus == 0)
        {
            Color c1 = w.newColor(255, 0, 58, img_window.color.a);
            img_window.color = c1;
            obs_icon[3].SetActive(true);//大魔王出現アイコン
            setPower(PowerMode.BIG, c1);
            boss = true;
        }
        if (type == 7 && bonus == 0)
        {
            Color c1 = w.newColor(36, 128, 255, img_window.color.a);
            img_window.color = c1;
            obs_icon[4].SetActive(true);//青竜出現アイコン
            setPower(PowerMode.BIG, c1);
            boss = true;
        }
        if (type == 0 || type == 1 || type == 4)
        {
            if (bonus == 4)//隠しボスクエスト(青竜
            {
                Color c1 = w.newColor(52,91,144, img_window.color.a);
                img_window.color = c1;
            }
        }
        if (!SaveData.english)
        {
            // Types 0, 1 and 4 get no tag, since the switch has no case for them.
            text_title.text = lib_q.getS(questID, QuestDataLib.Para.NAME);
            switch (lib_q.get(questID, QuestDataLib.Para.TYPE))
            {
                case 2:
                    text_title.text = "[ボス]\n" + text_title.text;
                    break;
                case 3:
                    text_title.text = "[四天王]\n" + text_title.text;
                    break;
                case 5:
                    text_title.text = "[ラスボス]\n" + text_title.text;
                    break;
                case 6:
                    text_title.text = "[真のラスボス]\n" + text_title.text;
                    break;
                case 7:
                    text_title.text = "[隠しボス]\n" + text_title.text;
                    break;
            }
        }
        else
        {
            // The pieces returned by splitNum are joined with a newline after each one, so the
            // title ends with a trailing newline, and the boss tag is placed before the first
            // piece.
            string[] strs = w.splitNum(lib_q.getS(questID, QuestDataLib.Para.NAMEEN), 11);
            switch (lib_q.get(questID, QuestDataLib.Para.TYPE))
            {
                case 2:
                    strs[0] = "[Boss]\n"+ strs[0];
                    break;
                case 3:
                    strs[0] = "[BigBoss]\n" + strs[0];
                    break;
                case 5:
                    strs[0] = "[LastBoss]\n" + strs[0];
                    break;
                case 6:
                    strs[0] = "[UltraBoss]\n" + strs[0];
                    break;
                case 7:
                    strs[0] = "[SecretBoss]\n" + strs[0];
                    break;
            }
            text_title.text = "";
            for(int i = 0; i < strs.Length; i++)
            {
                text_title.text += strs[i] + "\n";
            }

        }
        // Zero or negative values hide the badge and blank its text, and the same rule applies to
        // the level badge below.
        if (sindo > 0)
        {
            text_sindo.text = "" + sindo;
            ob_sindo.SetActive(true);
        }
        else
        {
            text_sindo.text = "";
            ob_sindo.SetActive(false);
        }
        // The item badge needs itemID above 1.
        if(itemID > 1)
        {
            ob_item.SetActive(true);
        }
        else
        {
            ob_item.SetActive(false);
        }
        if(lv > 0)
        {
            text_lv.text = ""+lv;
            ob_lv.SetActive(true);
        }
        else
        {
            text_lv.text = "";
            ob_lv.SetActive(false);
        }
    }

    /// <summary>
    /// Runs at init for the labels and again in makeResult, so the roll uses the rates current at
    /// that moment.
    /// </summary>
    void upSuccessAndDanger(int questID)
    {
        successPer = gd.getQuestSuccessPer(lib_q.get(questID, QuestDataLib.Para.SUCCESS) + Shop.Shop.getOrbValue(4,gd), lib_q.get(questID, QuestDataLib.Para.NEEDLEVEL));
        // Only the success rate is capped at 100. The skill bonus from getMeritQuest is added
        // later at roll time and is never shown here.
        if (successPer > 100) successPer = 100;
        dangerousPer = gd.getQuestDangerPer(lib_q.get(questID, QuestDataLib.Para.DANGER), lib_q.get(questID, QuestDataLib.Para.NEEDLEVEL));
        text_success.text = "" + successPer;
        text_danger.text = "" + dangerousPer;
    }

    /// <summary>
    /// Once REMOVE is pending, every later request is ignored, so a panel being removed cannot be
    /// sent back to WAIT or WALK.
    /// </summary>
    void sceneChange(Scene ss)
    {
        if (nextScene == Scene.REMOVE) { return; }
        nextScene = ss;
    }
    /// <summary>
    /// Compares against nextScene, so a requested state reads as current even before its Init has
    /// run.
    /// </summary>
    public bool isScene(Scene scene)
    {
        if (scene == nextScene) { return true; }
        return false;
    }
    void sceneInit()
    {
        if (scene == nextScene) { return; }
        scene = nextScene;
        switch (scene)
        {
            case Scene.IN:
                inInit();
                break;
            case Scene.WAIT:
                break;
            case Scene.WALK:
                walkInit();
                break;
            case Scene.WALKOK:
                walkokInit();
                break;
            case Scene.SUCCESS:
                successInit();
                break;
            case Scene.RESULT:
                resultInit();
                break;
            case Scene.REMOVE:
                removeInit();
                break;
        }
    }
    void sceneTask()
    {
        switch (scene)
        {
            case Scene.IN:
                inTask();
                break;
            case Scene.WAIT:
                break;
            case Scene.WALK:
                walkTask();
                break;
            case Scene.WALKOK:
                walkokTask();
                break;
            case Scene.SUCCESS:
                successTask();
                break;
            case Scene.RESULT:
                resultTask();
                break;
            case Scene.REMOVE:
                removeTask();
                break;
        }
    }

    void inInit()
    {
        // Start already sets this scale. Repeating it keeps the grow-in correct for any entry into
        // IN.
        tra.localScale = new Vector3(0.1f, 0.1f, 0.1f);
    }
    void inTask()
    {
        in_timeC += Time.deltaTime;
        // Scale grows linearly from near zero. With in_time 0.5 and a base scale of 1, the scale
        // is 0.5 after 0.25 s. Only the x component of the base is used, so the result is uniform.
        float s = (in_timeC / in_time) * in_baseScale.x;
        tra.localScale = new Vector3(s, s, s);
        if (in_timeC >= in_time || QuestCtr.TEST)
        {
            // Snap to the exact base scale, because the last frame usually overshoots in_time.
            tra.localScale = in_baseScale;
            sceneChange(Scene.WAIT);
        }
    }

    void walkInit()
    {
        // The outcome is rolled and saved before the gauge starts, so the walk animation only
        // reveals a result already stored.
        makeResult();

        animeOb.SetActive(true);
        animeGauge.fillAmount = 0;
        
    }
    void walkTask()
    {
        walk_timeC += Time.deltaTime;
        // Fills from 0 to 1 over walkTime. With 0.5 s, the gauge is half full after 0.25 s.
        animeGauge.fillAmount = walk_timeC / walkTime;
        if(walk_timeC >= walkTime || QuestCtr.TEST)
        {
            animeGauge.fillAmount = 1;
            sceneChange(Scene.WALKOK);
        }
        
    }

    /// <summary>
    /// The quest is taken off the board and counted as attempted before the roll, so a failure
    /// still uses it up. The roll itself is a call to w.kakuritu with the refreshed success rate
    /// plus the skill bonus.
    /// </summary>
    public void makeResult()
    {
        //クエストを終了
        gd.removeQuest(ID);
        //挑戦クエスト数
        gd.addQuestChallengeNum(ID);
        upSuccessAndDanger(ID);


        if (w.kakuritu(successPer + gd.getMeritQuest()))//<確率にスキル上昇分を追加
        {
            //クエスト成功
            success = true;
            //成功数を増やす
            gd.addQuestSuccessNum(ID);
            //クエスト種類によって振り分ける
            //0:通常クエスト
            //1:ボーナスクエスト
            //2:ラスボス
            //3:四天王
            //4:隠しボスクエスト
            //5:魔王
            //6:大魔王
            //7:青竜

            if (lib_q.get(ID, QuestDataLib.Para.TYPE) == 2 || lib_q.get(ID, QuestDataLib.Para.TYPE) == 3 || lib_q.get(ID, QuestDataLib.Para.TYPE) == 5 )
            {
                // Types 2 and 3 also call setQuestSindoUnlock, while type 5 only records the boss
                // kill. The kill is recorded at the sindo value read before this quest's own sindo
                // reward is added below.
                if (lib_q.get(ID, QuestDataLib.Para.TYPE) != 5)
                {
                    gd.setQuestSindoUnlock();
                }
                gd.setQuestBossKill(gd.getSindo());
            }
            //レベル上昇する場合
            if (lv > 0)
            {
                gd.addLv(lv);
            }
            //進度ボーナスがある場合
            if (sindo > 0)
            {
                gd.addSindo(sindo);
            }
            //アイテムゲットの場合
            if (itemID > 0)
            {
                gd.addItem(itemID);
            }
            //テストやったら詳細カウント
            if (QuestCtr.TEST)
            {
                QuestCtr.addDebugSuccess();
            }
            //ここはボスラッシュ後の隠しイベント ボス出現時にイベント回収されちゃうとダメ
            if (ID == 411 && gd.sd.daimao_questComp == false) //ふ印出現条件クエストは 411
            {
                gd.sd.daimao_questComp= true;
                gd.s.se(6);
                string text = "";
                if (!SaveData.english)
                {
                    text = "隠しボス大魔王の出現条件クエストをコンプリートした！";
                }
                else
                {
                    text = "You completed the Quest of the Deep devil lord of secret boss!";
                }
                InfoWindow.makeOK(text);
            }

            if (ID == 422 || ID == 423 || ID == 424 || ID == 425 || ID == 426 || ID == 427 || ID == 428)
            {
                if (gd.sd.aoryu_questComp == false)
                {
                    bool ok = true;
                    // All seven quests 422 to 428 need at least one success before the flag is
                    // set. Because the flag is checked first, the message appears once.
                    for (int qid = 422; qid <= 428; qid++)
                    {
                        //一つでもクリアしてなければ論外
                        if (gd.sd.questData[qid].successNum < 1 ) { ok = false; break;}
                    }
                    if (ok)
                    {
                        gd.sd.aoryu_questComp = true;
                        gd.s.se(6);
                        string text = "";
                        if (!SaveData.english)
                        {
                            text = "隠しボスアオリュウの出現条件クエストをコンプリートした！";
                        }
                        else
                        {
                            text = "You completed the Quest of the Aoryu of secret boss!";
                        }
                        InfoWindow.makeOK(text);
                    }
                }
            }

        }
        else
        {
            success = false;
            gd.addQuestFailureNum(ID);
            //テストやったら詳細カウント
            if (QuestCtr.TEST)
            {
                QuestCtr.addDebugFailur();
            }
        }

        // Runs after both success and failure, so a failed quest can still trigger the boss lock,
        // and it runs before the save so the rounded sindo is stored.
        SindoQuestLock();

        gd.save();
    }
    void SindoQuestLock()
    {
        // isReachBossSindo is true when the boss kill for the current sindo has not been recorded
        // as OK.
        if (isReachBossSindo(gd.getSindo()) == false) return;
        gd.setQuestSindoLock();
        // The existing comment notes that every sindo quest has to be ended at this point.
        QuestCtr.removeAllSindoQuestsOn();//このタイミングで全クエストを終わらせる必要がある

        string str = "" + gd.getSindo();
        // Rounds sindo down to a multiple of ten by replacing its last digit with 0: 47 becomes
        // "4" + "0" = 40, 50 is unchanged, and a single digit such as 7 becomes "0", which is 0.
        if (int.Parse(str.Substring(str.Length - 1, 1)) != 0)
        {
            //0じゃないボス進度のケース
            string s = str.Substring(0, str.Length - 1) + "0";
            gd.setSindo(int.Parse(s));
        }
    }
    bool isReachBossSindo(int sindo)
    {
        return (gd.isQuestBossKillSindoOK(gd.getSindo()) == false);        
    }

    void walkokInit()
    {
        // Animator booleans select the win or lose clip, and the 0.5 s wait gives it time to play
        // before SUCCESS.
        if (success == true)
        {
            animeAnimator.SetBool("win", true);
        }
        else
        {
            animeAnimator.SetBool("lose", true);
        }
        setWait(0.5f);
    }
    void walkokTask()
    {
        if (isWaitEnd())
        {
            sceneChange(Scene.SUCCESS);
        }
    }

    void successInit()
    {
        // Shows the success or failure banner with its sound, then waits 0.5 s before RESULT.
        if (success == true)
        {
            animeSuccess.SetActive(true);
            gd.s.se("sound/se/q_success");
        }
        else
        {
            animeFailure.SetActive(true);
            gd.s.se("sound/se/q_failure");
        }
        setWait(0.5f);
    }
    void successTask()
    {
        if (isWaitEnd())
        {
            sceneChange(Scene.RESULT);
        }

    }

    void resultInit()
    {
        // On failure there are no rewards to show: result_s 999 makes resultTask do nothing while
        // closeWindow runs.
        if (success == false)
        {
            result_s = 999;
            closeWindow();
        }
        else
        {
            //レベルとか反映させる
            if (lv > 0)
            {
                // On success the level and sindo displays are pushed their new values, which
                // makeResult has already applied.
                LvCtr.setLevel(gd.getLv());
                if (!QuestCtr.TEST)
                {
                    gm.makeLvIcon(1, lv);
                }
            }
            if (sindo > 0)
            {
                MaoBarCtr.setSindo(gd.getSindo());
                MapWalk.setSindo(gd.getSindo());
            }
        }
    }
    void resultTask()
    {
        // The steps go 0 show sindo and wait, 1 wait, 2 show level and wait, 3 wait, 4 show item
        // and close, and missing rewards are skipped. For example, with sindo 0, lv 5 and no item,
        // the path is 0 to 2, a level label, 3 waiting 0.35 s, then 4 closes.
        switch (result_s)
        {
            case 0:
                if (sindo > 0)
                {
                    setWait(0.35f);
                    makeQuestResultSindo(sindo);

                    result_s++;
                }
                else { result_s = 2; }
                break;
            case 1:
                if (isWaitEnd())
                {
                    result_s++;
                }
                break;
            case 2:
                if (lv > 0)
                {
                    setWait(0.35f);
                    makeQuestResultLv(lv);

                    result_s++;
                }
                else { result_s = 4; }
                break;
            case 3:
                if (isWaitEnd())
                {
                    result_s++;
                }
                break;
            case 4:
                if (itemID > 0)
                {
                    setWait(0.35f);
                    string s = "";
                    if (!SaveData.english)
                    {
                        s = gd.lib_item.getS(itemID, ItemDataLib.Para.NAME);
                    }
                    else
                    {
                        s = gd.lib_item.getS(itemID, ItemDataLib.Para.NAMEEN);
                    }
                    makeQuestResultItem(s);
                }
                // Moving to 5 matches no case, so closeWindow is called only once. The 0.35 s item
                // wait does not delay the close.
                result_s++;
                closeWindow();
                break;
        }
    }
    void closeWindow()
    {
        // In test runs the panel is destroyed at once. Otherwise GOEffectSmallLost is added with
        // init(5, 0.1f) and takes over closing the panel.
        if (QuestCtr.TEST)
        {
            Destroy(gameObject);
            return;
        }
        GOEffectSmallLost goe = gameObject.AddComponent<GOEffectSmallLost>();
        goe.init(5, 0.1f);
    }

    void makeQuestResultItem(string str)
    {
        makeQuestResult(str,-1,-1);
    }

    void makeQuestResultLv(int lv)
    {
        makeQuestResult("", lv, -1);
    }

    void makeQuestResultSindo(int sindo)
    {
        makeQuestResult("", -1, sindo);
    }

    void makeQuestResult(string str,int lv,int sindo)
    {
        if (QuestCtr.TEST) return;
        GameObject ob = Instantiate(baseQuestResult.gameObject);
        QuestResult qr = ob.GetComponent<QuestResult>();

        // The label is placed at a random offset of up to ±60 by ±40 in the panel's local space.
        // It is then reparented to the panel's parent, and SetParent keeps its world position by
        // default, so the label outlives the panel.
        ob.transform.SetParent(tra);
        Vector3 p = Vector3.zero;
        p.x += Random.Range(-60f, 60f);
        p.y += Random.Range(-40f, 40f);
        ob.transform.localPosition = p;
        ob.transform.localScale = Vector3.zero;

        ob.transform.SetParent(tra.parent);
        // The helpers pass -1 for the fields they do not use, so an item name takes priority, then
        // level, then sindo.
        if (str.Length > 0) { qr.initItem(str); }
        else if (lv > 0) { qr.initLv(lv); }
        else if (sindo > 0) { qr.initSindo(sindo); }
        ob.SetActive(true);
    }

    /// <summary>
    /// A public request to remove the panel. Like every request, it is lost if REMOVE is already
    /// pending.
    /// </summary>
    public void remove()
    {
        sceneChange(Scene.REMOVE);

    }
    void removeInit()
    {
        // The quest is taken off the board without counting an attempt, unlike makeResult.
        gd.removeQuest(ID);
        setWait(0.35f);
    }
    void removeTask()
    {

        // Fades linearly over the 0.35 s wait: at 0.175 s the alpha is 0.5, and the panel is
        // destroyed once the wait ends.
        canvasGroup.alpha = 1 - (waitC / waitTime);
        if (isWaitEnd())
        {
            Destroy(gameObject);
        }

    }

    void removeCheck()
    {
        //WAITのとき
        if (scene == Scene.WAIT)
        {
            // Checks only every 0.5 s while in WAIT, counting time in removeCheck_c.
            removeCheck_c += Time.deltaTime;
            if (removeCheck_c < 0.5f) { return; }
            removeCheck_c = 0;
            //ウィンドウが画面外にあったら消す
            if (rtra.localPosition.x < -MyCamera.setW / 2
                || rtra.localPosition.x > MyCamera.setW / 2
                || rtra.localPosition.y < -MyCamera.setH / 2+10
                || rtra.localPosition.y > MyCamera.setH / 2-130)
            {
                sceneChange(Scene.REMOVE);
            }
        }
    }

    void setWait(float time)
    {
        waitC = 0; waitTime = time;

        // In test runs the wait ends immediately, so every timed step passes in a single frame.
        if (QuestCtr.TEST)
        {
            waitC = waitTime;
        }
    }
    void waitCount()
    {
        // Stops adding once waitTime is reached. The last frame can push waitC past waitTime by up
        // to one deltaTime.
        if (waitC < waitTime)
        {
            waitC += Time.deltaTime;
        }
    }
    bool isWaitEnd()
    {
        if (waitC >= waitTime) { return true; }
        return false;
    }

    public bool isTapOK()
    {
        return tap_ok;
    }

    //クエストを触るとくる
    public void tap()
    {
        if (tap_ok) { return; }
        // The first tap after a drag is swallowed, so releasing a drag does not also start the
        // quest.
        if (drag_now)
        {
            drag_now = false;
            return;
        }
        bool ok = QuestCtr.setFront(this);
        if (QuestCtr.TEST == false)
        {
            // Outside test runs, a tap that raises an overlapped panel to the front does only
            // that. A second tap is needed to start it.
            if (ok && isOverlap()) { return; }//<最前面の移動に成功した&かさなっているのなら終了
        }
        if (scene == Scene.WAIT)
        {
            tap_ok = true;
            gd.s.se("sound/se/q_tap");
            if (boss)//<ボスだったらフェードにつなげちゃう
            {
                // Only types 5, 6 and 7 jump straight to battle. Types 2 and 3 are bosses too but
                // fall through to the normal WALK roll.
                int n = lib_q.get(ID, QuestDataLib.Para.TYPE);
                bool ok2 = false;
                switch (n)
                {
                    case 5:
                        ok2 = true;
                        GameMain.setBattleMode(Battle.Battle.Mode.MAO, ID);
                        break;
                    case 6:
                        ok2 = true;
                        GameMain.setBattleMode(Battle.Battle.Mode.DAIMAO, ID);
                        break;
                    case 7:
                        ok2 = true;
                        GameMain.setBattleMode(Battle.Battle.Mode.AORYU, ID);
                        break;
                }
                if (ok2)
                {
                    // setBattleMode has already been called when this check runs. A dead brave
                    // keeps the panel and clears tap_ok so it can be tapped again.
                    if (gd.getBraveData().cData.isDead())
                    {
                        Transform tra = GameObject.Find("CanvasHome").transform;
                        if (!SaveData.english)
                        {
                            InfoWindow.makeOK("勇者はHPが0で倒れている…。",tra);
                        }
                        else
                        {
                            InfoWindow.makeOK("Brave is dead. So can not challenge...",tra);
                        }
                        tap_ok = false;
                        return;
                    }
                    // On the battle path the quest is removed and counted as attempted, but no
                    // success or failure is recorded here, and the panel is destroyed.
                    gd.removeQuest(ID);
                    gd.addQuestChallengeNum(ID);
                    GameMain.changeScene(GameMain.Scene.BATTLE);
                    Destroy(gameObject);
                    return;

                }

            }
            sceneChange(Scene.WALK);

        }
    }
    public void dragBasePosSet()
    {
        if (scene != Scene.WAIT) { return; }
        //dragの初速を高めるために一度どちらも0にする
        drag_baseSa = getMousePos() - (Vector2)rtra.position;
        drag_oldPos = Vector2.zero;
    }
    public void drag()
    {
        // Raising the panel and setting drag_now happen even outside WAIT, so a drag on a busy
        // panel still swallows the next tap.
        QuestCtr.setFront(this);

        //タップとドラッグの判別
        drag_now = true;

        if (scene != Scene.WAIT) { return; }
        //ドラッグフラグのオン
        drag_on = true;
        if (drag_baseSa != Vector2.zero)
        {
            rtra.position = getMousePos() - drag_baseSa;
        }
    }
    public void dragEnd()
    {
        drag_now = false;//一瞬だけドラッグ判定をfalseにしてタップ判定をさせる。
    }
    public void dragSetInertia()
    {
        if (scene != Scene.WAIT) { return; }
        drag_on = false;
        // On release, the last frame's displacement replaces the velocity only if it exceeds 2 in
        // either axis. Otherwise the velocity sampled by inertia is kept. Each axis is then
        // clamped to ±10, so (15, -4) becomes (10, -4).
        if (drag_oldPos != Vector2.zero)
        {
            Vector2 sa = ((Vector2)tra.position) - drag_oldPos;
            if (Mathf.Abs(sa.x) > 2 || Mathf.Abs(sa.y) > 2 )//<あきらかな移動なら受理
            {
                inertia_d = sa;
            }
            

            if (Mathf.Abs(inertia_d.x) > 10)
            {
                inertia_d.x = 10 * (inertia_d.x < 0 ? -1 : 1);
            }
            if (Mathf.Abs(inertia_d.y) > 10)
            {
                inertia_d.y = 10 * (inertia_d.y < 0 ? -1 : 1);
            }
            drag_oldPos = Vector2.zero;
        }
    }
    //慣性の処理を行う
    void inertia()
    {
        if (scene != Scene.WAIT) { return; }
        // While dragging, the displacement since the previous frame is sampled. A frame with no
        // movement clears the velocity, so a drag that stops before release throws nothing.
        if (drag_on)
        {
            if (drag_oldPos != Vector2.zero)
            {
                Vector2 sa = ((Vector2)tra.position) - drag_oldPos;
                if (Mathf.Abs(sa.x) > 2 || Mathf.Abs(sa.y) > 2)//<あきらかな移動なら受理
                {
                    inertia_d = sa;
                }

                if (sa == Vector2.zero)
                {
                    inertia_d = Vector2.zero;
                }
            }
            drag_oldPos = tra.position;
        }
        else
        {
            if (inertia_d != Vector2.zero)
            {
                // After release, the velocity loses a tenth each frame and moves the panel by
                // velocity × deltaTime × 200. For example, (10, 0) at 1/60 s becomes 9 and moves
                // 30 units. The decay is per frame, not per second.
                inertia_d -= inertia_d / 10;
                tra.position += (Vector3)inertia_d * Time.deltaTime * 200;

                // Stops once both axes fall below 0.001, which avoids endless tiny moves.
                if (Mathf.Abs(inertia_d.x) < 0.001f && Mathf.Abs(inertia_d.y) < 0.001f)
                {
                    inertia_d = Vector2.zero;
                }
            }
        }
    }
    Vector2 getMousePos()
    {
        Vector2 p = MyCamera.getMousePos();
        // Moves the origin to the screen centre and flips y so it points up. With a setW of 640,
        // for example, a pointer at x 0 maps to -320.
        p.x = p.x - MyCamera.setW / 2;
        p.y = MyCamera.setH / 2 - p.y;
        return p;
    }
    private void OnTriggerStay2D(Collider2D col)
    {
        // The flag is shared for every neighbour. Leaving one overlapping panel clears it even
        // while another still touches, until the next Stay call sets it again.
        if (col.gameObject.tag == "QuestWindow")
        {
            overlap = true;
        }
    }
    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "QuestWindow")
        {
            overlap = false;
        }
    }

    bool isOverlap()
    {
        return overlap;
    }



    void setPower(PowerMode mode, Color c)
    {
        powerTask_on = true;
        powerTask_mode = mode;
        powerTask_color = c;
    }
    void powerTask()
    {
        // Emits one effect clone every powerTask_time seconds from the moment setPower is called,
        // for as long as the panel exists.
        if (!powerTask_on) { return; }
        powerTask_timeC += Time.deltaTime;
        if (powerTask_timeC >= powerTask_time)
        {
            powerTask_timeC = 0;
            powerMake(powerTask_mode, powerTask_color);
        }
    }

    void powerMake(PowerMode mode,Color c)
    {
        // Clones the template under the template's own parent at this panel's position. SMALL and
        // BIG differ only in the second value passed to QuestPowerEf.init.
        GameObject ob = Instantiate(powerBaseOb);
        ob.transform.SetParent(powerBaseOb.transform.parent);
        ob.transform.position = tra.position;
        ob.transform.localScale = Vector3.one;

        QuestPowerEf qpe = ob.GetComponent<QuestPowerEf>();
        switch (mode)
        {
            case PowerMode.SMALL:
                qpe.init(0.5f,1.3f,c);
                break;
            case PowerMode.BIG:
                qpe.init(0.5f, 1.5f, c);
                break;
        }

        ob.SetActive(true);
    }


}
