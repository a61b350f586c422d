// Stand-in for the Unity engine's runtime services: Time, Input, Screen, Camera, LayerMask, Debug,
// PlayerPrefs (kept in a file under persistentDataPath), Application (scene loads through the
// host's builder), Resources (TextAssets from the output's Resources folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time {
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1f;
	}

	public enum KeyCode { None, Space, Escape }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>The host sets keys, axes and touches (SetKey, SetAxis, SetTouches); the game reads them.</summary>
	public static class Input {
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static Touch[] current = new Touch[0];

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

		public static float GetAxis(string name) {
			float v;
			return axes.TryGetValue(name, out v) ? v : 0f;
		}

		public static Touch[] touches { get { return current; } }
		public static int touchCount { get { return current.Length; } }

		public static void SetKey(KeyCode key, bool pressed) {
			if (pressed && held.Add(key)) down.Add(key);
			if (!pressed && held.Remove(key)) up.Add(key);
		}

		public static void SetAxis(string name, float value) {
			axes[name] = value;
		}

		public static void SetTouches(params Touch[] touches) {
			current = touches;
		}

		internal static void EndFrame() {
			down.Clear();
			up.Clear();
		}

		internal static void Clear() {
			held.Clear();
			EndFrame();
			axes.Clear();
			current = new Touch[0];
		}
	}

	public static class Screen {
		public static int width = 1970;
		public static int height = 1230;
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5f;

		/// <summary>Orthographic: the screen maps onto a view 2*orthographicSize high around the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			float aspect = (float)Screen.width / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * orthographicSize * aspect, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, p.z);
		}
	}

	public struct LayerMask {
		public int value;

		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }

		public static int NameToLayer(string name) {
			int index;
			return Engine.layers.TryGetValue(name, out index) ? index : -1;
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}

		public static void LogError(object message) {
			Console.WriteLine("ERROR: " + message);
		}
	}

	public static class PlayerPrefs {
		static Dictionary<string, int> values = new Dictionary<string, int>();

		static string path {
			get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); }
		}

		internal static void Load() {
			values = new Dictionary<string, int>();
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path)) {
				int eq = line.LastIndexOf('=');
				int v;
				if (eq > 0 && int.TryParse(line.Substring(eq + 1), out v)) values[line.Substring(0, eq)] = v;
			}
		}

		public static int GetInt(string key) {
			int v;
			return values.TryGetValue(key, out v) ? v : 0;
		}

		/// <summary>Written through at once, as a device keeps its preferences when the game is killed.</summary>
		public static void SetInt(string key, int value) {
			values[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public enum SystemLanguage { English, Russian, Ukrainian }

	public class AsyncOperation {
		internal int level;
		public float progress;
		public bool allowSceneActivation = true;
	}

	public static class Application {
		internal static int level;
		public static string persistentDataPath = ".";
		public static int targetFrameRate;

		public static int loadedLevel { get { return level; } }

		/// <summary>From the LANG variable, as a device reports its language.</summary>
		public static SystemLanguage systemLanguage {
			get {
				string lang = Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
				if (lang.StartsWith("ru")) return SystemLanguage.Russian;
				if (lang.StartsWith("uk")) return SystemLanguage.Ukrainian;
				return SystemLanguage.English;
			}
		}

		/// <summary>The scene loads at the end of this frame.</summary>
		public static void LoadLevel(int index) {
			Engine.RequestLoad(index);
		}

		public static void LoadLevel(string name) {
			LoadLevel(Array.IndexOf(Engine.sceneNames, name));
		}

		/// <summary>Progress rises each frame to 0.9; the scene loads once allowSceneActivation holds.</summary>
		public static AsyncOperation LoadLevelAsync(int index) {
			AsyncOperation op = new AsyncOperation { level = index };
			Engine.loading.Add(op);
			return op;
		}

		public static void Quit() {
			Debug.Log("Application.Quit");
			Engine.Quit();
		}
	}

	public class TextAsset : Object {
		public string text;
	}

	public static class Resources {
		/// <summary>A TextAsset read from Resources/NAME.txt beside the program, or null.</summary>
		public static Object Load(string name, Type type) {
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", name + ".txt");
			if (type != typeof(TextAsset) || !File.Exists(file)) return null;
			return new TextAsset { name = name, text = File.ReadAllText(file) };
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute {
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class RequireComponent : Attribute {
		public RequireComponent(Type type) {
		}
	}
}
