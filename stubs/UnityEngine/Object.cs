// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform, RectTransform): only what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object {
		string objectName;
		internal bool destroyed;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		static bool alive(Object o) {
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static implicit operator bool(Object o) {
			return alive(o);
		}

		public static bool operator ==(Object a, Object b) {
			if (ReferenceEquals(b, null)) return !alive(a);
			if (ReferenceEquals(a, null)) return !alive(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		/// <summary>
		/// Gives only the name. Unity's Object.ToString adds the type in parentheses after it.
		/// </summary>
		public override string ToString() {
			return name;
		}

		/// <summary>
		/// Destruction takes effect at once here and sends no OnDisable or OnDestroy. Unity
		/// destroys the object at the end of the frame and sends those messages.
		/// </summary>
		public static void Destroy(Object o) {
			GameObject go = o as GameObject;
			if (go != null) {
				Engine.DestroyTree(go);
			} else if (o is Component c && !(o is Transform)) {
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				Engine.StopCoroutines(c);
			}
		}

		public static void DontDestroyOnLoad(Object o) {
			GameObject go = o as GameObject ?? ((Component)o).gameObject;
			go.transform.root.gameObject.keep = true;
		}

		/// <summary>
		/// Copies a GameObject (or a component's GameObject) with its children and components;
		/// references inside the copy point into the copy.
		/// </summary>
		public static Object Instantiate(Object original) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			Engine.building++;
			GameObject copy = copyTree(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map.ToList()) {
				if (pair.Value is Component c && !(c is Transform)) {
					remap(c, map);
				}
			}
			copy.name = source.name + "(Clone)";
			Engine.building--;
			if (copy.activeInHierarchy) Engine.Activate(copy);
			return original is GameObject ? copy : map[original];
		}

		static GameObject copyTree(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			GameObject go = new GameObject(source.name, source.transform is RectTransform ? typeof(RectTransform) : null);
			map[source] = go;
			map[source.transform] = go.transform;
			go.tag = source.tag;
			go.layer = source.layer;
			go.active = source.active;
			Transform t = go.transform;
			t.parentT = parent;
			if (parent != null) parent.children.Add(t);
			t.localPosition = source.transform.localPosition;
			t.localScale = source.transform.localScale;
			t.rotation = source.transform.rotation;
			if (t is RectTransform rt) {
				rt.anchoredPosition = ((RectTransform)source.transform).anchoredPosition;
				rt.sizeDelta = ((RectTransform)source.transform).sizeDelta;
			}
			foreach (Component c in source.components) {
				if (c is Transform) continue;
				// Clone copies every field, private ones included, and a List field stays shared
				// with the original. Unity's Instantiate copies only serialized fields and gives
				// the copy its own lists. Fields Unity doesn't serialize keep their initial values
				// there.
				Component clone = c.Clone();
				clone.go = go;
				clone.awoken = false;
				clone.destroyed = false;
				if (clone is MonoBehaviour mb) mb.started = false;
				go.components.Add(clone);
				map[c] = clone;
			}
			foreach (Transform child in source.transform.children) {
				copyTree(child.gameObject, t, map);
			}
			return go;
		}

		static void remap(Component c, Dictionary<Object, Object> map) {
			for (Type type = c.GetType(); type != typeof(Component); type = type.BaseType) {
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object value = f.GetValue(c);
					if (value is Object o && map.TryGetValue(o, out Object mapped)) {
						f.SetValue(c, mapped);
					} else if (value is Array arr && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType())) {
						Array copy = (Array)arr.Clone();
						for (int i = 0; i < copy.Length; i++) {
							if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) copy.SetValue(m, i);
						}
						f.SetValue(c, copy);
					}
				}
			}
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool keep;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject(string name) : this(name, null) {
		}

		/// <summary>
		/// Given typeof(RectTransform), the object gets a RectTransform, as a UI object does.
		/// </summary>
		public GameObject(string name, Type transformType) {
			this.name = name;
			// Any type other than RectTransform is ignored here and adds no component. Unity's
			// constructor adds a component for each type given.
			transform = transformType == typeof(RectTransform) ? new RectTransform() : new Transform();
			transform.go = this;
			transform.awoken = true;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			if (active == value) return;
			bool before = activeInHierarchy;
			active = value;
			if (Engine.building > 0 || before == activeInHierarchy) return;
			if (value) Engine.Activate(this);
			else Engine.Deactivate(this);
		}

		public T GetComponent<T>() where T : class {
			foreach (Component c in components) {
				if (c is T t) return t;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component {
			T c = (T)Activator.CreateInstance(typeof(T), true);
			c.go = this;
			components.Add(c);
			if (Engine.building == 0 && activeInHierarchy) Engine.Wake(c);
			return c;
		}

		public Rigidbody2D rigidbody2D {
			get { return GetComponent<Rigidbody2D>(); }
		}

		public static GameObject Find(string name) {
			// Matches the whole name only. Unity's GameObject.Find also accepts a path with
			// slashes.
			return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			return Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object {
		internal GameObject go;
		internal bool awoken;

		public GameObject gameObject {
			get { return go; }
		}

		public Transform transform {
			get { return go.transform; }
		}

		public string tag {
			get { return go.tag; }
		}

		public override string name {
			get { return go.name; }
			set { go.name = value; }
		}

		internal virtual Component Clone() {
			return (Component)MemberwiseClone();
		}

		internal virtual void EngineEnable(bool on) {
		}

		public T GetComponent<T>() where T : class {
			return go.GetComponent<T>();
		}

		public T[] GetComponents<T>() where T : class {
			return go.components.OfType<T>().ToArray();
		}

		public T[] GetComponentsInChildren<T>() where T : class {
			List<T> found = new List<T>();
			collect(go, found);
			return found.ToArray();
		}

		public T GetComponentInChildren<T>() where T : class {
			return GetComponentsInChildren<T>().FirstOrDefault();
		}

		static void collect<T>(GameObject g, List<T> found) where T : class {
			if (!g.activeInHierarchy) return;
			found.AddRange(g.components.OfType<T>());
			foreach (Transform child in g.transform.children) {
				collect(child.gameObject, found);
			}
		}

		public AudioSource audio {
			get { return GetComponent<AudioSource>(); }
		}

		public Rigidbody2D rigidbody2D {
			get { return GetComponent<Rigidbody2D>(); }
		}

		public ParticleSystem particleSystem {
			get { return GetComponent<ParticleSystem>(); }
		}

		public GUITexture guiTexture {
			get { return GetComponent<GUITexture>(); }
		}

		public Renderer renderer {
			get { return GetComponent<Renderer>(); }
		}
	}

	public class Behaviour : Component {
		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				if (awoken && go.activeInHierarchy) Engine.EnableChanged(this, value);
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			return Engine.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName, object value) {
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			return StartCoroutine((IEnumerator)m.Invoke(this, args));
		}

		public Coroutine StartCoroutine(string methodName) {
			return StartCoroutine(methodName, null);
		}
	}

	public class Coroutine {
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal float resumeAt;
		internal int frame;
		internal bool done;
	}

	public class Transform : Component, IEnumerable {
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		internal override Component Clone() {
			throw new InvalidOperationException("a Transform is copied with its GameObject");
		}

		internal Vector3 lossyScale {
			get {
				Vector3 s = localScale;
				for (Transform p = parentT; p != null; p = p.parentT) s = Vector3.Scale(s, p.localScale);
				return s;
			}
		}

		public Vector3 position {
			get {
				if (parentT == null) return localPosition;
				// Only the parent's scale and position are applied, and the parent's rotation is
				// ignored, unlike Unity. rotation is stored as set and is not combined with the
				// parent's.
				return parentT.position + Vector3.Scale(parentT.lossyScale, localPosition);
			}
			set {
				if (parentT == null) {
					localPosition = value;
					return;
				}
				Vector3 s = parentT.lossyScale;
				Vector3 d = value - parentT.position;
				localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
			}
		}

		public Transform parent {
			get { return parentT; }
			set {
				Vector3 world = position;
				if (parentT != null) parentT.children.Remove(this);
				parentT = value;
				if (value != null) value.children.Add(this);
				position = world;
			}
		}

		public Transform root {
			get { return parentT == null ? this : parentT.root; }
		}

		public Transform Find(string name) {
			// Looks only at direct children, by exact name. Unity's Transform.Find also follows a
			// path such as a/b.
			return children.FirstOrDefault(c => c.name == name);
		}

		public IEnumerator GetEnumerator() {
			return children.ToList().GetEnumerator();
		}
	}

	public class RectTransform : Transform {
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta;
	}
}
