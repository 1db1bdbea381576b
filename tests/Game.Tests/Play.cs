// What every test shares: a time-server stand-in for the whole run (the game's request reaches it
// through http_proxy, as in the host), a PlayerPrefs file of each test's own, the host's scene,
// and the host's own calls to run time, tap and read the screen. Tests run one at a time, since
// the game keeps much in static fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable {
	static TimeServer timeServer;
	protected readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;
	readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

	static readonly Dictionary<FieldInfo, object> initialStatics = typeof(PlayerData).Assembly.GetTypes()
		.Where(t => t.Namespace == null && !t.ContainsGenericParameters)
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => !f.IsLiteral && !f.IsInitOnly)
		.ToDictionary(f => f, f => f.GetValue(null));

	static Play() {
		timeServer = new TimeServer();
		Environment.SetEnvironmentVariable("http_proxy", timeServer.Url);
	}

	/// <summary>Stops the time server until the result is disposed.</summary>
	protected static IDisposable TimeServerDown() {
		int port = timeServer.Port;
		timeServer.Dispose();
		return new Restore(() => timeServer = new TimeServer(port));
	}

	sealed class Restore : IDisposable {
		readonly Action action;
		public Restore(Action action) { this.action = action; }
		public void Dispose() { action(); }
	}

	protected Play() {
		Console.SetOut(output);
		SA.Analytics.Google.Manager.Client.sent.Clear();
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
	}

	/// <summary>
	/// Starts the game as the host does: the scene (the main scene unless another builder is
	/// given), then one frame. The game's own classes (those outside a namespace) get back the
	/// static values they had before the first test, as in a new process.
	/// </summary>
	protected void Start(Action build = null) {
		foreach (KeyValuePair<FieldInfo, object> f in initialStatics) { f.Key.SetValue(null, f.Value); }
		(build ?? Scene.Build)();
		Engine.Frame(Program.FrameTime);
	}

	/// <summary>The OS quits the game, and it starts again with what it saved.</summary>
	protected void Restart() {
		Engine.Quit();
		Start();
	}

	protected void Wait(float seconds) { Program.Wait(seconds); }

	protected void Tap(string name) {
		GameObject target = Program.Find(name);
		Assert.True(target != null, "no active object " + name);
		Engine.Tap(target);
		Engine.Frame(Program.FrameTime);
	}

	protected void Escape() {
		Engine.Key(KeyCode.Escape);
		Engine.Frame(Program.FrameTime);
	}

	/// <summary>The video fetched at start is used up elsewhere, and no other has come yet.</summary>
	protected static void UseUpTheVideo() {
		Heyzap.HZIncentivizedAd.SetDisplayListener(null);
		Heyzap.HZIncentivizedAd.Show();
	}

	protected static string Text(string name) { return Program.Find(name).GetComponent<UILabel>().text; }

	protected string SavedPrefs { get { return File.ReadAllText(prefs); } }

	protected static float Energy { get { return Singleton<EnergyManager>.Instance.CurrentEnergy; } }

	/// <summary>The scene goes while this test's file is still the PlayerPrefs file, so nothing it saves reaches the next test.</summary>
	public void Dispose() {
		Engine.Reset();
		Console.SetOut(console);
		File.Delete(prefs);
	}
}
