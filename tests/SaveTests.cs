/*
 * Checks that a new game is saved and reloaded by rebuilding the scene in the same save folder. It
 * also checks that the brave's HP returns with elapsed time and that a level set around the game's
 * own methods is marked.
 */
using System;
using UnityEngine;
using Xunit;

public class SaveTests
{
	[Fact]
	public void ANewGameIsSavedAndTheNextStartCarriesOn()
	{
		GameData gd = Scene.New();
		Assert.Equal(1, gd.getLv());
		Assert.Equal("Brave", gd.getBraveData().cData.nameMemo);
		Assert.All(gd.sd.questData, q => Assert.NotNull(q));
		Scene.Frames(2);
		gd.addGold(123);
		gd.addLv(4);
		gd.addSindo(7);
		gd.sd.questData[3].successNum = 2;
		gd.save();
		int[] quests = gd.sd.questHave.ToArray();
		Assert.Equal(gd.sd.questNumMax, quests.Length);

		// Build keeps the save folder that New chose, so it loads what save wrote.
		gd = Scene.Build();
		Scene.Frames(2);
		Assert.Equal(123, gd.sd.gold);
		Assert.Equal(5, gd.getLv());
		Assert.Equal(7, gd.getSindo());
		Assert.Equal(2, gd.sd.questData[3].successNum);
		Assert.Equal(quests, gd.sd.questHave.ToArray());
		Assert.Equal("Lv5", Scene.Text("CanvasHome/HUD/LvCtr"));
		Assert.Equal("Devil lord Castle 193", Scene.Text("CanvasHome/HUD/MaoBarCtr"));
	}

	[Fact]
	public void TheBravesHpComesBackWithTime()
	{
		GameData gd = Scene.New();
		CharacterData cd = gd.getBraveData().cData;
		cd.setPara(CharacterData.Para.HP, 1);
		// With HP 1 and 3.5 recovery periods elapsed, HP becomes 4, so only whole periods count.
		gd.sd.braveHpTime = DateTime.Now.AddSeconds(-GameData.HP_RECOVER_TIME * 3.5);
		Scene.Frames(1);
		Assert.Equal(4, cd.getHp());
		// A day ago recovers to HPMAX and no further.
		gd.sd.braveHpTime = DateTime.Now.AddDays(-1);
		Scene.Frames(1);
		Assert.Equal(cd.getPara(CharacterData.Para.HPMAX), cd.getHp());
	}

	[Fact]
	public void TheLevelCheckMarksALevelTheGameDidNotSet()
	{
		MyLibrary.SecurityNumber n = new MyLibrary.SecurityNumber();
		n.setInt(305);
		Assert.Equal(305, n.getInt());
		GameData gd = Scene.New();
		gd.addLv(9);
		Assert.True(gd.memory_lv_isok(gd.getBraveData()));
		// Setting lv directly, not through addLv, fails the check and sets the MEMORY_LV mark.
		gd.getBraveData().lv = 99;
		Assert.False(gd.memory_lv_isok(gd.getBraveData()));
		Assert.Equal(1, gd.sd.luck[(int)GameData.Cake.MEMORY_LV]);
	}
}
