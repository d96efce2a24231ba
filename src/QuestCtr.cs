using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The quest board: one card for each held quest, and the held list topped up to the maximum.
/// </summary>
public class QuestCtr : MonoBehaviour {

	public static bool TEST = false;
	static QuestCtr instance;
	static int debugSuccessNum;
	static int debugFailureNum;

	public QuestWindow baseQuestWindow;

	GameData gd;
	List<QuestWindow> list_qw = new List<QuestWindow>();

	void Start () {
		instance = this;
		gd = GameObject.Find("GameData").GetComponent<GameData>();
		foreach (int id in gd.sd.questHave) {
			makeWindow(id);
		}
		fill();
	}

	void Update () {
		list_qw.RemoveAll(x => x == null);
		fill();
	}

	/// <summary>
	/// Adds quests up to questNumMax; progress quests are left out while progress is locked.
	/// </summary>
	void fill() {
		bool add = false;
		while (gd.sd.questHave.Count < gd.sd.questNumMax) {
			List<int> ids = new List<int>();
			for (int i = 0; i < gd.lib_q.data.GetLength(0); i++) {
				int id = int.Parse(gd.lib_q.data[i, 0]);
				if (gd.sd.questHave.Contains(id)) continue;
				if (gd.sd.questSindoLock && gd.lib_q.get(id, QuestDataLib.Para.GETSINDO) > 0) continue;
				ids.Add(id);
			}
			if (ids.Count == 0) break;
			int questID = ids[Random.Range(0, ids.Count)];
			gd.sd.questHave.Add(questID);
			makeWindow(questID);
			add = true;
		}
		if (add) {
			gd.save();
		}
	}

	void makeWindow(int questID) {
		GameObject ob = Instantiate(baseQuestWindow.gameObject);
		ob.transform.SetParent(transform, false);
		ob.transform.localPosition = new Vector3(
			Random.Range(-MyCamera.setW / 2 + 80, MyCamera.setW / 2 - 80),
			Random.Range(-MyCamera.setH / 2 + 110, MyCamera.setH / 2 - 230), 0);
		QuestWindow qw = ob.GetComponent<QuestWindow>();
		qw.init(questID);
		ob.SetActive(true);
		list_qw.Add(qw);
	}

	/// <summary>
	/// Brings the card in front of the others; true if it moved.
	/// </summary>
	public static bool setFront(QuestWindow qw) {
		Transform t = qw.transform;
		bool moved = t.GetSiblingIndex() != t.parent.childCount - 1;
		t.SetAsLastSibling();
		return moved;
	}

	public static void addDebugSuccess() {
		debugSuccessNum++;
	}
	public static void addDebugFailur() {
		debugFailureNum++;
	}

	/// <summary>
	/// Removes the progress cards, except one already tapped, whose result is under way.
	/// </summary>
	public static void removeAllSindoQuestsOn() {
		foreach (QuestWindow qw in instance.list_qw) {
			if (qw != null && qw.sindo > 0 && !qw.isTapOK()) {
				qw.remove();
			}
		}
	}
}
