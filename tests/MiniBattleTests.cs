/*
 * Tests the mini battle tower window end to end. Tower writes a tower into the save data with one
 * monster on every floor playing fixed hands, opens the window and steps frames until it awaits a
 * command. Command presses a button and steps until the window is ready again, closed, or shows
 * the next-floor or box buttons. The asserts read the on-screen texts and the save data, so HP,
 * gold and floor numbers depend on the level, stats and tables each test sets.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Te = MiniBattle.Te;

public class MiniBattleTests
{
	/// <summary>A tower whose every floor holds that monster playing those hands, no boxes or
	/// mimics; the window opened at that floor, the help seen, the first command awaited.</summary>
	static MiniBattle Tower(GameData gd, int floor, int monster, Te[] hands, int lv)
	{
		gd.addLv(lv - 1);
		gd.getBraveData().cData.setPara(CharacterData.Para.HP, 9999);
		gd.getBraveData().cData.enableLvToPara();
		MiniBattleSaveData t = new MiniBattleSaveData();
		for (int i = 0; i < MiniBattle.MAXF; i++) t.monsterF[i] = monster;
		// Entry 53 gets the same MonsterData object as the chosen monster; te_type lists each
		// distinct hand once.
		t.monsterD[monster] = t.monsterD[53] = new MiniBattleSaveData.MonsterData { te_type = hands.Distinct().ToArray(), te = hands };
		gd.sd.minib_data = t;
		gd.sd.minib_new = false;
		gd.sd.minib_firstHelp = true;
		gd.sd.minib_f = floor;
		MiniBattle mb = HomeScene.Open("minibattle").GetComponent<MiniBattle>();
		Scene.Until(() => Ready(mb));
		return mb;
	}

	static bool Ready(MiniBattle mb) { return mb.ani_command.state == "wait"; }

	static void Command(MiniBattle mb, int x)
	{
		mb.buttonCommand(x);
		// mb == null holds once the window is destroyed, since a destroyed Object compares equal
		// to null; the box and next-floor checks stop the wait after a win, when no command is
		// awaited.
		Scene.Until(() => mb == null || Ready(mb) || mb.ob_buttonSet_nextFloor.activeSelf || mb.ob_buttonSet_box.activeSelf);
	}

	static string EnemyHp(MiniBattle mb) { return mb.gauge_enemy.text_num.text; }

	[Fact]
	public void WinningAFloorPaysAndClimbs()
	{
		GameData gd = Scene.New();
		MiniBattle mb = Tower(gd, 1, 11, new[] { Te.MAGIC }, 10);
		Assert.Equal("Slime", mb.text_hpbar_enemy.text);
		Assert.Equal("1F", mb.topbar.text_floor.text);
		Command(mb, 0);
		Assert.True(mb.ob_buttonSet_nextFloor.activeSelf);
		Assert.Equal(101, gd.sd.gold);
		Assert.Equal(2, gd.sd.minib_f);
		mb.button_next_up();
		Scene.Until(() => Ready(mb));
		Assert.Equal("2F", mb.topbar.text_floor.text);
		Command(mb, 4);
		// The window must close after command 4, and floor 2 must still be in the save that
		// Scene.Build gives.
		Scene.Until(() => mb == null, false);
		Assert.Equal(2, Scene.Build().sd.minib_f);
	}

	[Fact]
	public void DrawsRaiseThePowerLossesLeadToTheSpecial()
	{
		GameData gd = Scene.New();
		MiniBattle mb = Tower(gd, 20, 2, new[] { Te.ATTACK }, 10);
		CharacterData brave = gd.getBraveData().cData;
		brave.setPara(CharacterData.Para.HP, 70);
		Assert.Equal("180/180", EnemyHp(mb));
		// The enemy only plays ATTACK: after two command 0 draws the power reads x2, then command
		// 1 takes 50 (180 to 130) and puts the power back to x1.
		Command(mb, 0);
		Command(mb, 0);
		Assert.Equal("Power x2", mb.text_hpbar_bravepower.text);
		Command(mb, 1);
		Assert.Equal("130/180", EnemyHp(mb));
		Assert.Equal("Power x1", mb.text_hpbar_bravepower.text);
		// Three command 2 losses bring HP from 70 to 4, and only then does the special button turn
		// interactable; the special, command 3, takes 125 (130 to 5) and turns it off again.
		Command(mb, 2);
		Command(mb, 2);
		Assert.False(mb.button_hissatu.interactable);
		Command(mb, 2);
		Assert.Equal(4, brave.getHp());
		Assert.Equal("4/70", mb.gauge_brave.text_num.text);
		Assert.True(mb.button_hissatu.interactable);
		Command(mb, 3);
		Assert.Equal("5/180", EnemyHp(mb));
		Assert.False(mb.button_hissatu.interactable);
		Command(mb, 2);
		Scene.Until(() => mb == null);
		Assert.Equal(0, brave.getHp());
	}

	[Fact]
	public void ACriticalHitDoublesTheDamage()
	{
		GameData gd = Scene.New();
		gd.lib_b.data[0, (int)BraveDataLib.Para.MINIBATTLE_CRITICAL] = "90";
		MiniBattle mb = Tower(gd, 20, 2, new[] { Te.MAGIC }, 10);
		Command(mb, 0);
		Assert.Equal("130/180", EnemyHp(mb));
	}

	[Fact]
	public void ANewTowerMakesEachMonstersHandsByItsTable()
	{
		GameData gd = Scene.New();
		gd.sd.minib_firstHelp = true;
		HomeScene.Open("minibattle");
		Scene.Frames(1);
		MiniBattleSaveData t = gd.sd.minib_data;
		Assert.False(gd.sd.minib_new);
		// Index 49 must hold monster 5; indices ending in 9 are left out of the check that the
		// rest hold ids above 10 other than 53.
		Assert.Equal(5, t.monsterF[49]);
		Assert.All(t.monsterF.Where((id, i) => i % 10 != 9), id => Assert.True(id > 10 && id != 53));
		Te[] goblin = t.monsterD[13].te;
		Assert.Equal(4, goblin.Length);
		for (int i = 1; i < 4; i++) Assert.NotEqual(goblin[i - 1], goblin[i]);
		Te[] frog = t.monsterD[14].te;
		Assert.True(frog[0] == frog[1] && frog[2] == frog[3] && frog[1] != frog[2]);
		Assert.Equal(2, t.monsterD[3].te.Count(x => x == Te.RANDOM3));
		Assert.Equal(1, t.monsterD[4].te.Count(x => x == Te.RANDOM2));
		Assert.Single(t.monsterD[11].te_type);
		Ordered(t);
		// A second, separately built tower is checked too, so the order holds for more than one
		// build.
		gd = Scene.New();
		gd.sd.minib_firstHelp = true;
		HomeScene.Open("minibattle");
		Scene.Frames(1);
		Ordered(gd.sd.minib_data);
	}

	/// <summary>The three-hand tables in order step through all three hands, up (Witch, Black
	/// dragon, Confusing mage) or down (Hydra, Werewolf), past the random slots.</summary>
	static void Ordered(MiniBattleSaveData t)
	{
		foreach (var (id, step) in new[] { (5, 1), (9, 1), (17, 1), (7, 2), (19, 2) })
		{
			Te[] te = t.monsterD[id].te;
			// Only neighbours that are both hands up to MAGIC and differ are checked; step 1 goes
			// 0, 1, 2, 0, and step 2 goes 0, 2, 1, 0, since (2 + 2) % 3 is 1.
			for (int i = 1; i < te.Length; i++)
				if (te[i - 1] <= Te.MAGIC && te[i] <= Te.MAGIC && te[i - 1] != te[i])
					Assert.Equal((Te)(((int)te[i - 1] + step) % 3), te[i]);
		}
	}

	[Fact]
	public void AnEnemysRecoveryRaisesItsHp()
	{
		GameData gd = Scene.New();
		MiniBattle mb = Tower(gd, 20, 14, new[] { Te.GUARD }, 10);
		Command(mb, 2);
		// Command 1 repeats, at most 60 times, while HP stays at 65/90; the first change must be a
		// rise of 13, to 78/90.
		for (int i = 0; i < 60 && EnemyHp(mb) == "65/90"; i++) Command(mb, 1);
		Assert.Equal("78/90", EnemyHp(mb));
	}

	[Fact]
	public void Floor50AndFloor100HaveTheirOwnWins()
	{
		GameData gd = Scene.New();
		MiniBattle mb = Tower(gd, 50, 11, new[] { Te.MAGIC }, 300);
		Command(mb, 0);
		Assert.True(gd.sd.minib_clear50);
		Assert.Equal(51, gd.sd.minib_f);
		Assert.Equal(150, gd.sd.gold);

		gd = Scene.New();
		mb = Tower(gd, 100, 11, new[] { Te.MAGIC }, 300);
		mb.buttonCommand(0);
		// This waits on the message text rather than Command's conditions; the floor 100 win
		// leaves minib_f at 100, while the floor 50 win moved it to 51.
		Scene.Until(() => mb.textw.text.text.Contains("[ levewarri ]"));
		Assert.True(gd.sd.minib_clear);
		Assert.True(gd.sd.ango[4]);
		Assert.Equal(100, gd.sd.minib_f);
		Scene.Until(() => mb == null);
	}

	[Fact]
	public void AMimicFightPaysMoreAndDoesNotClimb()
	{
		GameData gd = Scene.New();
		MiniBattle mb = Tower(gd, 3, 11, new[] { Te.MAGIC }, 50);
		gd.sd.minib_data.monsterMimicF[2] = true;
		Command(mb, 0);
		Assert.True(mb.ob_box.activeSelf);
		mb.button_box_open();
		Scene.Until(() => Ready(mb));
		Assert.Equal("Mimic", mb.text_hpbar_enemy.text);
		Command(mb, 0);
		Assert.True(mb.ob_buttonSet_nextFloor.activeSelf);
		Assert.Equal(4, gd.sd.minib_f);
		// 103 after the floor 3 win plus 156 from the mimic, with the floor moved only once, to 4.
		Assert.Equal(103 + 156, gd.sd.gold);
	}
}
