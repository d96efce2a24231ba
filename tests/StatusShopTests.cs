/*
 * Checks the status window's pages, its box mode for a stored brave, and the shop rows, each on a
 * new home scene. PageNext presses the window's next button and runs one frame; a press past the
 * last page closes the window. A name typed on the first page is kept when the window closes. Box
 * mode shows two pages and renames only the brave it was given.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StatusShopTests
{
	static void PageNext() { HomeScene.Find("CanvasHome/status").GetComponent<ParaWindow.ParaWindow>().button_pageNext(); Scene.Frames(1); }

	[Fact]
	public void TheStatusWindowPagesThroughAndSavesARename()
	{
		GameData gd = Scene.New();
		gd.addItem(2);
		gd.addItem(2);
		// Orb index 4 appears as Orb#5 with x3.
		gd.sd.home_orb[4] = 3;
		// With the first merit set, its line is shown and the next is still locked.
		gd.sd.rankingMerit[0] = true;
		HomeScene.Open("status");
		Scene.Frames(2);
		Assert.Equal("Brave", Scene.Find<InputField>("CanvasHome/status/Page1/Input_name").text);
		Assert.Equal("Lv:1\nHp:25/25\n力:7\n守:4\n早:4\n", Scene.Text("CanvasHome/status/Page1/Text_para"));
		Assert.Equal("Quest success +5%\n", Scene.Text("CanvasHome/status/Page1/Text_ability"));
		Assert.Equal("Devil lord Castle 200", Scene.Text("CanvasHome/status/Page1/Text_mao"));
		Scene.Find<InputField>("CanvasHome/status/Page1/Input_name").text = "Hero";
		PageNext();
		Assert.Equal("Iron swordx2\n", Scene.Text("CanvasHome/status/Page2/Text"));
		PageNext();
		Assert.Equal("x3", Scene.Text("CanvasHome/status/Page3/Orb#5/Text_num"));
		Assert.Equal("Quest success probability +3%", Scene.Text("CanvasHome/status/Page3/Orb#5/Text_des"));
		PageNext();
		Assert.StartsWith("Getting Lv in Quest +10%\n?????:Unlock by 10 people\n", Scene.Text("CanvasHome/status/Page4/Text"));
		// A fifth press closes the window; the new name shows on the home screen and survives a
		// rebuild.
		PageNext();
		Assert.Null(GameObject.Find("status"));
		Assert.Equal("Hero", Scene.Text("CanvasHome/Brave/Text_name"));
		gd = Scene.Build();
		Assert.Equal("Hero", gd.getBraveData().cData.nameMemo);
	}

	[Fact]
	public void BoxModeShowsTheChosenBraveOnTwoPagesAndRenamesOnlyIt()
	{
		GameData gd = Scene.New("ja_JP.UTF-8");
		BraveData girl = new BraveData { ID = 1001, lv = 7, cData = new CharacterData { nameMemo = "Mia" } };
		girl.cData.setPara(CharacterData.Para.LV, 7);
		gd.sd.brave[1] = girl;
		Scene.Frames(1);
		// setBoxMode(1) points the window at brave[1], so its level 7 and its own abilities are
		// shown, with no castle text.
		HomeScene.Open("status").GetComponent<ParaWindow.ParaWindow>().setBoxMode(1);
		Scene.Frames(1);
		Assert.StartsWith("Lv:7", Scene.Text("CanvasHome/status/Page1/Text_para"));
		Assert.Equal("クエスト成功率+10%\nミニバトルのクリティカル+5%\n", Scene.Text("CanvasHome/status/Page1/Text_ability"));
		Assert.Equal(string.Empty, Scene.Text("CanvasHome/status/Page1/Text_mao"));
		Scene.Find<InputField>("CanvasHome/status/Page1/Input_name").text = "Lea";
		// In box mode two presses close the window. Only brave[1] is renamed, the main brave keeps
		// its default name, and boxmode is cleared.
		PageNext();
		PageNext();
		Assert.Null(GameObject.Find("status"));
		Assert.Equal("Lea", gd.sd.brave[1].cData.nameMemo);
		Assert.Equal("勇者", gd.getBraveData().cData.nameMemo);
		Assert.Equal("勇者", Scene.Text("CanvasHome/Brave/Text_name"));
		Assert.False(ParaWindow.ParaWindow.boxmode);
	}

	[Fact]
	public void ShopRowsShowPricesAndCounts()
	{
		GameData gd = Scene.New("ja_JP.UTF-8");
		// Orb index 1 shows on ItemBar#2 as 3 of 10, index 2 holding 10 shows dashes for its
		// price, and index 7 shows its count as 99999.
		gd.sd.home_orb[1] = 3;
		gd.sd.home_orb[2] = 10;
		gd.sd.home_orb[7] = 123456;
		HomeScene.Open("shop");
		Scene.Frames(1);
		Assert.Equal("1000", Scene.Text("CanvasHome/shop/ItemBar#1/Text_gold"));
		Assert.Equal("4000", Scene.Text("CanvasHome/shop/ItemBar#2/Text_gold"));
		Assert.Equal("所持数3/10", Scene.Text("CanvasHome/shop/ItemBar#2/Text_num"));
		Assert.Equal("-----", Scene.Text("CanvasHome/shop/ItemBar#3/Text_gold"));
		Assert.Equal("500", Scene.Text("CanvasHome/shop/ItemBar#8/Text_gold"));
		Assert.Equal("購入数99999", Scene.Text("CanvasHome/shop/ItemBar#8/Text_num"));
		Assert.Equal("1500", Scene.Text("CanvasHome/shop/ItemBar#10/Text_gold"));

		Shop.ItemBar bar = Scene.Find<Shop.ItemBar>("CanvasHome/shop/ItemBar#1");
		Image img = bar.GetComponent<Image>();
		// Blinking changes the bar's colour over frames; blinkOff puts white back at once.
		bar.blinkOn();
		Scene.Frames(10);
		Assert.NotEqual(Color.white, img.color);
		bar.blinkOff();
		Assert.Equal(Color.white, img.color);
	}
}
