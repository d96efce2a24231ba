/*
 * Drives quests end to end on a freshly built home scene. Sure and SetCell edit rows of the quest
 * table in memory, and Cards replaces the board's quest list and runs frames until the cards are
 * built. Each test then taps or drags a card, runs more frames, and checks the saved counters,
 * level, progress, items and HUD texts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class QuestTests
{
	/// <summary>A quest that always succeeds.</summary>
	static void Sure(GameData gd, int id)
	{
		// A success of 100 and a needed level of 0 make the roll succeed whatever the brave's
		// level; the failure test uses -100 in the same way.
		SetCell(gd.lib_q, id, QuestDataLib.Para.SUCCESS, "100");
		SetCell(gd.lib_q, id, QuestDataLib.Para.NEEDLEVEL, "0");
	}

	static void SetCell(MyDataLib lib, int id, System.Enum column, string value)
	{
		// Rows are the first dimension. Every row whose first column equals the ID as text is
		// written, and an ID with no row changes nothing.
		for (int i = 0; i < lib.data.GetLength(0); i++)
		{
			// The enum value's number is used as the column index.
			if (lib.data[i, 0] == "" + id) lib.data[i, System.Convert.ToInt32(column)] = value;
		}
	}

	/// <summary>The board holding just these quests, their cards come in.</summary>
	static QuestWindow[] Cards(GameData gd, params int[] ids)
	{
		// questHave is replaced outright and its maximum set to its count, so the board is asked
		// for exactly these quests.
		gd.sd.questHave.Clear();
		gd.sd.questHave.AddRange(ids);
		gd.sd.questNumMax = ids.Length;
		// Forty frames give the board time to build and activate its cards.
		Scene.Frames(40);
		QuestWindow[] cards = HomeScene.Find("CanvasHome/QuestCtr").transform.Cast<Transform>().Select(t => t.GetComponent<QuestWindow>()).ToArray();
		// Results follow the order of ids, one active card each; First throws if a quest got no
		// active card.
		return ids.Select(id => cards.First(c => c.ID == id && c.gameObject.activeSelf)).ToArray();
	}

	[Fact]
	public void ATappedCardRollsPaysOutAndGoes()
	{
		GameData gd = Scene.New();
		Sure(gd, 4);
		QuestWindow card = Cards(gd, 4)[0];
		Assert.Equal("Over the mo\nuntain path\n", card.text_title.text);
		card.tap();
		// Zeroing the maximum lets the later checks expect questHave to end up empty once the card
		// leaves.
		gd.sd.questNumMax = 0;
		Scene.Frames(200);
		// UnityEngine.Object equality reports a destroyed object as null, so this checks that the
		// card was destroyed.
		Assert.True(card == null);
		// From a new game at level 1 and progress 0, the success leaves level 4 and progress 5.
		Assert.Equal(4, gd.getLv());
		Assert.Equal(5, gd.getSindo());
		Assert.Equal(2, gd.getBraveData().items.Single().ID);
		Assert.Equal(1, gd.sd.questData[4].successNum);
		Assert.Empty(gd.sd.questHave);
		// The castle text shows 200 minus 5 as 195, and the map bar fills 5 of 200.
		Assert.Equal("Lv4", Scene.Text("CanvasHome/HUD/LvCtr"));
		Assert.Equal("Devil lord Castle 195", Scene.Text("CanvasHome/HUD/MaoBarCtr"));
		Assert.Equal(5f / 200, Scene.Find<UnityEngine.UI.Image>("CanvasHome/HUD/MapWalk").fillAmount);
		// Rebuilding the scene from the save shows the result was written out.
		Assert.Equal(4, Scene.Build().getLv());
	}

	[Fact]
	public void SuccessFallsAndDangerRisesUnderTheNeededLevel()
	{
		GameData gd = Scene.New();
		QuestWindow card = Cards(gd, 4)[0];
		// At level 1, below the needed level, the card shows success 15 and danger 84.
		Assert.Equal("15", card.text_success.text);
		Assert.Equal("84", card.text_danger.text);
		// Level 1 plus 4 reaches the needed level 5 passed below, where both rates come back
		// unchanged at 75 and 20.
		gd.addLv(4);
		Assert.Equal(75, gd.getQuestSuccessPer(75, 5));
		Assert.Equal(20, gd.getQuestDangerPer(20, 5));
	}

	[Fact]
	public void AFailurePaysNothing()
	{
		GameData gd = Scene.New();
		// A success of -100 forces failure; the challenge and failure counts still rise.
		SetCell(gd.lib_q, 4, QuestDataLib.Para.SUCCESS, "-100");
		QuestWindow card = Cards(gd, 4)[0];
		card.tap();
		Scene.Frames(200);
		Assert.Equal(1, gd.getLv());
		Assert.Equal(0, gd.getSindo());
		Assert.Empty(gd.getBraveData().items);
		Assert.Equal(1, gd.sd.questData[4].failureNum);
		Assert.Equal(1, gd.sd.questData[4].challengeNum);
	}

	[Fact]
	public void ReachingAnUnbeatenBossLocksProgressQuestsAndRoundsDown()
	{
		GameData gd = Scene.New();
		// Starting at progress 8, the success would carry past the unbeaten boss at 10, so
		// progress stops at 10 and the lock is set.
		gd.sd.sindo = 8;
		Sure(gd, 3);
		QuestWindow[] cards = Cards(gd, 3, 12);
		cards[0].tap();
		Scene.Frames(200);
		Assert.True(gd.sd.questSindoLock);
		Assert.Equal(10, gd.getSindo());
		// Quest 12 is taken off the board, and every quest left on it gives no progress.
		Assert.True(cards[1] == null);
		Assert.All(gd.sd.questHave, id => Assert.Equal(0, gd.lib_q.get(id, QuestDataLib.Para.GETSINDO)));
	}

	[Fact]
	public void BeatingABossUnlocksProgressQuests()
	{
		GameData gd = Scene.New();
		gd.sd.sindo = 10;
		// The lock is set by hand, so beating boss quest 20 can be seen to clear it and mark the
		// first boss kill.
		gd.sd.questSindoLock = true;
		Sure(gd, 20);
		Cards(gd, 20)[0].tap();
		Scene.Frames(200);
		Assert.False(gd.sd.questSindoLock);
		Assert.True(gd.sd.questBossKill[0]);
	}

	[Fact]
	public void HiddenBossConditionsAreTold()
	{
		GameData gd = Scene.New();
		Sure(gd, 411);
		Sure(gd, 428);
		// Quests 422 to 427 count as succeeded once each before quests 411 and 428 are tapped.
		for (int id = 422; id < 428; id++) gd.sd.questData[id].successNum = 1;
		QuestWindow[] cards = Cards(gd, 411, 428);
		cards[0].tap();
		Scene.Frames(2);
		Assert.True(gd.sd.daimao_questComp);
		Assert.Contains("Deep devil lord", Scene.Text("CanvasHome/InfoWindow"));
		Assert.False(gd.sd.aoryu_questComp);
		cards[1].tap();
		Scene.Frames(2);
		Assert.True(gd.sd.aoryu_questComp);
		Assert.Contains("Aoryu", Scene.Text("CanvasHome/InfoWindow#2"));
	}

	[Fact]
	public void ABossCardSwitchesToTheBattleOrTellsTheBraveIsDown()
	{
		GameData gd = Scene.New();
		QuestWindow card = Cards(gd, 30)[0];
		// With HP at zero the tap only shows a message; the card and the quest stay.
		gd.getBraveData().cData.setPara(CharacterData.Para.HP, 0);
		card.tap();
		Scene.Frames(2);
		Assert.Equal("Brave is dead. So can not challenge...", Scene.Text("CanvasHome/InfoWindow"));
		Assert.True(card != null);
		Assert.Contains(30, gd.sd.questHave);
		// With HP back, the tap chooses the MAO battle for quest 30, counts a challenge and
		// removes the card.
		gd.getBraveData().cData.setPara(CharacterData.Para.HP, 10);
		card.tap();
		Scene.Frames(2);
		Assert.Equal(GameMain.Scene.BATTLE, GameMain.nextScene);
		Assert.Equal(Battle.Battle.Mode.MAO, GameMain.battleMode);
		Assert.Equal(30, GameMain.battleQuestID);
		Assert.True(card == null);
		Assert.Equal(1, gd.sd.questData[30].challengeNum);
	}

	[Fact]
	public void ACardDraggedOffTheScreenGlidesFadesAndLeaves()
	{
		GameData gd = Scene.New();
		QuestWindow card = Cards(gd, 1)[0];
		card.transform.localPosition = new Vector3(150, 0, 0);
		// The pointer starts 10 pixels right of and above the card's centre, with the card 150
		// right of the screen centre.
		Input.mousePosition = new Vector3(150 + Screen.width / 2 + 10, Screen.height / 2 + 10, 0);
		card.dragBasePosSet();
		// Six steps of 20 pixels drag the card 120 pixels to the right.
		for (int i = 0; i < 6; i++)
		{
			Input.mousePosition = Input.mousePosition + new Vector3(20, 0, 0);
			card.drag();
			Scene.Frames(1);
		}
		float released = card.transform.position.x;
		// After release the inertia keeps it moving right, so x after five frames exceeds x at
		// release.
		card.dragEnd();
		card.dragSetInertia();
		Scene.Frames(5);
		Assert.True(card.transform.position.x > released);
		gd.sd.questNumMax = 0;
		// Ninety frames let the card fade and go, and its quest leaves questHave.
		Scene.Frames(90);
		Assert.True(card == null);
		Assert.DoesNotContain(1, gd.sd.questHave);
	}
}
