// Stand-in for the Unity engine's player loop: it builds scenes through the builder that the host
// registers, sends the scripts their messages by name, runs coroutines and fixed-step frames.
// Not part of Unity's API: the host (example/) drives the game through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static int building;
		internal static int frame;
		internal static float realTime;
		static List<Coroutine> coroutines = new List<Coroutine>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static Dictionary<string, int> layers = new Dictionary<string, int>();
		internal static List<AsyncOperation> loading = new List<AsyncOperation>();
		static int pendingLevel = -1;

		/// <summary>The host's scene builder: it creates the objects of the scene with that index.</summary>
		public static Action<int> sceneBuilder;
		/// <summary>Scene names by index, for Application.LoadLevel(string).</summary>
		public static string[] sceneNames = new string[0];
		public const float fixedStep = 0.02f;
		public static bool quit;

		/// <summary>Clears every object and all engine state; PlayerPrefs are read from dataPath.</summary>
		public static void Reset(string dataPath) {
			foreach (GameObject g in objects.ToList()) DestroyTree(g);
			coroutines.Clear();
			loading.Clear();
			pendingLevel = -1;
			frame = 0;
			realTime = 0;
			quit = false;
			Time.time = 0;
			Time.deltaTime = 0;
			Time.timeScale = 1;
			Input.Clear();
			Physics2D.contacts.Clear();
			layers = new Dictionary<string, int> { { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };
			Application.persistentDataPath = dataPath;
			PlayerPrefs.Load();
			Social.Active = null;
			Soomla.Store.StoreInventory.balances.Clear();
			ChartboostSDK.Chartboost.Reset();
		}

		/// <summary>Every object of the loaded scenes, active or not.</summary>
		public static List<GameObject> Objects() {
			return objects.ToList();
		}

		public static void RegisterLayer(string name, int index) {
			layers[name] = index;
		}

		/// <summary>Loads a scene now: every object not kept by DontDestroyOnLoad goes; then OnLevelWasLoaded.</summary>
		public static void LoadScene(int index) {
			foreach (GameObject g in objects.ToList()) {
				if (!g.transform.root.gameObject.keep) DestroyTree(g);
			}
			Physics2D.contacts.Clear();
			Application.level = index;
			int first = objects.Count;
			building++;
			sceneBuilder(index);
			building--;
			foreach (GameObject g in objects.Skip(first).ToList()) {
				if (g.transform.parentT == null && g.activeInHierarchy) Activate(g);
			}
			foreach (MonoBehaviour b in live()) {
				if (isLive(b)) Send(b, "OnLevelWasLoaded", index);
			}
		}

		internal static void RequestLoad(int index) {
			pendingLevel = index;
		}

		/// <summary>One frame: Start, FixedUpdate, physics, Update, coroutines, then scene loads.</summary>
		public static void Frame() {
			frame++;
			Time.deltaTime = fixedStep * Time.timeScale;
			Time.time += Time.deltaTime;
			realTime += fixedStep;
			foreach (MonoBehaviour b in live()) {
				if (!b.started && isLive(b)) {
					b.started = true;
					Send(b, "Start", null);
				}
			}
			if (Time.deltaTime > 0) {
				foreach (MonoBehaviour b in live()) {
					if (b.started && isLive(b)) Send(b, "FixedUpdate", null);
				}
				Physics2D.Step(Time.deltaTime);
			}
			foreach (MonoBehaviour b in live()) {
				if (b.started && isLive(b)) Send(b, "Update", null);
			}
			foreach (Coroutine c in coroutines.ToList()) {
				if (!c.done && c.frame < frame && Time.time >= c.resumeAt) Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
			Input.EndFrame();
			foreach (AsyncOperation op in loading.ToList()) {
				op.progress = Math.Min(0.9f, op.progress + 0.3f);
				if (op.progress >= 0.9f && op.allowSceneActivation) {
					loading.Remove(op);
					op.progress = 1f;
					pendingLevel = op.level;
				}
			}
			if (pendingLevel >= 0) {
				int level = pendingLevel;
				pendingLevel = -1;
				LoadScene(level);
			}
		}

		static List<MonoBehaviour> live() {
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}

		static bool isLive(MonoBehaviour b) {
			return !b.destroyed && b.enabled && b.awoken && b.go.activeInHierarchy;
		}

		internal static MethodInfo FindMethod(Type type, string name) {
			MethodInfo m;
			if (methods.TryGetValue((type, name), out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
			}
			methods[(type, name)] = m;
			return m;
		}

		/// <summary>Calls the message by name when the script has it; an exception is logged, as the engine does.</summary>
		internal static void Send(MonoBehaviour b, string message, object arg) {
			MethodInfo m = FindMethod(b.GetType(), message);
			if (m == null) return;
			try {
				m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { arg });
			} catch (TargetInvocationException e) {
				Debug.LogError("Exception in " + b.GetType().Name + "." + message + ": " + e.InnerException);
			}
		}

		/// <summary>Sends a message to every script on the object, enabled or not.</summary>
		internal static void SendAll(GameObject g, string message, object arg) {
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) {
				if (!b.destroyed && g.activeInHierarchy) Send(b, message, arg);
			}
		}

		internal static void Wake(Component c) {
			if (!c.awoken) {
				c.awoken = true;
				if (c is MonoBehaviour mb) Send(mb, "Awake", null);
			}
			if (c is Behaviour b && b.enabled && !c.destroyed && c.go.activeInHierarchy) {
				c.EngineEnable(true);
				if (c is MonoBehaviour m) Send(m, "OnEnable", null);
			}
		}

		/// <summary>Awake (once) and OnEnable for the object and its active children.</summary>
		internal static void Activate(GameObject g) {
			foreach (Component c in g.components.ToList()) {
				if (g.activeInHierarchy) Wake(c);
			}
			foreach (Transform child in g.transform.children.ToList()) {
				if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
			}
		}

		/// <summary>OnDisable for the object and its children that were active; their coroutines stop.</summary>
		internal static void Deactivate(GameObject g) {
			foreach (Component c in g.components.ToList()) {
				if (c is Behaviour b && b.enabled && c.awoken) {
					c.EngineEnable(false);
					if (c is MonoBehaviour m) Send(m, "OnDisable", null);
				}
				StopCoroutines(c);
			}
			foreach (Transform child in g.transform.children.ToList()) {
				if (child.gameObject.active) Deactivate(child.gameObject);
			}
		}

		internal static void EnableChanged(Behaviour b, bool on) {
			b.EngineEnable(on);
			if (b is MonoBehaviour m) Send(m, on ? "OnEnable" : "OnDisable", null);
		}

		internal static void DestroyTree(GameObject g) {
			foreach (Transform child in g.transform.children.ToList()) DestroyTree(child.gameObject);
			g.destroyed = true;
			foreach (Component c in g.components) {
				c.destroyed = true;
				StopCoroutines(c);
			}
			objects.Remove(g);
			if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
		}

		internal static void StopCoroutines(Component c) {
			foreach (Coroutine r in coroutines) {
				if (r.owner == c) r.done = true;
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			if (!owner.go.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { routine = routine, owner = owner };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		/// <summary>Runs the coroutine to its next yield: WaitForSeconds waits in game time, anything else a frame.</summary>
		static void Advance(Coroutine c) {
			try {
				if (!c.routine.MoveNext()) {
					c.done = true;
					return;
				}
			} catch (Exception e) {
				Debug.LogError("Exception in coroutine of " + c.owner.GetType().Name + ": " + e);
				c.done = true;
				return;
			}
			WaitForSeconds w = c.routine.Current as WaitForSeconds;
			c.resumeAt = w != null ? Time.time + w.seconds : 0;
			c.frame = frame;
		}

		/// <summary>OnApplicationQuit to every script, then the loop ends.</summary>
		internal static void Quit() {
			foreach (MonoBehaviour b in live()) Send(b, "OnApplicationQuit", null);
			quit = true;
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}
}
