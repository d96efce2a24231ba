/*
 * Runs a ranking popup as a per-frame state machine: after a short delay it submits the player's
 * highest hero level if it beats the last submitted score. It then fetches the top 30 rows and the
 * rows around the player's rank and fills the UI. Next it may grant a once-a-day gold reward and
 * milestone messages, then waits for cancel. Update runs sceneLoop, then sceneInit, then waitLoop,
 * so changeScene only queues a state whose Init runs at the end of that frame. Each network step
 * reads and writes gd.sd.rankData.rankData[rankingIndex], and all steps share the one request
 * object rCGI.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Home
{
	/// <summary>
	/// ランキングウィンドウ。
	/// </summary>
	public class RankingWindow : MonoBehaviour
	{
		/// <summary>
		/// Looked up once by initTool; the public entry points also call initTool because they may
		/// run before Start.
		/// </summary>
		GameData gd;
		MyWork w;
		Canvas canvas;

		public Text text_stageName;
		public Text text_rankingName;
		public Text text_entryNum;
		public Text text_name;
		public Text text_score;
		public Image img_scoreIcon;
		public Sprite[] sprites_scoreIcon;
		public Text text_rank;
		public RankingWindowLine[] line_top;
		public RankingWindowLine[] line_my;
		public GOEffectFadeOutNormalToThin ef_out;
		public Font font;
		/// <summary>
		/// Static so every RankingWindowLine row can use the font that Start assigns.
		/// </summary>
		public static Font fontArial = null;

		SimpleRanking rCGI;
		GameObject ob_loading;

		/// <summary>
		/// The normal path is IN, ADDSCORE, SENDINIT, RECEIVEWAIT, SENDINIT2, RECEIVEWAIT2, SET,
		/// RESULT, MERIT_INFO, WAIT. SET and RESULT can jump straight to WAIT, and cancel leads to
		/// OUT and then END.
		/// </summary>
		enum Scene
		{
			NONE,
			IN,
			ADDSCORE,
			SENDINIT,
			RECEIVEWAIT,
			SENDINIT2,
			RECEIVEWAIT2,
			SET,
			RESULT,
			MERIT_INFO,
			WAIT,
			OUT,
			END,
		}
		/// <summary>
		/// scene is the state whose Loop runs each frame; nextScene is the requested state, applied
		/// by sceneInit.
		/// </summary>
		Scene scene;
		Scene nextScene;

		float wait_time, wait_c;
		bool wait_on;

		/// <summary>
		/// Start sets this to 0 through init(0); it is the index into rankData for every read and
		/// write below.
		/// </summary>
		int rankingIndex = -1;
		/// <summary>
		/// Static so RankingWindowLine.button can place its info window relative to this window.
		/// </summary>
		public static int rankingwindow_siblingindex;
		public static Transform rankingwindow_transform;

		void changeScene(Scene scene)
		{
			nextScene = scene;
		}

		/// <summary>
		/// Starts a timer that waitLoop advances by frame time at the end of each Update. For
		/// example, 0.2 s at 60 fps ends after about 12 frames.
		/// </summary>
		void setWait(float time)
		{
			wait_time = time;
			wait_c = 0;
			wait_on = true;
		}

		bool isWaitEnd()
		{
			return !wait_on;
		}

		void waitLoop()
		{
			if (!wait_on)
			{
				return;
			}
			wait_c += Time.deltaTime;
			if (wait_c >= wait_time)
			{
				wait_on = false;
			}
		}

		// Use this for initialization
		void Start()
		{
			initTool();

			fontArial = font;
			init(0);
			setNoData();

			changeScene(Scene.IN);

			// Saved after the first state is queued; IN itself is applied by sceneInit in the
			// first Update.
			rankingwindow_siblingindex = gameObject.transform.GetSiblingIndex();
			rankingwindow_transform = transform;
		}


		void initTool()
		{
			if (gd == null)
			{
				gd = GameObject.Find("GameData").GetComponent<GameData>();
				w = gameObject.AddComponent<MyWork>();
				canvas = GameObject.Find("CanvasHome").GetComponent<Canvas>();
			}
		}

		// Update is called once per frame
		void Update()
		{
			// Because the loop runs before sceneInit, a new state's Loop first runs on the frame
			// after its Init. If an Init queues another state, the old state's Loop still runs
			// once more before that state is applied.
			sceneLoop();
			sceneInit();
			waitLoop();
		}

		public void init(int rankingIndex)
		{
			initTool();
			this.rankingIndex = rankingIndex;
		}

		public bool isEnd()
		{
			if (scene == Scene.END)
			{
				return true;
			}
			return false;
		}



		public void setNoData()
		{
			initTool();
			text_stageName.text = "-----";
			text_rankingName.text = "-----";
			text_entryNum.text = "-----";
			text_name.text = "-----";
			text_score.text = "-----";
			text_rank.text = "-----";
		}


		/// <summary>
		/// Rows are split on newlines and fields on tabs. Up to 30 top rows are filled, and up to
		/// 21 rows around the player, numbered from rank-10 clamped to 1. For example, rank 25
		/// numbers the rows 15 to 35, and rank 5 numbers them from 1.
		/// </summary>
		public void setData(int entrynum, string myName, RankingWindowLine.ScoreType scoreType, int score, int rank, string rankingdata, string rankingdataMy)
		{
			initTool();
			text_stageName.text = string.Empty;
			if (!SaveData.english)
			{
				text_rankingName.text = "レベルランキング";
			}
			else
			{
				text_rankingName.text = "Level Ranking";
			}
			text_entryNum.text = string.Empty + entrynum;
			text_name.text = gd.sd.rankData.userName;
			text_score.text = "Lv" + score;
			text_rank.text = string.Empty + rank;
			if (!SaveData.english)
			{
				text_rank.text = text_rank.text + "位";
			}
			else
			{
				text_rank.text = "Rank" + text_rank.text;
			}

			string[] a = rankingdata.Split('\n');
			for (int i = 0; i < a.Length && i < 30; i++)
			{
				line_top[i].setData(i + 1, a[i].Split('\t'));
			}

			string[] b = rankingdataMy.Split('\n');
			int start1 = rank - 10;
			if (start1 < 1)
			{
				start1 = 1;
			}
			for (int i = 0; i < b.Length && i < 21; i++)
			{
				line_my[i].setData(start1 + i, b[i].Split('\t'));
			}
		}


		/// <summary>
		/// Does nothing unless a change is pending, so each state's Init runs once per entry.
		/// </summary>
		void sceneInit()
		{
			if (scene == nextScene)
			{
				return;
			}
			scene = nextScene;

			switch (scene)
			{
			case Scene.IN:
				inInit();
				break;
			case Scene.ADDSCORE:
				addscoreInit();
				break;
			case Scene.SENDINIT:
				sendinitInit();
				break;
			case Scene.RECEIVEWAIT:
				receivewaitInit();
				break;
			case Scene.SENDINIT2:
				sendinit2Init();
				break;
			case Scene.RECEIVEWAIT2:
				receivewait2Init();
				break;
			case Scene.SET:
				setInit();
				break;

			case Scene.RESULT:
				resultInit();
				break;
			case Scene.MERIT_INFO:
				merit_infoInit();
				break;
			case Scene.WAIT:
				waitwaitInit();
				break;
			case Scene.OUT:
				outInit();
				break;
			case Scene.END:
				endInit();
				break;
			default:
				break;
			}
		}


		void sceneLoop()
		{
			switch (scene)
			{
			case Scene.IN:
				inLoop();
				break;
			case Scene.ADDSCORE:
				addscoreLoop();
				break;
			case Scene.SENDINIT:
				sendinitLoop();
				break;
			case Scene.RECEIVEWAIT:
				receivewaitLoop();
				break;
			case Scene.SENDINIT2:
				sendinit2Loop();
				break;
			case Scene.RECEIVEWAIT2:
				receivewait2Loop();
				break;
			case Scene.SET:
				setLoop();
				break;

			case Scene.RESULT:
				resultLoop();
				break;
			case Scene.MERIT_INFO:
				merit_infoLoop();
				break;
			case Scene.WAIT:
				waitwaitLoop();
				break;
			case Scene.OUT:
				outLoop();
				break;
			case Scene.END:
				endLoop();
				break;
			default:
				break;
			}
		}


		////////////////////////////////
		// IN
		////////////////////////////////
		void inInit()
		{
			setWait(0.2f);
		}

		void inLoop()
		{
			if (isWaitEnd())
			{
				changeScene(Scene.ADDSCORE);
			}
		}

		////////////////////////////////
		// ADDSCORE
		////////////////////////////////
		int score_hold = 0;

		void addscoreInit()
		{
			// DateTime.MinValue marks an unset limit; it is stamped with the current time and
			// saved.
			if (gd.sd.rankData.limit_hour == System.DateTime.MinValue)
			{
				gd.sd.rankData.limit_hour = System.DateTime.Now;
				gd.save();
			}

			// Loading overlay shown during the network steps and destroyed in waitwaitInit.
			ob_loading = (GameObject)Instantiate(w.loadR("Prefabs/nowloading"));
			ob_loading.transform.SetParent(canvas.transform);
			ob_loading.transform.localPosition = Vector3.zero;
			ob_loading.transform.localScale = Vector3.one;
			ob_loading.SetActive(true);

			rCGI = new SimpleRanking();
			rCGI.init(gd, gd.sd.rankData, null);

			score_hold = 0;
			// si[0] is the highest level and si[1] the ID of the hero that holds it.
			int[] si = calcScore();
			// Submits only on improvement. With lastScore 40, a best level of 42 is sent, while 40
			// skips straight to fetching.
			if (si[0] > gd.sd.rankData.rankData[rankingIndex].lastScore)
			{
				score_hold = si[0];
				rCGI.rankingScoreAdd(rankingIndex, si[0], si[1], gd.sd);
			}
			else
			{
				changeScene(Scene.SENDINIT);
			}
		}

		void addscoreLoop()
		{
			// If addscoreInit already queued SENDINIT, no submit is in flight, so polling is
			// skipped for the extra frame.
			if (nextScene != Scene.ADDSCORE)
			{
				return;
			}
			SimpleRanking.Result res = rCGI.checkEnd();
			if (res != SimpleRanking.Result.NONE)
			{
				if (res == SimpleRanking.Result.OK)
				{
					Json j = rCGI.getDownData();
					int rank = j.getInt("rank");
					SimpleRankingData.RankingData rd = gd.sd.rankData.rankData[rankingIndex];
					// The previous rank and score move into lastRank and lastScore before the new
					// values are stored.
					rd.lastRank = rd.rank;
					rd.rank = rank;
					rd.lastScore = rd.score;
					rd.score = score_hold;
					rd.entryNum = j.getInt("num");

					try
					{
						// The "ddd" string is passed through w.hukugo with two GameData values and
						// split on tabs. Fields 1 and 2 must equal the returned rank and entry
						// count.
						string block = j.getStr("ddd");
						block = w.hukugo(block, GameData.getCakeK(), GameData.getCakeF());
						string[] fields = block.Split('\t');
						bool isNG = false;
						if (rank != int.Parse(fields[1]))
						{
							isNG = true;
						}
						if (rd.entryNum != int.Parse(fields[2]))
						{
							isNG = true;
						}

						string hash1 = string.Empty;
						// Hashes every non-empty field except the last, each followed by a tab,
						// and compares the result with the last field after both go through
						// hashToString. Any mismatch calls addCake with NET_RECEIVE.
						for (int i = 0; i < fields.Length - 1; i++)
						{
							if (fields[i].Trim().Length < 1)
							{
								continue;
							}

							hash1 = hash1 + fields[i] + "\t";
						}
						hash1 = MyWork.hash(hash1, GameData.getCakeS());
                        hash1 = hash1.Trim();

						string hash2 = fields[fields.Length - 1].Trim();

						hash1 = MyWork.hashToString(hash1);
						hash2 = MyWork.hashToString(hash2);

						if (!hash1.Equals(hash2))
						{
							isNG = true;
						}
						if (isNG)
						{
							gd.addCake(GameData.Cake.NET_RECEIVE);
						}
						// Non-zero fields 3, 4 and 5 add the NET_SEND and NET_SEND_HASH marks and
						// set gold_ng. A parse or index exception in this block skips the
						// remaining checks.
						if (int.Parse(fields[3]) > 0)
						{
							gd.addCake(GameData.Cake.NET_SEND);
						}
						if (int.Parse(fields[4]) > 0)
						{
							gd.addCake(GameData.Cake.NET_SEND_HASH);
						}
                        if (int.Parse(fields[5]) > 0)
                        {
                            gd.sd.gold_ng = true;
                        }
					}
					catch (System.Exception)
					{
					}

					// Any OK reply clears the error flag and saves, whatever the field checks
					// above found.
					rd.error = false;
					gd.save();
				}
				else
				{
					SimpleRankingData.RankingData rd = gd.sd.rankData.rankData[rankingIndex];
					rd.error = true;
					Debug.Log("error");
				}
				changeScene(Scene.SENDINIT);
			}
		}

		/// <summary>
		/// Returns the highest lv among non-null heroes and that hero's ID; on a tie the first one
		/// is kept. All-null input gives {0, 0}. memory_lv_isok is also called for every non-null
		/// hero.
		/// </summary>
		int[] calcScore()
		{
			int score = 0;
			int useCharaID = 0;

			for (int i = 0; i < gd.sd.brave.Length; i++)
			{
				BraveData bd = gd.sd.brave[i];
				if (bd == null)
				{
					continue;
				}

				if (bd.lv > score)
				{
					score = bd.lv;
					useCharaID = bd.ID;
				}
				gd.memory_lv_isok(bd);
			}

			return new int[] { score, useCharaID };
		}


		////////////////////////////////
		// SENDINIT
		////////////////////////////////
		void sendinitInit()
		{
			if (rCGI == null)
			{
				rCGI = new SimpleRanking();
				rCGI.init(gd, gd.sd.rankData, null);
			}
			// Requests ranks 1 to 30; receivewaitLoop polls for the reply.
			rCGI.rankingInfoGet(rankingIndex, 1, 30);
            changeScene(Scene.RECEIVEWAIT);
		}

		void sendinitLoop()
		{
		}


		////////////////////////////////
		// RECEIVEWAIT
		////////////////////////////////
		void receivewaitInit()
		{
		}

		void receivewaitLoop()
		{
			SimpleRanking.Result res = rCGI.checkEnd();
			if (res != SimpleRanking.Result.NONE)
			{
				if (res == SimpleRanking.Result.OK)
				{
					Json j = rCGI.getDownData();

					SimpleRankingData.RankingData rd = gd.sd.rankData.rankData[rankingIndex];
					// The reply's "top" text becomes rankingdata, which setData later splits into
					// rows.
					rd.rankingdata = j.getStr("top");
					rd.entryNum = j.getInt("num");
					rd.error = false;
				}
				else
				{
					SimpleRankingData.RankingData rd = gd.sd.rankData.rankData[rankingIndex];
					rd.error = true;
				}
				changeScene(Scene.SENDINIT2);
			}
		}

		////////////////////////////////
		// SENDINIT2
		////////////////////////////////
		void sendinit2Init()
		{
			// Requests rank-10 to rank+10; rank 25 asks for 15 to 35, matching the numbering in
			// setData.
			int start2 = gd.sd.rankData.rankData[rankingIndex].rank - 10;
			int end2 = gd.sd.rankData.rankData[rankingIndex].rank + 10;
			rCGI.rankingInfoGet(rankingIndex, start2, end2);

			changeScene(Scene.RECEIVEWAIT2);
		}

		void sendinit2Loop()
		{
		}


		////////////////////////////////
		// RECEIVEWAIT2
		////////////////////////////////
		void receivewait2Init()
		{
		}

		void receivewait2Loop()
		{
			SimpleRanking.Result res = rCGI.checkEnd();
			if (res != SimpleRanking.Result.NONE)
			{
				if (res == SimpleRanking.Result.OK)
				{
					Json j = rCGI.getDownData();

					SimpleRankingData.RankingData rd = gd.sd.rankData.rankData[rankingIndex];
					// The same "top" key is used here, but it is stored as the around-player rows.
					rd.rankingdataMy = j.getStr("top");
					rd.error = false;
				}
				else
				{
					SimpleRankingData.RankingData rd = gd.sd.rankData.rankData[rankingIndex];
					rd.error = true;
				}
				changeScene(Scene.SET);
			}
		}


		////////////////////////////////
		// SET
		////////////////////////////////
		void setInit()
		{
			SimpleRankingData.RankingData rd = gd.sd.rankData.rankData[rankingIndex];
			// Strings shorter than 10 characters or a zero entry count leave the placeholders in
			// place and go to WAIT.
			if (rd.rankingdata.Length < 10 || rd.rankingdataMy.Length < 10 || rd.entryNum < 1)
			{
				changeScene(Scene.WAIT);
				return;
			}

			// Indexes 0 and 1 use SCORE, index 2 uses TIME_HOUR, odd indexes from 3 use SCORE and
			// even ones from 4 use TIME.
			RankingWindowLine.ScoreType st = RankingWindowLine.ScoreType.NONE;
			if (rankingIndex < 2)
			{
				st = RankingWindowLine.ScoreType.SCORE;
			}
			else if (rankingIndex == 2)
			{
				st = RankingWindowLine.ScoreType.TIME_HOUR;
			}
			else if (rankingIndex % 2 == 1)
			{
				st = RankingWindowLine.ScoreType.SCORE;
			}
			else
			{
				st = RankingWindowLine.ScoreType.TIME;
			}

			setData(rd.entryNum, gd.sd.rankData.userName, st, rd.score, rd.rank, rd.rankingdata, rd.rankingdataMy);
			changeScene(Scene.RESULT);
		}

		void setLoop()
		{
		}


		void resultInit()
		{
			// Each check below goes to WAIT without a request: no score, a failed last request, or
			// a day string present while isOverTimeDay returns false (outside DEBUG).
			if (gd.sd.rankData.rankData[rankingIndex].score == 0)
			{
				if (!SaveData.english)
				{
					InfoWindow.makeOK("ランキング未参加のため順位報酬を獲得できませんでした！", transform.parent);
				}
				else
				{
					InfoWindow.makeOK("You can not get Ranking reward because not entry network ranking!", transform.parent);
				}
				changeScene(Scene.WAIT);
				return;
			}
			if (gd.sd.rankData.rankData[rankingIndex].error)
			{
				if (!SaveData.english)
				{
					InfoWindow.makeOK("通信エラーなどのため順位報酬を獲得できませんでした！", transform.parent);
				}
				else
				{
					InfoWindow.makeOK("You can not get Ranking reward because network error!", transform.parent);
				}
				changeScene(Scene.WAIT);
				return;
			}
			if (!GameData.DEBUG && gd.sd.rankData.rankData[rankingIndex].limit_lastday.Length > 0 && !w.isOverTimeDay(ref gd.sd.rankData.rankData[rankingIndex].limit_lastday))
			{
				gd.save();
				changeScene(Scene.WAIT);
				return;
			}
			// An empty day string is passed to isOverTimeDay once and saved, and the reward check
			// then continues.
			if (gd.sd.rankData.rankData[rankingIndex].limit_lastday.Length == 0)
			{
				w.isOverTimeDay(ref gd.sd.rankData.rankData[rankingIndex].limit_lastday);
				gd.save();
			}


			if (rCGI == null)
			{
				rCGI = new SimpleRanking();
				rCGI.init(gd, gd.sd.rankData, null);
			}
			// resultLoop polls this request.
			rCGI.rankingCheckResult();
		}

		void resultLoop()
		{
			if (nextScene != Scene.RESULT)
			{
				return;
			}

			SimpleRanking.Result res = rCGI.checkEnd();
			if (res != SimpleRanking.Result.NONE)
			{
				if (res == SimpleRanking.Result.OK)
				{
					Json j = rCGI.getDownData();
					int ok = j.getInt("rankresultok");
					// Gold is granted only when rankresultok is 0 or in DEBUG; failures still move
					// on to MERIT_INFO.
					if (ok == 0 || GameData.DEBUG)
					{
						makeRankResult();
					}
					else
					{
					}
				}
				else
				{
				}
				changeScene(Scene.MERIT_INFO);
			}
		}

		void makeRankResult()
		{
			SimpleRankingData.RankingData rd = gd.sd.rankData.rankData[rankingIndex];
			int entryNum = rd.entryNum;
			int rank = rd.rank;

			//報酬を設定する
			int gold = 0;
			// The formula works out to deviation minus rank, floored at 50. For example, 500
			// entries at rank 100 gives 400, and 5000 entries at rank 100 gives 900. A rank beyond
			// the capped count gives 50, and 10000 or more entries doubles the result.
			int deviation = entryNum;
			if (deviation > 1000)
			{
				deviation = 1000;
			}
			gold = (int)(1000f * (deviation / 1000f) * ((deviation - rank) / (float)deviation));
			if (gold < 50)
			{
				gold = 50;
			}
			if (entryNum >= 10000)
			{
				gold = gold * 2;
			}

			//ゴールド加算
			gd.addGold(gold);
			gd.save();
		
			//情報Window
			if (!SaveData.english)
			{
				InfoWindow.makeOK("順位報酬" + gold + "ｺﾞｰﾙﾄﾞ獲得！" + rank + "位！(一日一回:0時ﾘｾｯﾄ)", transform.parent);
			}
			else
			{
				InfoWindow.makeOK("Get " + gold + " gold! Rank " + rank + "! This is ranking reward. (Daily)", transform.parent);
			}
		}

		void merit_infoInit()
		{
			SimpleRankingData.RankingData rd = gd.sd.rankData.rankData[rankingIndex];
			int entryNum = rd.entryNum;
			// Every true flag from calcRankingMerit adds a line with its entry count and text, and
			// all lines are shown in one window.
			bool[] merits = gd.calcRankingMerit(entryNum);

			bool rankingMerit = false;
			for (int i = 0; i < merits.Length; i++)
			{
				if (merits[i])
				{
					rankingMerit = true;
					break;
				}
			}
			if (rankingMerit)
			{
				string t = string.Empty;
				for (int i = 0; i < merits.Length; i++)
				{
					if (merits[i])
					{
						if (!SaveData.english)
						{
							t = t + "[参加者" + gd.getRankingMeritEntryNum((GameData.RankingMerit)i) + "到達!]\n" + gd.getRankingMeritText((GameData.RankingMerit)i) + "\n";
						}
						else
						{
							t = t + "[" + gd.getRankingMeritEntryNum((GameData.RankingMerit)i) + "people!]\n" + gd.getRankingMeritText((GameData.RankingMerit)i) + "\n";
						}
					}
				}
				InfoWindow.makeOK(t, transform.parent);
			}
			changeScene(Scene.WAIT);
		}

		void merit_infoLoop()
		{
		}


		void waitwaitInit()
		{
			// WAIT is the only state where button_cancel acts.
			if (ob_loading != null)
			{
				Destroy(ob_loading);
			}
		}

		void waitwaitLoop()
		{
		}





		////////////////////////////////
		// OUT
		////////////////////////////////
		void outInit()
		{
			// Enables the fade effect, then waits 0.2 s before END destroys the window.
			ef_out.enabled = true;
			setWait(0.2f);
		}

		void outLoop()
		{
			if (isWaitEnd())
			{
				changeScene(Scene.END);
			}
		}

		////////////////////////////////
		// END
		////////////////////////////////
		void endInit()
		{
			Destroy(gameObject);
		}

		void endLoop()
		{
		}

		/// <summary>
		/// ボタン
		/// </summary>
		public void button_cancel()
		{
			// Ignored outside WAIT, so cancel cannot cut into the network steps.
			if (scene != Scene.WAIT)
			{
				return;
			}
			gd.seCancel();

			changeScene(Scene.OUT);
		}
	}
}
