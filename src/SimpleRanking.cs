using System;
using UnityEngine;

/// <summary>
/// The ranking client: one request at a time through WWW to the ranking server.
/// </summary>
public class SimpleRanking {

	public enum Result {
		NONE,
		OK,
		ERROR,
	}

	static string DEFAULT_URL = "http://127.0.0.1:8089/";

	GameData gd;
	SimpleRankingData rankData;
	string url;
	WWW www;
	Json downData;

	/// <summary>
	/// A null url takes the setting: RANKING_URL, else this machine.
	/// </summary>
	public void init(GameData gd, SimpleRankingData rankData, string url) {
		this.gd = gd;
		this.rankData = rankData;
		if (url == null) {
			url = Environment.GetEnvironmentVariable("RANKING_URL");
		}
		if (string.IsNullOrEmpty(url)) {
			url = DEFAULT_URL;
		}
		this.url = url.EndsWith("/") ? url : url + "/";
	}

	/// <summary>
	/// Sends the score with its row's fields and a hash of them.
	/// </summary>
	public void rankingScoreAdd(int index, int score, int charaId, SaveData sd) {
		string[] names = { "index", "id", "name", "score", "chara", "mao", "daimao", "aoryu", "gold" };
		string[] values = { "" + index, sd.userID, rankData.userName, "" + score, "" + charaId,
			"" + sd.kill_mao_num, "" + sd.kill_daimao_num, "" + sd.kill_aoryu_num, "" + sd.gold };
		WWWForm form = new WWWForm();
		string text = string.Empty;
		for (int i = 0; i < names.Length; i++) {
			form.AddField(names[i], values[i]);
			text += values[i] + "\t";
		}
		form.AddField("hash", MyWork.hash(text, GameData.getCakeS()));
		send("add", form);
	}

	/// <summary>
	/// Rows start to end of that ranking.
	/// </summary>
	public void rankingInfoGet(int index, int start, int end) {
		WWWForm form = new WWWForm();
		form.AddField("index", index);
		form.AddField("start", start);
		form.AddField("end", end);
		send("get", form);
	}

	/// <summary>
	/// Asks whether today's rank reward is still open.
	/// </summary>
	public void rankingCheckResult() {
		WWWForm form = new WWWForm();
		form.AddField("index", 0);
		form.AddField("id", gd.sd.userID);
		send("result", form);
	}

	void send(string command, WWWForm form) {
		downData = null;
		www = new WWW(url + command, form);
	}

	public Result checkEnd() {
		if (www == null || !www.isDone) {
			return Result.NONE;
		}
		if (www.error != null) {
			return Result.ERROR;
		}
		try {
			downData = new Json(www.text);
		} catch (Exception) {
			return Result.ERROR;
		}
		return Result.OK;
	}

	public Json getDownData() {
		return downData;
	}
}
