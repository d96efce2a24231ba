// The host's part: builds the home scene, then reads commands from standard input, one a line,
// and runs frames at 60 a second.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	const float FRAME = 1f / 60;

	public static void Main()
	{
		// Sets the default culture to invariant, so the numbers parsed from commands and the
		// values printed by get use '.' as the decimal point.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		HomeScene.Build();
		// One frame is run before any command is read.
		frame();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			// Blank lines are skipped without an echo.
			if (line.Length == 0) continue;
			// Each command is echoed before it runs, so its output follows it.
			Console.WriteLine("> " + line);
			if (line == "quit") break;
			try
			{
				run(line);
			}
			catch (Exception e)
			{
				// A failed command prints its message and the loop goes on.
				Console.WriteLine("error: " + e.Message);
			}
		}
	}

	static void frame()
	{
		PlayerLoop.RunFrame(FRAME);
		// The sleep keeps wall time roughly in step with the simulated frames, which matters
		// because HP recovery in GameData uses DateTime.Now.
		Thread.Sleep(16);
	}

	static void run(string line)
	{
		// The line splits into at most three parts, so the last part keeps its spaces; "click PATH
		// Method 3" gives the part "Method 3", and paths cannot hold spaces.
		string[] w = line.Split(' ', 3);
		switch (w[0])
		{
			case "open":
				HomeScene.Open(w[1]);
				break;
			case "wait":
				// Seconds are turned into frames at 60 a second: "wait 1.25" runs 75 frames, and a
				// negative value runs none.
				int frames = (int)Math.Round(double.Parse(w[1], CultureInfo.InvariantCulture) * 60);
				for (int i = 0; i < frames; i++) frame();
				break;
			case "tap":
				Input.Tap();
				// One frame runs after the tap, so the scene sees it.
				frame();
				break;
			case "mouse":
				Input.mousePosition = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0);
				break;
			case "click":
				click(HomeScene.Find(w[1]), w[2]);
				frame();
				break;
			case "type":
				// With no text given, the field is emptied.
				HomeScene.Find(w[1]).GetComponent<InputField>().text = w.Length > 2 ? w[2] : string.Empty;
				break;
			case "show":
				show(w.Length > 1 ? w[1] : null);
				break;
			case "get":
				Console.WriteLine(get(HomeScene.Find(w[1]), w[2]));
				break;
			default:
				Console.WriteLine("unknown command: " + w[0]);
				break;
		}
	}

	/// <summary>As a button or an event trigger wired in the inspector: METHOD [ARG] on the
	/// component that has it.</summary>
	static void click(GameObject g, string call)
	{
		string[] w = call.Split(' ', 2);
		foreach (Component c in g.GetComponents<Component>())
		{
			foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
			{
				ParameterInfo[] ps = m.GetParameters();
				// A method matches on name and parameter count; the first match, in component
				// order, is invoked.
				if (m.Name != w[0] || ps.Length != w.Length - 1) continue;
				// Only one argument is supported. It is parsed as an int for an int parameter and
				// passed as a string otherwise.
				object[] args = ps.Length == 0 ? null : new object[] { ps[0].ParameterType == typeof(int) ? (object)int.Parse(w[1]) : w[1] };
				m.Invoke(c, args);
				return;
			}
		}
		throw new Exception("no " + call + " on " + g.name);
	}

	static string get(GameObject g, string member)
	{
		string[] w = member.Split('.');
		// "GameObject" selects the object itself. Any other name picks the first component whose
		// type, or one of its base types, has that simple name, and First throws when none does.
		object c = w[0] == "GameObject" ? g : g.GetComponents<Component>().First(x => isA(x.GetType(), w[0]));
		for (Type t = c.GetType(); t != null; t = t.BaseType)
		{
			// DeclaredOnly with the walk up the base types reaches private members declared in
			// base classes; at each level a field is tried before a property.
			BindingFlags f = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
			FieldInfo fi = t.GetField(w[1], f);
			// Concatenating with "" turns a null value into an empty string.
			if (fi != null) return "" + fi.GetValue(c);
			PropertyInfo pi = t.GetProperty(w[1], f);
			if (pi != null) return "" + pi.GetValue(c);
		}
		throw new Exception("no " + member);
	}

	static bool isA(Type t, string name) { return t != null && (t.Name == name || isA(t.BaseType, name)); }

	/// <summary>Every active object with a Text, with its path; then the sounds since the last show.</summary>
	static void show(string path)
	{
		if (path == null)
		{
			// Each root is printed under the name that Name gives it, with #N where roots share a
			// name.
			foreach (Transform t in children(PlayerLoop.GetRootGameObjects().Select(g => g.transform)))
				showTree(t, HomeScene.Name(t));
		}
		else
		{
			showTree(HomeScene.Find(path).transform, path);
		}
		Console.WriteLine("sounds: " + string.Join(", ", AudioSource.played));
		AudioSource.played.Clear();
	}
	static void showTree(Transform t, string path)
	{
		// An inactive object hides its whole subtree, even children that are active themselves.
		if (!t.gameObject.activeSelf) return;
		Text text = t.gameObject.GetComponent<Text>();
		// Newlines are escaped so each text stays on one output line.
		if (text != null) Console.WriteLine(path + ": " + text.text.Replace("\n", "\\n"));
		InputField input = t.gameObject.GetComponent<InputField>();
		if (input != null) Console.WriteLine(path + ": [" + input.text + "]");
		foreach (Transform c in children(t.Cast<Transform>())) showTree(c, path + "/" + HomeScene.Name(c));
	}
	/// <summary>
	/// Returns a list built from the sequence before it is walked.
	/// </summary>
	static IEnumerable<Transform> children(IEnumerable<Transform> list) { return list.ToList(); }
}
