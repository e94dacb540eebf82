// Stand-in for the Unity engine (not Unity itself): the player loop that the host drives, in
// fixed frames of 0.02 s, with plain physics, time, input, level loads and a printed screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine {
	public static class Engine {
		public const float Frame = 0.02f;
		// Builds the named scene's objects; set by the host.
		public static Action<string> build;
		internal static bool building;
		internal static List<Object> doomed = new List<Object>();
		internal static List<Timer> invokes = new List<Timer>();
		internal static List<Routine> routines = new List<Routine>();
		static HashSet<(Rigidbody, BoxCollider)> touching = new HashSet<(Rigidbody, BoxCollider)>();
		static int frame;

		internal class Timer { public MonoBehaviour owner; public string method; public float at; }
		internal class Routine { public MonoBehaviour owner; public string name; public IEnumerator body; public float until; public int frame; public bool done; }

		// A new launch: nothing of the last one is left, and PlayerPrefs are read again.
		public static void Reset() {
			foreach (GameObject g in GameObject.all.ToArray())
				Kill(g);
			invokes.Clear();
			routines.Clear();
			touching.Clear();
			Time.fixedTime = Time.timeSinceLevelLoad = 0;
			Time.timeScale = AudioListener.volume = 1;
			Input.mouseButton = Input.wasHeld = false;
			Application.levelToLoad = null;
			PlayerPrefs.prefs = null;
		}

		// Application.LoadLevel: all but the kept objects go, the host builds the scene, then
		// its objects wake.
		public static void Load(string scene) {
			foreach (GameObject g in GameObject.all.ToArray())
				if (!Root(g).kept)
					Kill(g);
			int first = GameObject.all.Count;
			building = true;
			build(scene);
			building = false;
			Time.levelStart = Time.fixedTime;
			foreach (GameObject g in GameObject.all.Skip(first).Where(g => g.transform.parent == null).ToArray())
				Wake(g);
		}

		// A prefab: kept out of the scene, so that only its clones take part.
		public static GameObject Prefab(GameObject g) {
			foreach (Transform t in g.transform.children)
				Prefab(t.gameObject);
			GameObject.all.Remove(g);
			return g;
		}

		public static void Step() {
			frame++;
			Time.unscaledDeltaTime = Frame;
			Time.deltaTime = Frame * Time.timeScale;
			Time.fixedTime += Time.deltaTime;
			Time.timeSinceLevelLoad = Time.fixedTime - Time.levelStart;
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.started)) {
				b.started = true;
				Call(b, "Start");
			}
			if (Time.timeScale > 0) {
				Send("FixedUpdate");
				Physics();
			}
			Send("Update");
			foreach (Routine r in routines.ToArray())
				if (!r.done && r.frame < frame && r.until <= Time.fixedTime)
					Resume(r);
			routines.RemoveAll(r => r.done);
			foreach (Timer t in invokes.Where(t => t.at <= Time.fixedTime).ToArray()) {
				invokes.Remove(t);
				if (t.owner)
					Call(t.owner, t.method);
			}
			Send("LateUpdate");
			GUI.labels.Clear();
			Send("OnGUI");
			Input.wasHeld = Input.mouseButton;
			Flush();
			if (Application.levelToLoad != null) {
				string scene = Application.levelToLoad;
				Application.levelToLoad = null;
				Load(scene);
				Flush();
			}
		}

		// What a player would see: each shown object's text, sprite, overlay and texture, and the
		// GUI labels of the last frame.
		public static string Render() {
			var s = new StringBuilder();
			foreach (GameObject g in GameObject.all.Where(g => g.activeInHierarchy && Shown(g.transform))) {
				Vector3 p = g.transform.position;
				string at = string.Format("{0} ({1:0.0}, {2:0.0}): ", g.name, p.x, p.y);
				foreach (Component c in g.components) {
					if (c is TextMesh t && !string.IsNullOrEmpty(t.text))
						s.AppendLine(at + "\"" + t.text + "\"");
					else if (c is SpriteRenderer r && r.enabled && r.sprite)
						s.AppendLine(at + r.sprite.name + ", " + r.color);
					else if (c is GUITexture u)
						s.AppendLine(at + "overlay alpha " + u.color.a.ToString("0.00"));
					else if (c is Renderer m && !(c is SpriteRenderer) && m.material.mainTexture)
						s.AppendLine(at + "texture " + m.material.mainTexture.width + "x" + m.material.mainTexture.height);
				}
			}
			foreach (string l in GUI.labels)
				s.AppendLine("label: " + l);
			return s.ToString();
		}

		static bool Shown(Transform t) { return t == null || (t.localScale.x != 0 && t.localScale.y != 0 && Shown(t.parent)); }
		static GameObject Root(GameObject g) { return g.transform.parent == null ? g : Root(g.transform.parent.gameObject); }

		internal static T[] Alive<T>() { return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray(); }
		static IEnumerable<MonoBehaviour> Behaviours() { return Alive<MonoBehaviour>().Where(b => b.enabled && b.awoken); }

		static void Send(string method) {
			foreach (MonoBehaviour b in Behaviours())
				if (b)
					Call(b, method);
		}

		// Awake once, then OnEnable, for the behaviours of an object that has become active.
		internal static void Wake(GameObject g) {
			if (!g.activeInHierarchy)
				return;
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
				Wake(b);
			foreach (Transform t in g.transform.children.ToArray())
				Wake(t.gameObject);
		}

		internal static void Wake(MonoBehaviour b) {
			if (!b.awoken) {
				b.awoken = true;
				Call(b, "Awake");
			}
			if (b.enabled)
				Call(b, "OnEnable");
		}

		// Calls a method by name, private ones too; an exception is printed and play goes on,
		// as in Unity's console.
		internal static object Call(MonoBehaviour b, string method, object value = null) {
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				return m?.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
			} catch (TargetInvocationException e) {
				Console.WriteLine(e.InnerException);
				return null;
			}
		}

		internal static void Run(MonoBehaviour owner, IEnumerator body, string name) {
			var r = new Routine { owner = owner, body = body, name = name };
			routines.Add(r);
			Resume(r);
		}

		static void Resume(Routine r) {
			r.frame = frame;
			try {
				r.done = !r.owner || !r.body.MoveNext();
			} catch (Exception e) {
				Console.WriteLine(e);
				r.done = true;
			}
			if (!r.done && r.body.Current is WaitForSeconds w)
				r.until = Time.fixedTime + w.seconds;
		}

		// A rigidbody moves by its velocity; one that enters a box collider has its z velocity
		// turned back, damped, and both objects get OnCollisionEnter.
		static void Physics() {
			BoxCollider[] boxes = Alive<BoxCollider>();
			foreach (Rigidbody rb in Alive<Rigidbody>()) {
				rb.transform.position += rb.velocity * Frame;
				foreach (BoxCollider box in boxes) {
					Vector3 d = rb.transform.position - box.transform.position - box.center;
					bool inside = Math.Abs(d.x) * 2 <= box.size.x && Math.Abs(d.y) * 2 <= box.size.y && Math.Abs(d.z) * 2 <= box.size.z;
					if (!inside)
						touching.Remove((rb, box));
					else if (touching.Add((rb, box))) {
						rb.velocity.z *= -0.3f;
						rb.gameObject.SendMessage("OnCollisionEnter", new Collision());
						box.gameObject.SendMessage("OnCollisionEnter", new Collision());
					}
				}
			}
		}

		static void Flush() {
			foreach (Object o in doomed.ToArray()) {
				if (o is Component c) {
					c.destroyed = true;
					c.gameObject.components.Remove(c);
				} else {
					Kill((GameObject)o);
					((GameObject)o).transform.parent = null;
				}
			}
			doomed.Clear();
		}

		static void Kill(GameObject g) {
			g.destroyed = true;
			foreach (Component c in g.components)
				c.destroyed = true;
			GameObject.all.Remove(g);
			foreach (Transform t in g.transform.children)
				Kill(t.gameObject);
		}
	}

	public static class Time {
		public static float timeScale = 1, deltaTime, unscaledDeltaTime, fixedTime, timeSinceLevelLoad;
		internal static float levelStart;
	}

	// The host sets the pointer and the held button; down and up follow from the last frame.
	public static class Input {
		public static Vector3 mousePosition;
		public static bool mouseButton;
		internal static bool wasHeld;
		public static bool GetMouseButtonDown(int button) { return mouseButton && !wasHeld; }
		public static bool GetMouseButtonUp(int button) { return !mouseButton && wasHeld; }
	}

	public static class Screen {
		public static int width = 320, height = 480;
	}

	public static class Application {
		internal static string levelToLoad;
		public static void LoadLevel(string name) { levelToLoad = name; }
		public static void OpenURL(string url) { Console.WriteLine("open url " + url); }
	}
}
