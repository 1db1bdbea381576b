// The start: starts the time-server stand-in and the loading scene, which loads the main scene (or,
// with the argument adtest, builds the ad test screen), and runs frames at 30 a second of game time
// while it reads the player's commands from standard input, one a line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {
	public const float FrameTime = 1f / 30f;

	public static int Main(string[] args) {
		using TimeServer timeServer = new TimeServer();
		Environment.SetEnvironmentVariable("http_proxy", timeServer.Url);
		if (args.Contains("adtest")) {
			Scene.BuildAdTest();
		} else {
			Scene.BuildLoading();
			while (Application.loadedLevelName != "Main") { Engine.Frame(FrameTime); }
		}
		Engine.Frame(FrameTime);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) {
			string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) { continue; }
			string argument = words.Length > 1 ? words[1] : "";
			switch (words[0]) {
				case "tap":
					GameObject target = Find(argument);
					if (target == null) { Console.WriteLine("No active object " + argument); break; }
					Engine.Tap(target);
					Engine.Frame(FrameTime);
					break;
				case "wait":
					Wait(float.Parse(argument, CultureInfo.InvariantCulture));
					break;
				case "key":
					Engine.Key(KeyCode.Escape);
					Engine.Frame(FrameTime);
					break;
				case "pause":
					Engine.Pause(true);
					break;
				case "resume":
					Engine.Pause(false);
					Engine.Frame(FrameTime);
					break;
				case "show":
					Console.Write(Show());
					break;
				case "quit":
					Engine.Quit();
					break;
				default:
					Console.WriteLine("Commands: tap NAME, wait SECONDS, key escape, pause, resume, show, quit");
					break;
			}
		}
		if (!Engine.QuitRequested) { Engine.Quit(); }
		return 0;
	}

	/// <summary>Runs that much game time, 30 frames a second.</summary>
	public static void Wait(float seconds) {
		for (int i = 0; i < Math.Round(seconds * 30f) && !Engine.QuitRequested; i++) { Engine.Frame(FrameTime); }
	}

	/// <summary>
	/// The active button or collider of this name (a clone's too), or whose path ends with it
	/// ("Window/Close"); else
	/// the button that holds an active label showing it (a shop row by its item's name); else any
	/// active object of that name.
	/// </summary>
	public static GameObject Find(string name) {
		GameObject[] named = Engine.SceneObjects.Where(g => g.activeInHierarchy
			&& (g.name == name || g.name == name + "(Clone)" || name.Contains('/') && Path(g).EndsWith("/" + name))).ToArray();
		GameObject tappable = named.LastOrDefault(g => g.GetComponent<UIButton>() != null || g.GetComponent<Collider2D>() != null);
		if (tappable != null) { return tappable; }
		UILabel label = Engine.SceneObjects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<UILabel>()).FirstOrDefault(l => l != null && l.text == name);
		for (Transform t = label == null ? null : label.transform; t != null; t = t.parent) {
			if (t.GetComponent<UIButton>() != null) { return t.gameObject; }
		}
		return named.LastOrDefault();
	}

	static string Path(GameObject g) {
		return g.transform.parent == null ? g.name : Path(g.transform.parent.gameObject) + "/" + g.name;
	}

	/// <summary>
	/// Each active object that has a label or sprite, with its text or sprite name and its colour
	/// when that is not white; a disabled button is marked. A world sprite that is drawn, the
	/// last animation an animator was told to play and a particle system that is on show too.
	/// </summary>
	public static string Show() {
		var lines = Engine.SceneObjects.Where(g => g.activeInHierarchy).SelectMany(g =>
			g.GetComponents<UILabel>().Select(l => Path(g) + ": \"" + l.text + "\"" + Tint(l))
			.Concat(g.GetComponents<UISprite>().Select(s => Path(g) + ": [" + s.spriteName + "]" + Tint(s)
				+ (g.GetComponent<UIButton>() != null && !g.GetComponent<UIButton>().isEnabled ? " (disabled)" : "")))
			.Concat(g.GetComponents<SpriteRenderer>().Where(r => r.enabled).Select(r => Path(g) + ": [" + (r.sprite == null ? "" : r.sprite.name) + "]"))
			.Concat(g.GetComponents<Animator>().Where(a => a.lastTrigger != null).Select(a => Path(g) + ": plays " + a.lastTrigger))
			.Concat(g.GetComponents<ParticleSystem>().Select(p => Path(g) + ": particles, " + p.emissionRate + " a second")));
		return string.Concat(lines.Select(l => l + "\n"));
	}

	static string Tint(UIWidget w) {
		Color c = w.color;
		return c.r == 1f && c.g == 1f && c.b == 1f ? "" : string.Format(CultureInfo.InvariantCulture, " (colour {0:F2} {1:F2} {2:F2})", c.r, c.g, c.b);
	}
}
