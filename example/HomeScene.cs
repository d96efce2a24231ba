// The host's part: builds the home scene as the Unity scene would, and the prefabs as the
// inspector would wire them (scenes and prefab assets are not written).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class HomeScene
{
	/// <summary>
	/// Names accepted by Open. Window fills this set and RegisterPrefabs empties it first, so only
	/// windows registered by the latest Build can be opened; adding the same name twice does
	/// nothing.
	/// </summary>
	static HashSet<string> windows = new HashSet<string>();

	public static void Build()
	{
		// The objects below are created only after this reset of the loop's state.
		PlayerLoop.Reset();
		// BraveCtr.Start looks this object up by the name "GameData", so the name must stay as it
		// is.
		new GameObject("GameData").AddComponent<GameData>();
		new GameObject("GameCtr").AddComponent<GameMain>();
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();

		GameObject canvas = new GameObject("CanvasHome");
		Canvas c = canvas.AddComponent<Canvas>();
		// The same reference resolution is given to the nested canvas of the effects window.
		canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(MyCamera.setW, MyCamera.setH);
		canvas.AddComponent<UICanvasSetCamera>().canvas = c;

		GameObject brave = Ob("Brave", canvas.transform);
		// text_name is wired here, before BraveCtr.Start writes the brave's name into it.
		Add<BraveCtr>(brave).text_name = Txt("Text_name", brave.transform);
		GameObject hud = Ob("HUD", canvas.transform);
		// The path must match the hierarchy made just above; it resolves to the LvCtr object, so
		// the Text lands beside the LvCtr component.
		Add<LvCtr>(Ob("LvCtr", hud.transform)).text_lv = Add<Text>(Find("CanvasHome/HUD/LvCtr"));
		GameObject mao = Ob("MaoBarCtr", hud.transform);
		// The Text is added first so that the GetComponent on the next line finds it.
		Add<Text>(mao);
		Add<MaoBarCtr>(mao).text_mao = mao.GetComponent<Text>();
		GameObject map = Ob("MapWalk", hud.transform);
		Add<MapWalk>(map).img_road = Add<Image>(map);

		GameObject questCtr = Ob("QuestCtr", canvas.transform);
		Add<QuestCtr>(questCtr).baseQuestWindow = QuestWindowTemplate(questCtr.transform);

		// Runs last, after the scene objects exist.
		RegisterPrefabs();
	}

	/// <summary>The window prefab NAME, instantiated into CanvasHome as a home button does.</summary>
	public static GameObject Open(string name)
	{
		// The message lists every registered name, which helps when a name is mistyped.
		if (!windows.Contains(name)) throw new Exception("no window " + name + " (" + string.Join(", ", windows) + ")");
		// Loads the path that Window registered, "Prefabs/" plus the name.
		GameObject ob = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/" + name));
		// The copy takes the plain window name, so paths such as "CanvasHome/shop" reach it.
		ob.name = name;
		// Passing false keeps the prefab's local position instead of its world position.
		ob.transform.SetParent(GameObject.Find("CanvasHome").transform, false);
		return ob;
	}

	/// <summary>Names from the root joined by '/'; NAME#N is the N-th sibling of that name.</summary>
	public static GameObject Find(string path)
	{
		IEnumerable<Transform> level = PlayerLoop.GetRootGameObjects().Select(g => g.transform);
		Transform found = null;
		foreach (string part in path.Split('/'))
		{
			string[] p = part.Split('#');
			// "Line#3" gives n = 3 and skips two same-named siblings; with no '#' the first match
			// is taken. With n at 0 or below, Skip does nothing and the first match is returned.
			int n = p.Length > 1 ? int.Parse(p[1]) : 1;
			found = level.Where(t => t.gameObject.name == p[0]).Skip(n - 1).FirstOrDefault();
			// The message carries the whole path, not only the part that failed.
			if (found == null) throw new Exception("no object " + path);
			// Enumerating a Transform yields its children, which become the candidates for the
			// next part.
			level = found.Cast<Transform>().ToList();
		}
		return found.gameObject;
	}

	/// <summary>The object's name, with #N where siblings share it.</summary>
	public static string Name(Transform t)
	{
		// Root objects count as siblings of each other.
		IEnumerable<Transform> siblings = t.parent == null ? PlayerLoop.GetRootGameObjects().Select(g => g.transform) : t.parent.Cast<Transform>();
		List<Transform> same = siblings.Where(x => x.gameObject.name == t.gameObject.name).ToList();
		// The index is 1-based among same-named siblings, so two children named "Line" give
		// "Line#1" and "Line#2" while a lone child gets no suffix. Find reads both forms back.
		return same.Count > 1 ? t.gameObject.name + "#" + (same.IndexOf(t) + 1) : t.gameObject.name;
	}

	static GameObject Ob(string name, Transform parent, bool active = true)
	{
		GameObject g = new GameObject(name);
		g.transform.SetParent(parent, false);
		// The object is parented before SetActive, so an inactive child sits under its parent from
		// the start.
		g.SetActive(active);
		return g;
	}
	static T Add<T>(GameObject g) where T : Component, new() { return g.AddComponent<T>(); }
	static Text Txt(string name, Transform parent, string text = "")
	{
		Text t = Add<Text>(Ob(name, parent));
		t.text = text;
		return t;
	}
	/// <summary>A fixed label in both languages.</summary>
	static Text Label(string name, Transform parent, string japanese, string english)
	{
		Text t = Txt(name, parent);
		// The bilingual script sits beside the Text it drives; the Text starts empty.
		UITextJpOrEn j = Add<UITextJpOrEn>(t.gameObject);
		j.japanese = japanese;
		j.english = english;
		return t;
	}
	static Image Img(string name, Transform parent, bool active = true)
	{
		return Add<Image>(Ob(name, parent, active));
	}
	/// <summary>A prefab's root, registered so that it leaves the scene before anything is added.</summary>
	static GameObject Prefab(string path)
	{
		// The object takes the last path segment as its name, so
		// "Prefabs/MiniBattleEffect/MBattle_Te" gives "MBattle_Te".
		GameObject g = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		Resources.Register(path, g);
		return g;
	}
	static GameObject Window(string name)
	{
		windows.Add(name);
		return Prefab("Prefabs/" + name);
	}

	/// <summary>The quest card, an inactive template in the board.</summary>
	static QuestWindow QuestWindowTemplate(Transform parent)
	{
		// The card is created inactive.
		GameObject ob = Ob("QuestWindow", parent, false);
		ob.tag = "QuestWindow";
		Add<Collider2D>(ob);
		QuestWindow q = Add<QuestWindow>(ob);
		q.canvasGroup = Add<CanvasGroup>(ob);
		q.img_window = Add<Image>(ob);
		Transform t = ob.transform;
		q.powerBaseOb = Img("Power", t, false).gameObject;
		Add<QuestPowerEf>(q.powerBaseOb);
		q.text_title = Txt("Text_title", t);
		q.ob_sindo = Ob("Sindo", t);
		q.text_sindo = Txt("Text_sindo", q.ob_sindo.transform);
		q.ob_item = Img("Item", t).gameObject;
		q.ob_lv = Ob("Lv", t);
		q.text_lv = Txt("Text_lv", q.ob_lv.transform);
		q.text_success = Txt("Text_success", t);
		q.text_danger = Txt("Text_danger", t);
		// Five icon slots, filled in the order of the icons array; every icon starts inactive.
		q.obs_icon = new GameObject[5];
		string[] icons = { "Icon_zako", "Icon_big4", "Icon_mao", "Icon_daimao", "Icon_aoryu" };
		for (int i = 0; i < icons.Length; i++) q.obs_icon[i] = Img(icons[i], t, false).gameObject;
		q.animeOb = Ob("Anime", t, false);
		q.animeAnimator = Add<Animator>(q.animeOb);
		q.animeGauge = Img("Gauge", q.animeOb.transform);
		q.animeSuccess = Label("Success", q.animeOb.transform, "成功！", "Success!").gameObject;
		// Both result labels start hidden under the inactive Anime object.
		q.animeSuccess.SetActive(false);
		q.animeFailure = Label("Failure", q.animeOb.transform, "失敗…", "Failure...").gameObject;
		q.animeFailure.SetActive(false);
		// The result object is inactive and holds its own Text beside the QuestResult component.
		GameObject result = Ob("QuestResult", t, false);
		q.baseQuestResult = Add<QuestResult>(result);
		q.baseQuestResult.text = Add<Text>(result);
		return q;
	}

}
