/*
 * Tests the effect scripts on the home canvas's effects window. Each test opens the window in a
 * fresh scene, runs a set number of frames, then reads what those scripts drive: text, colour,
 * alpha, position, child count, or whether the object is gone. The frame counts are the timing the
 * checks rely on, so changing an effect's speed moves them. Application.platform is static and
 * shared by all tests, so the one test that changes it restores it before asserting.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectsTests
{
	/// <summary>The effects window opened on the home canvas, its scripts started.</summary>
	static void Open()
	{
		Scene.New();
		HomeScene.Open("effects");
		Scene.Frames(1);
	}
	static T Get<T>(string name) { return Scene.Find<T>("CanvasHome/effects/" + name); }
	/// <summary>
	/// GameObject.Find skips an object that is inactive or under an inactive one, and a destroyed
	/// object leaves the scene's lists at the end of its frame, so Gone is true for a hidden object
	/// as well as a destroyed one.
	/// </summary>
	static bool Gone(string name) { return GameObject.Find(name) == null; }

	[Fact]
	public void UITextJpOrEnFollowsTheLanguageAndTheSharedFontSize()
	{
		Open();
		Text t = Get<Text>("JpOrEn");
		Assert.Equal("Hello", t.text);
		// The language switch only has to show within 200 frames, not on the very next one.
		SaveData.english = false;
		Scene.Frames(200);
		Assert.Equal("こんにちは", t.text);
		UITextJpOrEn.addFontSize(4);
		Scene.Frames(1);
		Assert.Equal(18, t.fontSize);
		UITextJpOrEn.resetFontSize();
		Scene.Frames(1);
		Assert.Equal(14, t.fontSize);
	}

	[Fact]
	public void DungeonDamageShowsTheNumber()
	{
		Open();
		Get<DungeonDamage>("Damage").init(27);
		Assert.Equal("27", Get<Text>("Damage").text);
	}

	[Fact]
	public void UIImageEffectAnimeCyclesTheSheetsFrames()
	{
		Open();
		Image img = Get<Image>("Anime");
		// shown starts with the sprite name's last character and gains a character only when the
		// frame's differs from shown's last, so "01230" means frames 0 to 3 played and the sheet
		// wrapped back to 0 within 70 frames.
		string shown = img.sprite.name.Substring(img.sprite.name.Length - 1);
		for (int i = 0; i < 70; i++)
		{
			Scene.Frames(1);
			string frame = img.sprite.name.Substring(img.sprite.name.Length - 1);
			if (!shown.EndsWith(frame)) shown += frame;
		}
		Assert.Equal("01230", shown);
	}

	[Fact]
	public void ParticleSwordSlidesBackThenGoes()
	{
		Open();
		Transform t = Get<Transform>("Sword");
		Scene.Frames(11);
		Assert.Equal(0f, t.position.z);
		Scene.Frames(20);
		Assert.True(t.position.z < -2);
		Scene.Frames(45);
		Assert.True(Gone("Sword"));
	}

	[Fact]
	public void ParticleDagekiSpawnsHitsThenGoes()
	{
		Open();
		Transform t = Get<Transform>("Dageki");
		Scene.Frames(40);
		// Five spawned hits plus one other child; a clone is named after its source with "(Clone)"
		// added, which is what FindChild matches here.
		Assert.Equal(1 + 5, t.childCount);
		Assert.True(t.FindChild("Hit(Clone)").FindChild("Spark").gameObject.activeSelf);
		Scene.Frames(80);
		Assert.True(Gone("Dageki"));
	}

	[Fact]
	public void UIImageEffectBlinkColorMovesToItsColourStopsBackAndPlaysAgain()
	{
		Open();
		UIImageEffectBlinkColor blink = Get<UIImageEffectBlinkColor>("BlinkColor");
		Image img = Get<Image>("BlinkColor");
		Scene.Frames(9);
		Assert.Equal(1f, img.color.r);
		Assert.InRange(img.color.g, 0.35f, 0.65f);
		// least starts at 1 and must reach exactly 0 in frames 10 to 19, the far end of the swing,
		// before green is midway again 9 frames later.
		float least = 1;
		for (int i = 0; i < 10; i++)
		{
			Scene.Frames(1);
			least = System.Math.Min(least, img.color.g);
		}
		Assert.Equal(0f, least);
		Scene.Frames(9);
		Assert.InRange(img.color.g, 0.35f, 0.65f);
		blink.stop();
		Scene.Frames(5);
		Assert.Equal(Color.white, img.color);
		blink.play();
		Scene.Frames(5);
		Assert.True(img.color.g < 1);
	}

	[Fact]
	public void UITextEffectBlinkTogglesTheText()
	{
		Open();
		Text t = Get<Text>("TextBlink");
		Scene.Frames(17);
		Assert.False(t.enabled);
		Scene.Frames(18);
		Assert.True(t.enabled);
	}

	[Fact]
	public void UIEffectBlinkFadesTheAlphaOutAndIn()
	{
		Open();
		CanvasGroup g = Get<CanvasGroup>("Blink");
		Scene.Frames(29);
		Assert.InRange(g.alpha, 0.35f, 0.65f);
		Scene.Frames(60);
		Assert.InRange(g.alpha, 0.35f, 0.65f);
	}

	[Fact]
	public void UIImageEffectBlinkPingPongsTheAlpha()
	{
		Open();
		Image img = Get<Image>("ImageBlink");
		Scene.Frames(30);
		Assert.InRange(img.color.a, 0.35f, 0.65f);
		Scene.Frames(60);
		Assert.InRange(img.color.a, 0.35f, 0.65f);
		Assert.Equal(1f, img.color.r);
	}

	[Fact]
	public void BoundDropsBouncesAndGoes()
	{
		Open();
		RectTransform r = Get<RectTransform>("Bound");
		// lowest starts at 0, and highest is recorded only once lowest has hit -7, so highest > -7
		// shows the object rose again after landing.
		float lowest = 0, highest = -100;
		for (int i = 0; i < 50; i++)
		{
			Scene.Frames(1);
			lowest = System.Math.Min(lowest, r.anchoredPosition.y);
			if (lowest == -7) highest = System.Math.Max(highest, r.anchoredPosition.y);
		}
		Assert.Equal(-7, lowest);
		Assert.True(highest > -7);
		Scene.Frames(20);
		Assert.True(Gone("Bound"));
	}

	[Fact]
	public void OutLineBlinkColorSwingsTheOutline()
	{
		Open();
		Outline o = Get<Outline>("Outline");
		Scene.Frames(6);
		Assert.InRange(o.effectColor.r, 0.35f, 0.65f);
		Assert.Equal(0f, o.effectColor.b);
		Scene.Frames(12);
		Assert.InRange(o.effectColor.g, 0.35f, 0.65f);
	}

	[Fact]
	public void UITextEffectBlinkColorSwingsTheTextColour()
	{
		Open();
		Text t = Get<Text>("TextBlinkColor");
		Scene.Frames(6);
		Assert.InRange(t.color.r, 0.35f, 0.65f);
		Assert.Equal(1f, t.color.b);
	}

	[Fact]
	public void UICanvasSetCameraGivesTheMainCameraAndMatchesHeightOnDesktop()
	{
		Scene.New();
		Scene.Frames(1);
		// Desktop only while the window opens and runs its first frame; it is put back before any
		// assert, so a failing assert cannot leave other tests on the desktop platform.
		Application.platform = RuntimePlatform.WindowsPlayer;
		HomeScene.Open("effects");
		Scene.Frames(1);
		Application.platform = RuntimePlatform.LinuxPlayer;
		Assert.Same(Camera.main, Get<Canvas>("Canvas").worldCamera);
		Assert.Equal("uicanvas", HomeScene.Find("CanvasHome/effects/Canvas").tag);
		Assert.Equal(1f, Get<CanvasScaler>("Canvas").matchWidthOrHeight);
		Assert.Equal(0f, Scene.Find<CanvasScaler>("CanvasHome").matchWidthOrHeight);
	}
}
