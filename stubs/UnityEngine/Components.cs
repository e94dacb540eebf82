// Stand-in for the Unity engine (not Unity itself): the components and services the game uses,
// plain: sound and animation print what they play, PlayerPrefs live in a file, WWW reads files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using StbImageSharp;

namespace UnityEngine {
	public class Sprite : Object { }
	public class Material { public Texture mainTexture; }
	public class Texture : Object { public int width, height; }
	public class Texture2D : Texture {
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new Material();
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component { public string text; }
	public class Camera : Behaviour {
		public float orthographicSize = 5;
		/// <summary>
		/// This stub does not check that the camera is enabled, unlike Unity, which gives the first
		/// enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return Engine.Alive<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera"); } }
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1;
		public void AddForce(Vector3 force) { velocity += force / mass * Engine.Frame; }
	}

	public class BoxCollider : Component { public Vector3 center, size = Vector3.one; }
	public class Collision { }
	public struct RaycastHit { }
	public class ParticleEmitter : Component { public bool emit = true; }

	public class Animator : Behaviour {
		public void Play(string state) { Console.WriteLine("animation " + name + ": " + state); }
	}

	public class AudioSource : Behaviour {
		public void Play() { Console.WriteLine("sound " + name); }
		public void Stop() { Console.WriteLine("sound stopped " + name); }
	}

	public static class AudioListener { public static float volume = 1; }

	public class GUITexture : Behaviour {
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}

	public class GUIStyle { }
	public static class GUI {
		internal static List<string> labels = new List<string>();
		/// <summary>
		/// Position and style are ignored and nothing is drawn. The text is only kept for Render to
		/// print, unlike Unity, which draws the label.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { labels.Add(text); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// Kept in the file that UNITY_PLAYERPREFS names, written on each Set.
	public static class PlayerPrefs {
		internal static Dictionary<string, string> prefs;
		static string file { get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-playerprefs"); } }

		static Dictionary<string, string> all {
			get {
				if (prefs == null)
					prefs = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t', 2)).ToDictionary(kv => kv[0], kv => kv[1]) : new Dictionary<string, string>();
				return prefs;
			}
		}

		public static bool HasKey(string key) { return all.ContainsKey(key); }
		public static string GetString(string key) { return all.TryGetValue(key, out string value) ? value : ""; }
		public static int GetInt(string key, int defaultValue = 0) { return int.TryParse(GetString(key), out int value) ? value : defaultValue; }
		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
		public static void SetString(string key, string value) {
			all[key] = value;
			File.WriteAllLines(file, all.Select(kv => kv.Key + "\t" + kv.Value));
		}
	}

	// What a server answers is read from <root>/<host>/<path>, root being UNITY_WWW_ROOT, else
	// stubs/www; the download is done by the next frame.
	public class WWW {
		public string text = "", error;
		byte[] bytes;
		Texture2D image;

		public WWW(string url) {
			Uri uri = new Uri(url);
			string file = Path.Combine(Environment.GetEnvironmentVariable("UNITY_WWW_ROOT") ?? "stubs/www", uri.Host, uri.AbsolutePath.TrimStart('/'));
			if (!File.Exists(file)) {
				error = "404 Not Found";
				return;
			}
			bytes = File.ReadAllBytes(file);
			text = Encoding.UTF8.GetString(bytes);
		}

		// Bytes that are no image give an 8x8 texture, as Unity's do.
		public Texture2D texture {
			get {
				if (image == null) {
					try {
						ImageResult i = ImageResult.FromMemory(bytes);
						image = new Texture2D(i.Width, i.Height);
					} catch (Exception) {
						image = new Texture2D(8, 8);
					}
				}
				return image;
			}
		}
	}
}
