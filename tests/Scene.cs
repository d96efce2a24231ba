using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds the home scene as the example does, in a save folder of its own, and runs frames.</summary>
static class Scene
{
	public static GameData gd { get { return GameObject.Find("GameData").GetComponent<GameData>(); } }

	/// <summary>A new save folder, then the home scene in that language.</summary>
	public static GameData New(string lang = "en_US.UTF-8")
	{
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		return Build(lang);
	}

	public static GameData Build(string lang = "en_US.UTF-8")
	{
		Environment.SetEnvironmentVariable("LANG", lang);
		HomeScene.Build();
		return gd;
	}

	public static void Frames(int n)
	{
		for (int i = 0; i < n; i++) PlayerLoop.RunFrame(1f / 60);
	}

	/// <summary>Frames until done, tapping every tenth frame where asked; real time passes too,
	/// for the network.</summary>
	public static void Until(Func<bool> done, bool tap = true, int max = 3000)
	{
		for (int i = 0; i < max; i++)
		{
			if (done()) return;
			if (tap && i % 10 == 0) Input.Tap();
			PlayerLoop.RunFrame(1f / 60);
			Thread.Sleep(1);
		}
		throw new Exception("timed out " + string.Join("; ", PlayerLoop.exceptions));
	}

	public static T Find<T>(string path) { return HomeScene.Find(path).GetComponent<T>(); }
	public static string Text(string path) { return Find<UnityEngine.UI.Text>(path).text; }
}
