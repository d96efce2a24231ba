// The host's part: the window prefabs that the home screen's buttons open, wired as the
// inspector would wire them.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class HomeScene
{
	static void RegisterPrefabs()
	{
		// Emptying the set first means a name from an earlier Build cannot be opened unless it is
		// registered again. Only minibattle, ranking, status, shop and effects go through Window.
		// MBattle_Te, the particles and nowloading are registered as plain prefabs, so Open
		// refuses them.
		windows.Clear();
		MiniBattlePrefab();
		TePrefab();
		ParticlePrefabs();
		RankingPrefab();
		StatusPrefab();
		ShopPrefab();
		EffectsPrefab();
	}

	/// <summary>
	/// A gauge has two children: a "Fill" image and a "Text_num" text.
	/// </summary>
	static Gauge GaugeOb(string name, Transform parent)
	{
		GameObject g = Ob(name, parent);
		Gauge gauge = Add<Gauge>(g);
		gauge.img_gauge = Img("Fill", g.transform);
		gauge.text_num = Txt("Text_num", g.transform);
		return gauge;
	}

	static void MiniBattlePrefab()
	{
		GameObject root = Window("minibattle");
		Transform t = root.transform;
		MiniBattle m = Add<MiniBattle>(root);
		m.canvasG = Add<CanvasGroup>(root);
		m.ob_tower = Img("Tower", t, false).gameObject;
		GameObject enemy = Ob("Enemy", t, false);
		m.ob_enemy = enemy;
		m.img_enemy = Add<Image>(enemy);
		m.ani_enemy = Add<Animator>(enemy);
		// The enemy sits 150 up, the same height as TargetEnemy in the particle layer.
		m.ob_enemy.transform.localPosition = new Vector3(0, 150, 0);
		GameObject brave = Ob("Brave", t, false);
		m.ob_brave = brave;
		m.ani_brave = Add<Animator>(brave);
		m.img_braveface = Img("Face", brave.transform);
		m.sprites_braveface = new Sprite[3];
		// Three face sprites are loaded, img/face/brave0 through brave2.
		for (int i = 0; i < 3; i++) m.sprites_braveface[i] = Resources.Load<Sprite>("img/face/brave" + i);
		m.ob_hpbar = Ob("HpBar", t, false);
		m.text_hpbar_enemy = Txt("Text_enemy", m.ob_hpbar.transform);
		m.text_hpbar_bravepower = Txt("Text_bravepower", m.ob_hpbar.transform);
		m.gauge_enemy = GaugeOb("Gauge_enemy", m.ob_hpbar.transform);
		m.gauge_brave = GaugeOb("Gauge_brave", m.ob_hpbar.transform);
		GameObject top = Ob("TopBar", t, false);
		m.topbar = Add<MiniBattleTopBar>(top);
		m.topbar.text_floor = Txt("Text_floor", top.transform);
		m.topbar.text_turn = Txt("Text_turn", top.transform);

		GameObject command = Ob("Command", t, false);
		m.ob_command = command;
		m.ani_command = Add<Animator>(command);
		// The command animator starts in "idle"; its table has two entries, one keyed "open" and
		// one keyed "close=True".
		m.ani_command.state = "idle";
		m.ani_command.table = new Dictionary<string, string> { { "open", "wait" }, { "close=True", "close" } };
		Label("Button_attack", command.transform, "攻撃", "Attack");
		Label("Button_guard", command.transform, "防御", "Guard");
		Label("Button_magic", command.transform, "呪文", "Magic");
		GameObject special = Ob("Button_special", command.transform);
		// The Button and the Image share the special-move object, along with a blink effect that
		// starts disabled.
		m.button_hissatu = Add<Button>(special);
		m.img_hissatu = Add<Image>(special);
		UIImageEffectBlinkColor blink = Add<UIImageEffectBlinkColor>(special);
		// The blink colour is given as four integers from 0 to 255.
		blink.rgba = new int[] { 80, 160, 255, 255 };
		blink.enabled = false;
		Label("Text", special.transform, "必殺", "Special");
		Label("Button_escape", command.transform, "逃げる", "Escape");

		// Unlike most of the window's parts, the particle layer starts active.
		GameObject layer = Ob("ParticleLayer", t);
		m.ob_particleLayer = layer;
		m.ob_targetBrave = Ob("TargetBrave", layer.transform);
		// The brave target is 300 down and the enemy target 150 up, matching the enemy's own
		// position.
		m.ob_targetBrave.transform.localPosition = new Vector3(0, -300, 0);
		m.ob_targetEnemy = Ob("TargetEnemy", layer.transform);
		m.ob_targetEnemy.transform.localPosition = new Vector3(0, 150, 0);

		GameObject box = Ob("Box", t, false);
		m.ob_box = box;
		m.ani_box = Add<Animator>(box);
		m.ob_buttonSet_box = Ob("ButtonSet_box", t, false);
		Label("Button_open", m.ob_buttonSet_box.transform, "開ける", "Open");
		// Both button sets have a child named "Button_cancel"; a path tells them apart by the
		// parent, ButtonSet_box or ButtonSet_next.
		Label("Button_cancel", m.ob_buttonSet_box.transform, "開けない", "Leave it");
		m.ob_buttonSet_nextFloor = Ob("ButtonSet_next", t, false);
		Label("Button_up", m.ob_buttonSet_nextFloor.transform, "次の階へ", "Next floor");
		Label("Button_cancel", m.ob_buttonSet_nextFloor.transform, "塔を出る", "Leave the tower");

		GameObject textw = Ob("TextWindow", t);
		m.textw = Add<TextWindowCtr>(textw);
		// The TextWindowCtr and its Text share one object.
		m.textw.text = Add<Text>(textw);
	}

	/// <summary>A hand of the tower battle, loaded from Resources.</summary>
	static void TePrefab()
	{
		// EfTe copies made from this prefab destroy themselves once life_time, 1.5 seconds, has
		// passed.
		GameObject root = Prefab("Prefabs/MiniBattleEffect/MBattle_Te");
		EfTe te = Add<EfTe>(root);
		te.text_te = Txt("Text_te", root.transform);
		te.text_result = Txt("Text_result", root.transform);
	}

	/// <summary>The sword and hit particles of the tower battle; the other effects are missing art.</summary>
	static void ParticlePrefabs()
	{
		GameObject sword = Prefab("Prefabs/MiniBattleEffect/Particle_sword");
		Add<Image>(sword);
		Add<ParticleSword>(sword).slice_num = 2;
		// C# evaluates the left side of the assignment first, so the prefab is registered before
		// Resources.Load fetches it. The Hit template then hangs under that same prefab root.
		Add<ParticleDageki>(Prefab("Prefabs/MiniBattleEffect/Particle_dageki")).ob_base = HitOb(Resources.Load<GameObject>("Prefabs/MiniBattleEffect/Particle_dageki").transform);
	}

	/// <summary>The one hit ParticleDageki copies: a particle with its spark.</summary>
	static GameObject HitOb(Transform parent)
	{
		// Both the hit and its spark start inactive.
		GameObject hit = Ob("Hit", parent, false);
		Add<ParticleSystem>(hit);
		Img("Spark", hit.transform, false);
		return hit;
	}

	static void RankingPrefab()
	{
		// The nowloading prefab holds only this label and is not a window, so Open cannot open it.
		Label("Text", Prefab("Prefabs/nowloading").transform, "通信中…", "Now loading...");
		GameObject root = Window("ranking");
		Transform t = root.transform;
		Home.RankingWindow r = Add<Home.RankingWindow>(root);
		CanvasGroup group = Add<CanvasGroup>(root);
		// The fade shares the window's CanvasGroup and starts disabled. Once it is enabled, each
		// 1/60 s frame lowers alpha by (1/60)/0.2 ≈ 0.083, so a full fade takes 12 frames.
		r.ef_out = Add<GOEffectFadeOutNormalToThin>(root);
		r.ef_out.canvasGroup = group;
		r.ef_out.enabled = false;
		r.font = Resources.Load<Font>("font/arial");
		r.text_stageName = Txt("Text_stageName", t);
		r.text_rankingName = Txt("Text_rankingName", t);
		Label("Label_entryNum", t, "参加者", "Entrants");
		r.text_entryNum = Txt("Text_entryNum", t);
		r.text_name = Txt("Text_name", t);
		r.img_scoreIcon = Img("Icon_score", t);
		// Only one score icon sprite is given.
		r.sprites_scoreIcon = new Sprite[] { Resources.Load<Sprite>("img/ranking/icon_lv") };
		r.text_score = Txt("Text_score", t);
		r.text_rank = Txt("Text_rank", t);
		// Thirty lines are made for the top list and 21 for the player's own part.
		r.line_top = Lines(Ob("Top", t).transform, 30);
		r.line_my = Lines(Ob("My", t).transform, 21);
	}

	/// <summary>Ranking lines with the children that RankingWindowLine.setPublic looks up.</summary>
	static Home.RankingWindowLine[] Lines(Transform parent, int n)
	{
		Home.RankingWindowLine[] lines = new Home.RankingWindowLine[n];
		for (int i = 0; i < n; i++)
		{
			GameObject line = Ob("Line", parent);
			Transform t = line.transform;
			lines[i] = Add<Home.RankingWindowLine>(line);
			lines[i].sprites_okan = new Sprite[4];
			// Each line loads its own four sprites, okan0 through okan3.
			for (int k = 0; k < 4; k++) lines[i].sprites_okan[k] = Resources.Load<Sprite>("img/ranking/okan" + k);
			Img("back", t);
			Txt("Text_rank", t);
			// The okan image is nested under back_rank, and Text_chara is nested under sub.
			Img("okan", Ob("back_rank", t).transform);
			Txt("Text_name", t);
			Txt("Text_score", t);
			Txt("Text_chara", Ob("sub", t).transform);
		}
		return lines;
	}

	static void StatusPrefab()
	{
		GameObject root = Window("status");
		ParaWindow.ParaWindow p = Add<ParaWindow.ParaWindow>(root);
		// Four pages, of which only Page1 is active.
		p.ob_pages = new GameObject[4];
		GameObject page = p.ob_pages[0] = Ob("Page1", root.transform);
		ParaWindow.PagePara para = Add<ParaWindow.PagePara>(page);
		para.input_name = Add<InputField>(Ob("Input_name", page.transform));
		para.text_para = Txt("Text_para", page.transform);
		para.text_ability = Txt("Text_ability", page.transform);
		para.text_mao = Txt("Text_mao", page.transform);
		page = p.ob_pages[1] = Ob("Page2", root.transform, false);
		Add<ParaWindow.PageItems>(page).text_text = Txt("Text", page.transform);
		page = p.ob_pages[2] = Ob("Page3", root.transform, false);
		Add<ParaWindow.PageOrbs>(page);
		// All seven orbs are named "Orb", so paths reach them as Orb#1 to Orb#7; the orb with
		// OrbIndex i is Orb#(i+1).
		for (int i = 0; i < 7; i++)
		{
			GameObject orb = Ob("Orb", page.transform);
			PageOrb o = Add<PageOrb>(orb);
			o.OrbIndex = i;
			o.text_title = Txt("Text_title", orb.transform);
			o.text_num = Txt("Text_num", orb.transform);
			o.text_des = Txt("Text_des", orb.transform);
		}
		page = p.ob_pages[3] = Ob("Page4", root.transform, false);
		Add<ParaWindow.PageRankingMerit>(page).text_text = Txt("Text", page.transform);
	}

	static void ShopPrefab()
	{
		GameObject root = Window("shop");
		Shop.Shop shop = Add<Shop.Shop>(root);
		// Ten rows, all named "ItemBar"; a path reaches the bar with index i as ItemBar#(i+1).
		shop.itemBars = new Shop.ItemBar[10];
		for (int i = 0; i < 10; i++)
		{
			GameObject row = Ob("ItemBar", root.transform);
			Add<Image>(row);
			UIImageEffectBlinkColor blink = Add<UIImageEffectBlinkColor>(row);
			blink.rgba = new int[] { 255, 255, 120, 255 };
			blink.enabled = false;
			Shop.ItemBar bar = shop.itemBars[i] = Add<Shop.ItemBar>(row);
			bar.index = i;
			// Only the first seven rows get an orb name. Text_name is not stored on the bar.
			Txt("Text_name", row.transform, i < 7 ? Shop.Shop.getOrbName(i) : "");
			bar.text_gold = Txt("Text_gold", row.transform);
			bar.text_num = Txt("Text_num", row.transform);
		}
	}

	/// <summary>One object a UI effect script.</summary>
	static void EffectsPrefab()
	{
		// Each effect script sits on its own child of the window, so it can be reached by that
		// child's name.
		Transform t = Window("effects").transform;
		UITextJpOrEn jpOrEn = Add<UITextJpOrEn>(Txt("JpOrEn", t).gameObject);
		jpOrEn.japanese = "こんにちは";
		jpOrEn.english = "Hello";
		GameObject damage = Ob("Damage", t);
		Add<DungeonDamage>(damage).text = Add<Text>(damage);
		Add<UIImageEffectAnime>(Img("Anime", t).gameObject);
		Add<ParticleSword>(Img("Sword", t).gameObject).slice_num = 2;
		GameObject dageki = Ob("Dageki", t);
		// This Dageki gets its own Hit child, with the same structure as the Particle_dageki
		// prefab.
		Add<ParticleDageki>(dageki).ob_base = HitOb(dageki.transform);
		Add<UIImageEffectBlinkColor>(Img("BlinkColor", t).gameObject).rgba = new int[] { 255, 0, 0, 255 };
		Text blink = Txt("TextBlink", t, "Blink");
		Add<UITextEffectBlink>(blink.gameObject).target = blink;
		Add<UIEffectBlink>(Ob("Blink", t));
		Add<UIImageEffectBlink>(Img("ImageBlink", t).gameObject);
		Add<MyLibrary.UIEffect.Bound>(Txt("Bound", t, "Bound").gameObject);
		Text outline = Txt("Outline", t, "Outline");
		Add<Outline>(outline.gameObject).effectColor = new Color(0, 0, 0, 1);
		// The blink-colour script shares its object with the Outline above.
		Add<MyLibrary.UIEffect.OutLineBlinkColor>(outline.gameObject).blinkColor = new Color(1, 1, 0, 1);
		Text text = Txt("TextBlinkColor", t, "Blink");
		Add<MyLibrary.UIEffect.UITextEffectBlinkColor>(text.gameObject).blinkColor = new Color(0, 0, 1, 1);
		GameObject canvas = Ob("Canvas", t);
		Add<CanvasScaler>(canvas).referenceResolution = new Vector2(MyCamera.setW, MyCamera.setH);
		Add<UICanvasSetCamera>(canvas).canvas = Add<Canvas>(canvas);
	}
}
