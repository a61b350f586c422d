// The start: the engine host's part. It registers the game's layers and scenes, loads scene 0
// and runs frames while it reads commands from standard input (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class Game {
	/// <summary>Player preferences and level progress are kept in dataPath between runs.</summary>
	public Game(string dataPath) {
		Engine.Reset(dataPath);
		Engine.RegisterLayer("Ground", Scenes.groundLayer);
		Engine.RegisterLayer("Enemies", Scenes.enemiesLayer);
		Engine.sceneBuilder = Scenes.Build;
		Engine.sceneNames = Enumerable.Range(0, 32).Select(i => i == 0 ? "loader" : i == 1 ? "menu" : "level" + i).ToArray();
		Engine.LoadScene(0);
	}

	public static void Main(string[] args) {
		Game game = new Game(args.Length > 0 ? args[0] : "data");
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) {
			game.Run(line);
		}
	}

	/// <summary>One command: frames N, hold/release/press KEY, axis NAME VALUE, touch X Y, click OBJECT METHOD [INT], show.</summary>
	public void Run(string line) {
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		switch (w[0]) {
		case "frames":
			frames(int.Parse(w[1]));
			break;
		case "hold":
		case "release":
			Input.SetKey(key(w[1]), w[0] == "hold");
			break;
		case "press":
			Input.SetKey(key(w[1]), true);
			frames(1);
			Input.SetKey(key(w[1]), false);
			break;
		case "axis":
			Input.SetAxis(string.Join(" ", w, 1, w.Length - 2), float.Parse(w[w.Length - 1], CultureInfo.InvariantCulture));
			break;
		case "touch":
			Vector2 p = new Vector2(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture));
			Input.SetTouches(new Touch { position = p, phase = TouchPhase.Began });
			frames(1);
			Input.SetTouches(new Touch { position = p, phase = TouchPhase.Ended });
			frames(1);
			Input.SetTouches();
			break;
		case "click":
			click(w[1], w[2], w.Length > 3 ? w[3] : null);
			break;
		case "show":
			foreach (GameObject g in Engine.Objects().Where(o => o.activeInHierarchy)) {
				Text t = g.GetComponent<Text>();
				if (t != null && t.enabled && t.text.Length > 0) Console.WriteLine(g.name + ": " + t.text.Replace("\n", " | "));
			}
			break;
		default:
			Console.WriteLine("unknown command: " + w[0]);
			break;
		}
	}

	static void frames(int n) {
		for (int i = 0; i < n && !Engine.quit; i++) Engine.Frame();
	}

	static KeyCode key(string name) {
		return (KeyCode)Enum.Parse(typeof(KeyCode), name);
	}

	/// <summary>What a UI button does: the public method of that name on a script of the active object.</summary>
	static void click(string objectName, string method, string arg) {
		GameObject g = GameObject.Find(objectName);
		if (g == null) {
			Console.WriteLine("no active object " + objectName);
			return;
		}
		foreach (MonoBehaviour b in g.GetComponent<Transform>().GetComponents<MonoBehaviour>()) {
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance);
			if (m == null || m.GetParameters().Length != (arg == null ? 0 : 1)) continue;
			object[] args = null;
			if (arg != null) {
				Type type = m.GetParameters()[0].ParameterType;
				args = new object[] { type == typeof(bool) ? (object)(int.Parse(arg) != 0) : int.Parse(arg) };
			}
			try {
				m.Invoke(b, args);
			} catch (TargetInvocationException e) {
				Debug.LogError("Exception in " + method + ": " + e.InnerException);
			}
			return;
		}
		Console.WriteLine("no method " + method + " on " + objectName);
	}
}
