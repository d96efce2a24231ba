// A stand-in for the game's ranking server (not the game's code): a small HTTP program on
// 127.0.0.1 that keeps the entries in memory, computes ranks from them and answers add, get and
// result, with the encrypted "ddd" block the game checks.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

public static class RankingServer
{
	// The protocol's key, IV and salt, as the game has them.
	const string KEY = "r7Kq2xVm9TzW4bNc8LpY3sHd6FgJ1uEa";
	const string IV = "Qm4Xz8Rt2Wv6Lp9N";
	const string SALT = "s4Lt_ranking";

	class Entry
	{
		public string id, name, upday;
		public int upnum, basescore, score, chara, mao, daimao, aoryu;
		public long order;
	}

	static Dictionary<string, List<Entry>> rankings = new Dictionary<string, List<Entry>>();
	static Dictionary<string, string> resultDay = new Dictionary<string, string>();
	static long counter;

	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8089;
		Start(port);
		Console.WriteLine("ranking server stand-in on http://127.0.0.1:" + port + "/");
		Thread.Sleep(Timeout.Infinite);
	}

	/// <summary>Listens on 127.0.0.1 at that port, answering in the background.</summary>
	public static HttpListener Start(int port)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(() =>
		{
			while (listener.IsListening)
			{
				HttpListenerContext c;
				try { c = listener.GetContext(); } catch (Exception) { return; }
				lock (rankings) answer(c);
			}
		}) { IsBackground = true }.Start();
		return listener;
	}

	static void answer(HttpListenerContext c)
	{
		string body = new StreamReader(c.Request.InputStream).ReadToEnd();
		NameValueCollection f = HttpUtility.ParseQueryString(body);
		object reply = null;
		try
		{
			switch (c.Request.Url.AbsolutePath.Trim('/'))
			{
				case "add": reply = add(f); break;
				case "get": reply = get(f); break;
				case "result": reply = result(f); break;
			}
		}
		catch (Exception)
		{
			c.Response.StatusCode = 400;
		}
		if (reply == null && c.Response.StatusCode == 200) c.Response.StatusCode = 404;
		byte[] b = Encoding.UTF8.GetBytes(reply == null ? "{}" : JsonSerializer.Serialize(reply));
		c.Response.ContentType = "application/json";
		c.Response.OutputStream.Write(b, 0, b.Length);
		c.Response.Close();
	}

	static List<Entry> ranking(string index)
	{
		List<Entry> list;
		if (!rankings.TryGetValue(index, out list)) rankings[index] = list = new List<Entry>();
		return list;
	}

	/// <summary>Best score first; on equal scores, who reached it first.</summary>
	static List<Entry> sorted(string index)
	{
		return ranking(index).OrderByDescending(e => e.score).ThenBy(e => e.order).ToList();
	}

	static object add(NameValueCollection f)
	{
		string[] names = { "index", "id", "name", "score", "chara", "mao", "daimao", "aoryu", "gold" };
		string text = string.Concat(names.Select(n => f[n] + "\t"));
		bool hashNG = !Hash(text).Equals(f["hash"], StringComparison.OrdinalIgnoreCase);
		List<Entry> list = ranking(f["index"]);
		Entry e = list.FirstOrDefault(x => x.id == f["id"]);
		if (e == null) list.Add(e = new Entry { id = f["id"] });
		int score = int.Parse(f["score"]);
		// A score that goes back, or gold below zero, is flagged as the game's own marker.
		bool sendNG = score < e.score;
		bool goldNG = long.Parse(f["gold"]) < 0;
		e.name = f["name"].Replace('\t', ' ').Replace('\n', ' ');
		e.basescore = e.score;
		if (score != e.score) e.order = ++counter;
		e.score = score;
		e.chara = int.Parse(f["chara"]);
		e.mao = int.Parse(f["mao"]);
		e.daimao = int.Parse(f["daimao"]);
		e.aoryu = int.Parse(f["aoryu"]);
		e.upnum++;
		e.upday = DateTime.Now.ToString("yyyy/MM/dd");
		int rank = sorted(f["index"]).IndexOf(e) + 1;
		string[] d = { e.id, "" + rank, "" + list.Count, sendNG ? "1" : "0", hashNG ? "1" : "0", goldNG ? "1" : "0" };
		string fields = string.Concat(d.Where(x => x.Trim().Length > 0).Select(x => x + "\t"));
		return new Dictionary<string, object> { { "rank", rank }, { "num", list.Count }, { "ddd", Encrypt(fields + Hash(fields)) } };
	}

	/// <summary>Rows start to end, tab-separated in the game's DataPara order, one a line.</summary>
	static object get(NameValueCollection f)
	{
		List<Entry> list = sorted(f["index"]);
		int start = Math.Max(1, int.Parse(f["start"]));
		int end = Math.Min(list.Count, int.Parse(f["end"]));
		List<string> rows = new List<string>();
		for (int i = start; i <= end; i++)
		{
			Entry e = list[i - 1];
			rows.Add(string.Join("\t", e.name, e.id, e.upday, e.upnum, e.basescore, e.score, e.chara, e.mao, e.daimao, e.aoryu));
		}
		return new Dictionary<string, object> { { "top", string.Join("\n", rows) }, { "num", list.Count } };
	}

	/// <summary>0 for the first ask of the day per user, else 1.</summary>
	static object result(NameValueCollection f)
	{
		string key = f["index"] + "\t" + f["id"];
		string today = DateTime.Now.ToString("yyyy/MM/dd");
		string day;
		int ok = resultDay.TryGetValue(key, out day) && day == today ? 1 : 0;
		resultDay[key] = today;
		return new Dictionary<string, object> { { "rankresultok", ok } };
	}

	public static string Hash(string text)
	{
		return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(SALT + text)));
	}

	public static string Encrypt(string text)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = Encoding.UTF8.GetBytes(KEY);
			return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), Encoding.UTF8.GetBytes(IV)));
		}
	}
}
