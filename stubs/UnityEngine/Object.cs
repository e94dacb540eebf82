// Stand-in for the Unity engine (not Unity itself): objects, game objects, components and the
// transform hierarchy, with Unity's null check on destroyed objects and Instantiate cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		string objectName;
		internal bool destroyed;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || (!a && !b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object o) { Engine.doomed.Add(o); }
		public static void DontDestroyOnLoad(Object o) { ((o as Component)?.gameObject ?? (GameObject)o).kept = true; }

		/// <summary>
		/// The rotation argument is ignored in this stub, unlike Unity, which gives the clone that
		/// rotation.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject go = (GameObject)Instantiate(original);
			go.transform.position = position;
			return go;
		}

		// Clones the object with its children and components; references inside the copied
		// hierarchy are pointed at the copies, as Unity does.
		public static Object Instantiate(Object original) {
			var map = new Dictionary<Object, Object>();
			GameObject go = Copy((GameObject)original, map);
			go.name += "(Clone)";
			go.transform.parent = null;
			foreach (Component c in map.Values.OfType<Component>())
				for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object copy))
							f.SetValue(c, copy);
			Engine.Wake(go);
			return go;
		}

		static GameObject Copy(GameObject original, Dictionary<Object, Object> map) {
			var go = new GameObject(original.name) { tag = original.tag, active = original.active };
			map[original] = go;
			go.components.Clear();
			foreach (Component c in original.components) {
				Component k = (Component)c.MemberwiseClone();
				if (k is MonoBehaviour b)
					b.awoken = b.started = false;
				go.components.Add(k);
				map[c] = k;
			}
			go.transform = (Transform)map[original.transform];
			go.transform.children = original.transform.children.Select(t => Copy(t.gameObject, map).transform).ToList();
			return go;
		}
	}

	public sealed class GameObject : Object {
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool active = true, kept;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name) {
			this.name = name;
			all.Add(this);
			transform = AddComponent<Transform>();
		}

		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public void SetActive(bool value) {
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy)
				Engine.Wake(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T { gameObject = this };
			components.Add(c);
			if (!Engine.building && c is MonoBehaviour b && activeInHierarchy)
				Engine.Wake(b);
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>() {
			return components.OfType<T>().Concat(transform.children.Where(t => t.gameObject.active).SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		/// <summary>
		/// This stub neither checks that the object is active nor reports when no script has the
		/// method. Unity sends no messages to inactive objects and, by default, logs an error when
		/// nothing receives one.
		/// </summary>
		public void SendMessage(string method, object value = null) {
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
				Engine.Call(b, method, value);
		}

		public static GameObject Find(string name) { return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public GUITexture guiTexture { get { return gameObject.GetComponent<GUITexture>(); } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public static void print(object message) { Console.WriteLine(message); }

		public void Invoke(string method, float time) { Engine.invokes.Add(new Engine.Timer { owner = this, method = method, at = Time.fixedTime + time }); }
		public void StartCoroutine(IEnumerator routine) { Engine.Run(this, routine, null); }
		public void StartCoroutine(string method) { Engine.Run(this, (IEnumerator)Engine.Call(this, method), method); }
		public void StopCoroutine(string method) {
			foreach (Engine.Routine r in Engine.routines.Where(r => r.owner == this && r.name == method))
				r.done = true;
		}
	}

	public sealed class Transform : Component {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition, eulerAngles;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
			}
		}

		public Vector3 position {
			// Parent rotation and scale are ignored here, unlike Unity, where they transform
			// localPosition.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public void LookAt(Transform target) {
			Vector3 d = target.position - position;
			// Angles here range from -180 to 180, unlike Unity, whose eulerAngles read back from 0
			// to 360.
			eulerAngles = new Vector3((float)-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)), (float)Math.Atan2(d.x, d.z), 0) * (float)(180 / Math.PI);
		}
	}
}
