using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The text window: queued lines printed character by character. With tap on, a printed line
/// waits for a tap before the next; with tap off the next follows at once.
/// </summary>
public class TextWindowCtr : MonoBehaviour {

	public Text text;

	/// <summary>
	/// Characters a second.
	/// </summary>
	float speed = 60;
	int line_max = 3;

	List<string> list_wait = new List<string>();
	List<string> list_show = new List<string>();
	string line = string.Empty;
	float charC;
	bool printing;
	bool tapoff;

	public void addText(string str) {
		list_wait.Add(str);
	}
	public void tapOn() {
		tapoff = false;
	}
	public void tapOff() {
		tapoff = true;
	}
	public bool isTapOff() {
		return tapoff;
	}
	/// <summary>
	/// Every queued line printed.
	/// </summary>
	public bool isEnd() {
		return !printing && list_wait.Count == 0;
	}
	public void reset() {
		list_wait.Clear();
		list_show.Clear();
		printing = false;
		text.text = string.Empty;
	}

	void Update () {
		if (!printing && list_wait.Count > 0) {
			if (list_show.Count == 0 || tapoff || Input.GetMouseButtonDown(0)) {
				line = list_wait[0];
				list_wait.RemoveAt(0);
				list_show.Add(string.Empty);
				if (list_show.Count > line_max) {
					list_show.RemoveAt(0);
				}
				charC = 0;
				printing = true;
			}
		}
		if (printing) {
			charC += Time.deltaTime * speed;
			int n = System.Math.Min((int)charC, line.Length);
			list_show[list_show.Count - 1] = line.Substring(0, n);
			if (n >= line.Length) {
				printing = false;
			}
			text.text = string.Join("\n", list_show);
		}
	}
}
