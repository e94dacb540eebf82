// The host: it does Unity's part for the game's scripts and no more. It opens a scene, runs the
// loop and hands on the player's input, one command a line, printing the screen after each.
using System;
using Prime31;
using UnityEngine;

public static class Program {
	public static void Main(string[] args) {
		Load(args.Length > 0 ? args[0] : "MainMenu");
		Console.Write("-- screen --\n" + Engine.Render());
		for (string line; (line = Console.ReadLine()) != null; ) {
			Run(line);
			Console.Write("-- screen --\n" + Engine.Render());
		}
	}

	public static void Run(string command) {
		string[] a = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (a.Length == 0 ? "" : a[0]) {
			case "load": Load(a[1]); break;
			case "swipe": Swipe(float.Parse(a[1]), float.Parse(a[2])); break;
			case "send": Send(a[1], a[2]); break;
			case "drag": Drag(a[1], float.Parse(a[2]), float.Parse(a[3])); break;
			case "wait": Wait(float.Parse(a[1])); break;
			default: Console.WriteLine("commands: load SCENE, swipe DX DY, send OBJECT MESSAGE, drag OBJECT DX DY, wait SECONDS"); break;
		}
	}

	// As opening the scene in the editor: a new launch, nothing of the last one left.
	public static void Load(string scene) {
		Engine.Reset();
		AdMobAndroid.Reset();
		Engine.build = Scenes.Build;
		Engine.Load(scene);
		Engine.Step();
	}

	// Press, move by dx, dy pixels over five frames, release.
	public static void Swipe(float dx, float dy) { Stroke(null, dx, dy); }

	// A UI button: the message goes to the named object.
	public static void Send(string name, string message) {
		Find(name)?.SendMessage(message);
		Engine.Step();
	}

	// Pressed on the object, as Unity's raycast would find it, then moved and released; 0 0 is a tap.
	public static void Drag(string name, float dx, float dy) { Stroke(Find(name), dx, dy); }

	public static void Wait(float seconds) {
		for (float t = 0; t < seconds; t += Engine.Frame)
			Engine.Step();
	}

	static GameObject Find(string name) {
		GameObject found = GameObject.Find(name);
		if (found == null)
			Console.WriteLine("nothing named " + name + " is shown");
		return found;
	}

	static void Stroke(GameObject target, float dx, float dy) {
		Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 4f, 0);
		Input.mouseButton = true;
		target?.SendMessage("OnMouseDown");
		Engine.Step();
		for (int i = 0; i < 5; i++) {
			Input.mousePosition += new Vector3(dx, dy, 0) / 5;
			Engine.Step();
		}
		Input.mouseButton = false;
		Engine.Step();
	}
}
