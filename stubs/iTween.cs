// Stand-in for the iTween plug-in: a small tween component written from the game's calls only.
// A tween runs on its object in game time (real time with "ignoretimescale"), after its "delay",
// eased, and removes itself when done.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeInOutCubic, easeOutBounce }

	string type;
	Hashtable args;
	float elapsed;
	bool running;
	Vector3 from, to;

	public static Hashtable Hash(params object[] args) {
		var hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time) { Add(target, "move", Hash("position", position, "time", time)); }
	public static void MoveBy(GameObject target, Hashtable args) { Add(target, "moveby", args); }
	public static void RotateTo(GameObject target, Vector3 rotation, float time) { Add(target, "rotate", Hash("rotation", rotation, "time", time)); }
	public static void ScaleTo(GameObject target, Hashtable args) { Add(target, "scale", args); }
	public static void ValueTo(GameObject target, Hashtable args) { Add(target, "value", args); }

	static void Add(GameObject target, string type, Hashtable args) {
		iTween tween = target.AddComponent<iTween>();
		tween.type = type;
		tween.args = args;
	}

	float Get(string key, float otherwise) { return args.Contains(key) ? Convert.ToSingle(args[key]) : otherwise; }

	void Update() {
		elapsed += args.Contains("ignoretimescale") && (bool)args["ignoretimescale"] ? Time.unscaledDeltaTime : Time.deltaTime;
		float delay = Get("delay", 0), time = Get("time", 1);
		if (elapsed < delay)
			return;
		if (!running) {
			running = true;
			Begin();
		}
		float t = time > 0 ? Mathf.Clamp01((elapsed - delay) / time) : 1;
		Apply(from + (to - from) * Ease(t));
		// No oncomplete message is sent when the tween finishes, unlike iTween.
		if (t >= 1)
			Destroy(this);
	}

	void Begin() {
		switch (type) {
			case "move":
				from = transform.position;
				to = (Vector3)args["position"];
				break;
			case "moveby":
				from = transform.position;
				to = from + new Vector3(Get("x", 0), Get("y", 0), Get("z", 0));
				break;
			case "rotate":
				from = transform.eulerAngles;
				to = (Vector3)args["rotation"];
				break;
			case "scale":
				from = transform.localScale;
				to = args.Contains("scale") ? (Vector3)args["scale"] : new Vector3(Get("x", from.x), Get("y", from.y), Get("z", from.z));
				break;
			default:
				// Only float from and to values work here, unlike iTween's ValueTo, which also
				// tweens vectors, colours and rects.
				from = new Vector3(Get("from", 0), 0, 0);
				to = new Vector3(Get("to", 0), 0, 0);
				break;
		}
	}

	void Apply(Vector3 v) {
		switch (type) {
			case "rotate": transform.eulerAngles = v; break;
			case "scale": transform.localScale = v; break;
			case "value": gameObject.SendMessage((string)args["onupdate"], v.x); break;
			default: transform.position = v; break;
		}
	}

	float Ease(float t) {
		// With no easetype this stub eases linearly, unlike iTween, whose default ease is
		// easeOutExpo.
		switch (args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.linear) {
			case EaseType.easeInOutCubic:
				return t < 0.5f ? 4 * t * t * t : 1 - (float)Math.Pow(2 - 2 * t, 3) / 2;
			case EaseType.easeOutBounce:
				float[] steps = { 1 / 2.75f, 2 / 2.75f, 2.5f / 2.75f };
				float[] back = { 0, 1.5f / 2.75f, 2.25f / 2.75f, 2.625f / 2.75f };
				float[] lift = { 0, 0.75f, 0.9375f, 0.984375f };
				int i = Array.FindIndex(steps, s => t < s);
				i = i < 0 ? 3 : i;
				return 7.5625f * (t - back[i]) * (t - back[i]) + lift[i];
			default:
				return t;
		}
	}
}
