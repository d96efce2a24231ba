// A stand-in for Unity's engine (not the game's code): Time, Debug, Input, Screen, Application.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	public static class Input
	{
		static bool tapped, down;
		/// <summary>Screen pixels, origin bottom left; the host sets it.</summary>
		public static Vector3 mousePosition;

		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }

		/// <summary>A host call: GetMouseButtonDown(0) is true for the next frame only.</summary>
		public static void Tap() { tapped = true; }
		internal static void beginFrame() { down = tapped; tapped = false; }
		internal static void endFrame() { down = false; }
	}

	public static class Screen
	{
		public static int width = 640;
		public static int height = 1136;
	}

	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer, Android, IPhonePlayer }
	public enum SystemLanguage { English, Japanese }

	public static class Application
	{
		/// <summary>The host may set it.</summary>
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		static string dataPath;

		/// <summary>PERSISTENT_DATA_PATH, else a folder under the user's local data; the host may set it.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (dataPath != null) return dataPath;
				string p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
				return p;
			}
			set { dataPath = value; }
		}

		/// <summary>From LANG: ja* is Japanese.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
				return lang.StartsWith("ja") ? SystemLanguage.Japanese : SystemLanguage.English;
			}
		}
	}
}
