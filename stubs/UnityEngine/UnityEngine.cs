// A plain stand-in for the Unity engine, written from what the scripts of src/ call, with no renderer: the host
// builds a scene in code and runs it with Engine.Frame; colliders are circles; GUI calls are recorded as text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

/// <summary>
/// Scripts reach the host through static tables: a GameObject adds itself to Engine.scene, Destroy
/// and LoadLevel only queue work, and StartCoroutine registers with Engine. Engine.Frame then
/// drives each pass over the live scene in a fixed order. Unlike Unity, Awake and OnEnable are
/// never sent, and FixedUpdate runs exactly once per frame.
/// </summary>
public enum KeyCode { A, D, W, Space, LeftShift }

public enum EventType { Layout, Repaint }

public record Event (EventType type) { public static Event current; }

public record struct Vector3 (float x, float y, float z = 0) {
	public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator - (Vector3 a, Vector3 b) => a + -b;
	public static Vector3 operator - (Vector3 a) => a * -1;
	public static Vector3 operator * (Vector3 a, float f) => new Vector3 (a.x * f, a.y * f, a.z * f);
	public static Vector3 Cross (Vector3 a, Vector3 b) => new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	public float magnitude => MathF.Sqrt (x * x + y * y + z * z);
}

public record struct Quaternion (float x, float y, float z, float w) {
	public static Quaternion identity => new Quaternion (0, 0, 0, 1);
	public static Quaternion AngleAxis (float angle, Vector3 axis) {
		Vector3 a = axis * (MathF.Sin (angle * MathF.PI / 360) / axis.magnitude);
		return new Quaternion (a.x, a.y, a.z, MathF.Cos (angle * MathF.PI / 360));
	}
	// Unity's order: about z, then x, then y.
	public static Quaternion Euler (Vector3 e) => AngleAxis (e.y, new Vector3 (0, 1)) * AngleAxis (e.x, new Vector3 (1, 0)) * AngleAxis (e.z, new Vector3 (0, 0, 1));
	public static Quaternion Inverse (Quaternion q) => new Quaternion (-q.x, -q.y, -q.z, q.w);
	public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (
		a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
		a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
		a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
		a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	public static Vector3 operator * (Quaternion q, Vector3 v) {
		Vector3 u = new Vector3 (q.x, q.y, q.z), t = Vector3.Cross (u, v) * 2;
		return v + t * q.w + Vector3.Cross (u, t);
	}
}

public record struct Rect (float x, float y, float width, float height) {
	public bool Contains (Vector3 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
}

public record struct LayerMask (int value) {
	public static implicit operator LayerMask (int value) => new LayerMask (value);
}

public record WaitForSeconds (float seconds);

public static class Time {
	/// <summary>
	/// This stub fixes it at 0.02, unlike Unity, where deltaTime is the measured length of each
	/// frame.
	/// </summary>
	public static float deltaTime => 0.02f;
}

public class Object {
	internal bool destroyed;
	public static implicit operator bool (Object o) => o is not null && !o.destroyed;

	// Clones each component with its field values; those that pointed at the original or its transform point at the clone's.
	public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
		GameObject o = (GameObject)original, clone = new GameObject (o.name + "(Clone)") { tag = o.tag, layer = o.layer };
		clone.transform.position = position;
		clone.transform.localRotation = rotation;
		// Only this object's own components are copied, unlike Unity, which also clones its child
		// objects.
		foreach (Component c in o.components.Where (c => c is not Transform)) {
			Component copy = (Component)c.MemberwiseClone ();
			for (Type t = copy.GetType (); t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue (copy);
					if (v == o) f.SetValue (copy, clone);
					if (v == o.transform) f.SetValue (copy, clone.transform);
				}
			if (copy is MonoBehaviour m) m.started = false;
			clone.components.Add (copy);
		}
		return clone;
	}

	public static void Destroy (Object obj, float t = 0) => Engine.destroys.Add ((obj, Engine.now + t));
}

public class GameObject : Object {
	public string name, tag = "Untagged";
	public int layer;
	public readonly Transform transform;
	internal readonly List<Component> components = new ();

	// A prefab is kept only as an original to clone: it is not in the scene.
	public GameObject (string name, bool prefab = false) {
		this.name = name;
		transform = AddComponent<Transform> ();
		if (!prefab) Engine.scene.Add (this);
	}

	public T AddComponent<T> () where T : Component, new () {
		T c = new T { gameObject = this };
		components.Add (c);
		return c;
	}
}

public class Component : Object {
	public GameObject gameObject { get; internal set; }
	public Transform transform => gameObject.transform;
}

public class Collider2D : Component {
	public float radius;
}

public class MonoBehaviour : Component {
	internal bool started;
	public void StartCoroutine (IEnumerator routine) => Engine.Run (this, routine);
}

// Position and rotation are world values; a child keeps its local ones, and so moves and turns with its parent.
public class Transform : Component {
	public Transform parent;
	public Vector3 localPosition;
	public Quaternion localRotation = Quaternion.identity;

	public Vector3 position {
		get => parent is null ? localPosition : parent.position + parent.rotation * localPosition;
		set => localPosition = parent is null ? value : Quaternion.Inverse (parent.rotation) * (value - parent.position);
	}
	public Quaternion rotation => parent is null ? localRotation : parent.rotation * localRotation;

	public void Translate (Vector3 v) => position += rotation * v;
	public void Rotate (Vector3 axis, float angle) => localRotation *= Quaternion.AngleAxis (angle, axis);
	public void Rotate (Vector3 euler) => localRotation *= Quaternion.Euler (euler);
}

public static class Input {
	internal static HashSet<KeyCode> held = new (), previous = held;
	public static bool GetKey (KeyCode key) => held.Contains (key);
	public static bool GetKeyDown (KeyCode key) => held.Contains (key) && !previous.Contains (key);
}

public static class Screen {
	/// <summary>
	/// These are fixed defaults that the host may set, unlike Unity, which reports the real screen
	/// size.
	/// </summary>
	public static int width = 800, height = 600;
}

// GUI coordinates: origin top left. The host holds a touch at a point, or null for none.
public static class GUI {
	public static readonly List<string> labels = new ();
	public static Vector3? touch;
	internal static Vector3? previousTouch;
	public static void Label (Rect position, string text) => labels.Add (text);
	public static bool RepeatButton (Rect position, string text) => touch is Vector3 t && position.Contains (t);
	public static bool Button (Rect position, string text) => touch is null && previousTouch is Vector3 t && position.Contains (t);
}

public static class Application {
	// The host's levels by index, as the build settings list scenes.
	public static readonly List<Action> levels = new ();
	public static int loadedLevel { get; internal set; }
	internal static int pending = -1;

	public static void LoadLevel (int index) {
		if (index < levels.Count) pending = index;
		else Console.Error.WriteLine ("LoadLevel: no level " + index);
	}
}

public static class Physics2D {
	public static Collider2D OverlapCircle (Vector3 point, float radius, LayerMask layerMask) =>
		Engine.All<Collider2D> ().FirstOrDefault (c => (layerMask.value & 1 << c.gameObject.layer) != 0 && Engine.Meet (c, point, radius));
}

// The host's side of the engine: the scene, the game clock and the frame loop.
public static class Engine {
	public static readonly List<GameObject> scene = new ();
	internal static double now;
	internal static readonly List<(Object obj, double due)> destroys = new ();
	static readonly List<(MonoBehaviour owner, IEnumerator routine, double due)> routines = new ();
	static HashSet<(Collider2D, Collider2D)> contacts = new ();

	internal static List<T> All<T> () => scene.Where (o => o).SelectMany (o => o.components).OfType<T> ().ToList ();
	internal static bool Meet (Collider2D c, Vector3 point, float radius) {
		Vector3 d = c.transform.position - point;
		return d.x * d.x + d.y * d.y < (c.radius + radius) * (c.radius + radius);
	}

	internal static void Run (MonoBehaviour owner, IEnumerator routine) {
		if (routine.MoveNext ()) routines.Add ((owner, routine, now + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
	}

	static void Call (MonoBehaviour c, string message, params object[] args) =>
		c.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (c, args);

	static void Send (string message, bool started = true) {
		foreach (MonoBehaviour c in All<MonoBehaviour> ().Where (c => c.started == started)) {
			c.started = true;
			Call (c, message);
		}
	}

	// One frame with these keys held: Start, FixedUpdate, contacts, Update, coroutines, OnGUI per EventType (labels are the last
	// pass's, a release goes to the first), then due destroys and level load.
	public static void Frame (params KeyCode[] keys) {
		now += Time.deltaTime;
		Input.previous = Input.held;
		Input.held = new HashSet<KeyCode> (keys);
		Send ("Start", false);
		Send ("FixedUpdate");
		List<Collider2D> cs = All<Collider2D> ();
		HashSet<(Collider2D, Collider2D)> touching = new ();
		for (int i = 0; i < cs.Count; i++)
			for (int j = i + 1; j < cs.Count; j++)
				if (Meet (cs[i], cs[j].transform.position, cs[j].radius)) touching.Add ((cs[i], cs[j]));
		// Unlike Unity, this message goes to any two overlapping circles, with no Rigidbody2D or
		// trigger collider needed on either.
		void Enter (Collider2D a, Collider2D b) => a.gameObject.components.OfType<MonoBehaviour> ().ToList ().ForEach (c => Call (c, "OnTriggerEnter2D", b));
		foreach ((Collider2D a, Collider2D b) in touching.Except (contacts)) {
			Enter (a, b);
			Enter (b, a);
		}
		contacts = touching;
		Send ("Update");
		// A routine started in this frame's Start or Update with no wait is already due, so it
		// resumes in this same pass; Unity resumes a yield of null in the next frame.
		foreach (var r in routines.Where (r => r.due <= now + 1e-4).ToList ()) {
			routines.Remove (r);
			if (r.owner) Run (r.owner, r.routine);
		}
		foreach (EventType e in Enum.GetValues<EventType> ()) {
			GUI.labels.Clear ();
			Event.current = new Event (e);
			Send ("OnGUI");
			GUI.previousTouch = GUI.touch;
		}
		foreach (var d in destroys.Where (d => d.due <= now + 1e-4).ToList ()) {
			destroys.Remove (d);
			Remove (d.obj);
		}
		if (Application.pending >= 0) Load (Application.pending);
	}

	// Removes every object of the scene and builds the level at once.
	public static void Load (int level) {
		Application.pending = -1;
		foreach (GameObject o in scene.ToList ()) Remove (o);
		Application.loadedLevel = level;
		Application.levels[level] ();
	}

	static void Remove (Object obj) {
		obj.destroyed = true;
		if (obj is Component c) c.gameObject.components.Remove (c);
		if (obj is GameObject o) {
			scene.Remove (o);
			o.components.ForEach (c => c.destroyed = true);
		}
	}
}
