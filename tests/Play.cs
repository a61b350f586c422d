using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A run of the example host in a fresh data folder, driven by its commands.</summary>
public class Play {
	public readonly StringWriter log = new StringWriter();
	readonly Game game;

	/// <summary>prefs: "key=value" lines, as an earlier run would have left them.</summary>
	public Play(params string[] prefs) {
		string dir = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		File.WriteAllLines(Path.Combine(dir, "playerprefs.txt"), prefs);
		Console.SetOut(log);
		UnityEngine.Random.seed = 7;
		game = new Game(dir);
		// A new process reads its language afresh.
		Loc.loadLangFile();
	}

	public Play Run(params string[] commands) {
		foreach (string c in commands) game.Run(c);
		return this;
	}

	public Play Frames(int n) {
		return Run("frames " + n);
	}

	/// <summary>Scene 0 shows the menu after a second.</summary>
	public Play Menu() {
		return Frames(60);
	}

	/// <summary>Loads the level as the end menu's buttons do; its scripts have started.</summary>
	public Play Level(int scene) {
		if (Application.loadedLevel == 0) Menu();
		LoadingScreen.Load(scene);
		return Frames(2);
	}

	public Play Until(Func<bool> done, int maxFrames) {
		for (int i = 0; i < maxFrames && !done(); i++) Frames(1);
		Assert.True(done(), "not reached within " + maxFrames + " frames");
		return this;
	}

	/// <summary>Walks the player with the Horizontal axis until it stands at x, or the round ends.</summary>
	public Play WalkTo(float x) {
		Transform player = Find("Player").transform;
		Until(() => {
			float dx = x - player.position.x;
			bool done = Math.Abs(dx) < 0.3f || player.GetComponent<PlayerControl>().stopControls;
			Input.SetAxis("Horizontal", done ? 0 : Math.Sign(dx) * 0.002f);
			return done;
		}, 2000);
		return Frames(1);
	}

	/// <summary>Runs the frames firing at the nearest enemy.</summary>
	public Play Defend(int frames) {
		Transform player = Find("Player").transform;
		Input.SetKey(KeyCode.Space, true);
		for (int i = 0; i < frames; i++) {
			Enemy e = Enemies().OrderBy(x => Math.Abs(x.transform.position.x - player.position.x)).FirstOrDefault();
			Input.SetAxis("Mouse X", e == null ? 0 : Math.Sign(e.transform.position.x - player.position.x));
			Frames(1);
		}
		Input.SetKey(KeyCode.Space, false);
		return this;
	}

	/// <summary>Takes a crate from the pool onto the player, as if the player had walked into it.</summary>
	public Play Crate(string name) {
		GameObject crate = ObjectPool.instance.GetObjectForType(name, true);
		crate.transform.position = Find("Player").transform.position;
		return Frames(1);
	}

	public int Count(string logged) {
		return log.ToString().Split('\n').Count(l => l.Contains(logged));
	}

	public static GameObject Find(string name) {
		return GameObject.Find(name);
	}

	/// <summary>Active or not.</summary>
	public static GameObject Any(string name) {
		return Engine.Objects().First(g => g.name == name);
	}

	public static T Get<T>(string name) where T : class {
		return Any(name).GetComponent<T>();
	}

	public static string Text(string name) {
		return Get<Text>(name).text;
	}

	public static List<Enemy> Enemies() {
		return Engine.Objects().Where(g => g.activeInHierarchy && g.tag == "Enemy").Select(g => g.GetComponent<Enemy>()).Where(e => !e.dead).ToList();
	}
}
