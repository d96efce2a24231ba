/*
 * Runs the ranking window against a real local ranking server started once for the class, or
 * against a one-off fake server, and checks the order, texts, rewards and marks that come back.
 * Visit sets the server address through RANKING_URL, opens the window, and waits for the loading
 * overlay to appear and then vanish. That way the checks run only after its requests are over. The
 * reward case calls the payout method directly, without any server.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using Home;
using UnityEngine;
using Xunit;

public class RankingTests
{
	/// <summary>
	/// Static initializers run in order, so port is chosen before the server starts on it.
	/// </summary>
	static int port = freePort();
	static HttpListener server = RankingServer.Start(port);

	static int freePort()
	{
		// Port 0 makes the system pick a free loopback port; the listener is stopped and only its
		// number is kept.
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int p = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return p;
	}

	/// <summary>Opens the ranking against that server and waits until its requests are over.</summary>
	static RankingWindow Visit(GameData gd, int serverPort)
	{
		Environment.SetEnvironmentVariable("RANKING_URL", "http://127.0.0.1:" + serverPort + "/");
		RankingWindow w = HomeScene.Open("ranking").GetComponent<RankingWindow>();
		// Waiting first for the overlay to appear keeps the second wait from passing before the
		// requests start.
		Scene.Until(() => GameObject.Find("nowloading(Clone)") != null, false);
		Scene.Until(() => GameObject.Find("nowloading(Clone)") == null, false);
		Scene.Frames(2);
		return w;
	}

	/// <summary>The texts of the message windows on the home canvas.</summary>
	static string[] Infos()
	{
		return GameObject.Find("CanvasHome").transform.Cast<Transform>().Select(t => t.GetComponent<InfoWindow>()).Where(i => i != null).Select(i => i.text.text).ToArray();
	}

	static SimpleRankingData.RankingData Rd(GameData gd) { return gd.sd.rankData.rankData[0]; }

	[Fact]
	public void TwoPlayersSeeEachOtherInOrderAndTheRewardIsPaidOnce()
	{
		GameData a = Scene.New();
		// Levels start at 1, so a ends at Lv4999 and b at Lv5999, which puts b first.
		a.addLv(4998);
		Visit(a, port);
		GameData b = Scene.New();
		b.addLv(5998);
		RankingWindow w = Visit(b, port);
		Assert.Equal("Level Ranking", w.text_rankingName.text);
		Assert.Equal("Rank1", w.text_rank.text);
		Assert.Equal(b.sd.rankData.userName, Scene.Text("CanvasHome/ranking/Top/Line#1/Text_name"));
		Assert.Equal("Lv5999", Scene.Text("CanvasHome/ranking/Top/Line#1/Text_score"));
		Assert.Equal(a.sd.rankData.userName, Scene.Text("CanvasHome/ranking/Top/Line#2/Text_name"));
		Assert.Equal("2", Scene.Text("CanvasHome/ranking/Top/Line#2/Text_rank"));
		Assert.Equal(new Color(0.54509807f, 0.8117647f, 1f, 0.68235296f), Scene.Find<UnityEngine.UI.Image>("CanvasHome/ranking/Top/Line#1/back").color);
		// The entry shows a reward message and a two-entrant message.
		Assert.Contains(Infos(), t => t.StartsWith("Get "));
		Assert.Contains(Infos(), t => t.StartsWith("[2people!]"));
		int gold = b.sd.gold;
		Assert.True(gold >= 50);
		Assert.True(b.isRankingMerit(GameData.RankingMerit.ENTRY2));
		// Tapping the second line shows that player's details.
		w.line_top[1].button();
		Assert.Contains(Infos(), t => t.StartsWith("Killed Devil lord:0"));
		w.button_cancel();
		Scene.Until(() => w == null, false);

		// A new user ID on the same day gets no second reward, and the last day is stored as
		// today's date.
		b.sd.userID = "another";
		Visit(b, port);
		Assert.Equal(gold, b.sd.gold);
		Assert.Equal(DateTime.Now.ToString("yyyy/MM/dd"), Rd(b).limit_lastday);
	}

	[Fact]
	public void TheRewardGrowsWithEntrantsBelowTheRankWithAFloorAndDoubles()
	{
		GameData gd = Scene.New();
		RankingWindow w = HomeScene.Open("ranking").GetComponent<RankingWindow>();
		Scene.Frames(1);
		MethodInfo pay = typeof(RankingWindow).GetMethod("makeRankResult", BindingFlags.NonPublic | BindingFlags.Instance);
		// Each case is entrants, rank and expected gold: 500 and 100 pay 400, 3000 and 2000 pay
		// 50, and 20000 and 5 pay 1990.
		int[][] cases = { new[] { 500, 100, 400 }, new[] { 3000, 2000, 50 }, new[] { 20000, 5, 1990 } };
		foreach (int[] c in cases)
		{
			// Gold is zeroed so each check sees only that payout.
			gd.sd.gold = 0;
			Rd(gd).entryNum = c[0];
			Rd(gd).rank = c[1];
			// makeRankResult is non-public, so it is reached through reflection.
			pay.Invoke(w, null);
			Assert.Equal(c[2], gd.sd.gold);
		}
	}

	[Fact]
	public void ABlockThatDoesNotMatchAndTheServersFlagsAreMarked()
	{
		GameData gd = Scene.New();
		// The two blocks differ only in their fields. The first leaves a receive mark; the second
		// leaves send marks and sets gold_ng.
		HttpListener fake = fakeServer(out int fakePort, "id\t2\t1\t0\t0\t0\t");
		Visit(gd, fakePort);
		Assert.Equal(1, gd.sd.luck[(int)GameData.Cake.NET_RECEIVE]);
		Assert.Equal(0, gd.sd.luck[(int)GameData.Cake.NET_SEND]);
		fake.Stop();

		gd = Scene.New();
		fake = fakeServer(out fakePort, "id\t1\t1\t1\t1\t1\t");
		Visit(gd, fakePort);
		Assert.Equal(0, gd.sd.luck[(int)GameData.Cake.NET_RECEIVE]);
		Assert.Equal(1, gd.sd.luck[(int)GameData.Cake.NET_SEND]);
		Assert.Equal(1, gd.sd.luck[(int)GameData.Cake.NET_SEND_HASH]);
		Assert.True(gd.sd.gold_ng);
		fake.Stop();
	}

	/// <summary>Answers add with rank 1 of 1 and that block, signed; get and result with nothing.</summary>
	static HttpListener fakeServer(out int fakePort, string block)
	{
		fakePort = freePort();
		HttpListener l = new HttpListener();
		l.Prefixes.Add("http://127.0.0.1:" + fakePort + "/");
		l.Start();
		// The reply is the block followed by its Hash, encrypted once and served on every add.
		string ddd = RankingServer.Encrypt(block + RankingServer.Hash(block));
		new System.Threading.Thread(() =>
		{
			while (l.IsListening)
			{
				HttpListenerContext c;
				// GetContext throws once the listener stops, which ends the thread.
				try { c = l.GetContext(); } catch (Exception) { return; }
				// Paths other than /add get an empty top list with rankresultok set.
				string body = c.Request.Url.AbsolutePath == "/add" ? "{\"rank\":1,\"num\":1,\"ddd\":\"" + ddd + "\"}" : "{\"top\":\"\",\"num\":1,\"rankresultok\":1}";
				byte[] b = Encoding.UTF8.GetBytes(body);
				c.Response.OutputStream.Write(b, 0, b.Length);
				c.Response.Close();
			}
		}) { IsBackground = true }.Start();
		return l;
	}

	[Fact]
	public void WithTheServerDownTheWindowKeepsNoData()
	{
		GameData gd = Scene.New();
		// A fresh free port has nothing listening, so the requests fail: the error flag is set,
		// dashes are shown and no gold is paid.
		RankingWindow w = Visit(gd, freePort());
		Assert.True(Rd(gd).error);
		Assert.Equal("-----", w.text_rank.text);
		Assert.Equal("-----", Scene.Text("CanvasHome/ranking/Top/Line#1/Text_name"));
		Assert.Equal(0, gd.sd.gold);
	}
}
