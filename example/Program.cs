// The host's part, which the Unity engine plays in a real build: it builds the scene of a level,
// runs frames of 1/60 s, and takes the player's input as typed commands, one a line, printing the
// screen text of the last frame after each (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

static class Program {
	// What the scripts threw since the last screen, as Unity's console would show it.
	static readonly SortedSet<string> errors = new SortedSet<string> ();

	static void Main (string[] args) {
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// A phone, unless --keyboard asks for the other platforms.
		BallController.isAndroidMode = !args.Contains ("--keyboard");
		Screen.width = 800;
		Screen.height = 480;
		Screen.dpi = 160;
		Application.LoadLevel (0);
		Run (2);
		Print ();
		for (string line; (line = Console.ReadLine ()) != null; ) {
			string[] word = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			float Number (int i) => float.Parse (word[i]);
			GameObject named = GameObject.Find (string.Join (' ', word.Skip (1)));
			try {
				switch (word.FirstOrDefault ()) {
				case null: continue;
				case "click": GUI.click = new Vector2 (Number (1), Number (2)); break;
				case "touch":
					Input.touches.Clear ();
					Input.touches.Add (new Touch { position = new Vector2 (Number (1), Screen.height - Number (2)), deltaPosition = word.Length > 4 ? new Vector2 (Number (3), Number (4)) : new Vector2 () });
					break;
				case "release": Input.touches.Clear (); break;
				case "tilt": Input.acceleration = new Vector3 (Number (1), Number (2), Number (3)); break;
				case "axis": Input.axes[string.Join (' ', word[1..^1])] = Number (word.Length - 1); break;
				case "key": Input.keysDown.Add (Enum.Parse<KeyCode> (word[1])); break;
				case "enter": case "stay":
					named.SendMessage (word[0] == "enter" ? "OnTriggerEnter" : "OnTriggerStay", GameObject.Find ("Ball").GetComponent<Collider> ());
					break;
				case "wait": Run ((int)Math.Round (Number (1) * 60)); Print (); continue;
				case "screen":
					Screen.width = (int)Number (1);
					Screen.height = (int)Number (2);
					if (word.Length > 3) Screen.dpi = Number (3);
					break;
				case "show": Say (Describe (named)); continue;
				case "quit": return;
				default: Say ("Unknown command: " + line); continue;
				}
			} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is NullReferenceException) {
				Say ("Cannot do: " + line);
				continue;
			}
			// Two frames: a click or key holds for the first, and the second shows what it did.
			Run (2);
			Print ();
		}
	}

	static void Run (int frames) {
		for (int frame = 0; frame < frames; frame++) {
			Send ("Update");
			MonoBehaviour.StepCoroutines ();
			foreach (GameObject o in GameObject.scene)
				if (o.rigidbody != null)
					o.transform.position += o.rigidbody.velocity * Time.deltaTime;
			GUI.lines.Clear ();
			Send ("OnGUI");
			GUI.click = null;
			Input.keysDown.Clear ();
			while (Application.levelToLoad >= 0) {
				Application.loadedLevel = Application.levelToLoad;
				Application.levelToLoad = -1;
				GameObject.scene.Clear ();
				MonoBehaviour.coroutines.Clear ();
				Build ();
				Send ("Awake");
				Send ("Start");
			}
		}
	}

	// Calls the method on every active object, in the order they were made.
	static void Send (string method) {
		foreach (GameObject o in GameObject.scene.ToArray ())
			if (o.active)
				try {
					o.SendMessage (method);
				} catch (TargetInvocationException e) {
					errors.Add (e.InnerException.GetType ().Name + " in " + o.name + "." + method);
				}
	}

	static void Print () {
		foreach (string line in GUI.lines.Concat (errors))
			Console.WriteLine (line);
		errors.Clear ();
		Console.WriteLine ();
	}

	// A line and the blank line that ends every answer.
	static void Say (string text) => Console.WriteLine (text + "\n");

	static string Describe (GameObject o) {
		Transform t = o.transform;
		return o.name + " position " + t.position + " rotation " + t.rotation + " active " + o.active
			+ (t.renderer != null ? " colour " + t.renderer.material.color : "")
			+ (o.rigidbody != null ? " velocity " + o.rigidbody.velocity : "");
	}

	static T Add<T> (string name) where T : Component, new () => new GameObject (name).AddComponent<T> ();

	// An object whose own Z axis points up, as the lift and the platform are modelled.
	static GameObject Upright (string name, float y) {
		GameObject o = new GameObject (name);
		o.transform.position = new Vector3 (0, y, 0);
		o.transform.rotation = Quaternion.Euler (-90, 0, 0);
		return o;
	}

	// The scene of every level (scenes share these scripts): the objects that the scripts find by
	// name and those that carry each script, with the public fields that a Unity scene would fill.
	static void Build () {
		Menu menu = Add<Menu> ("Menu");
		menu.customSkin = new GUISkin ();
		menu.tx_up = menu.tx_down = menu.tx_right = menu.tx_left = new Texture ();
		Add<Camera> ("Main Camera").gameObject.tag = "MainCamera";
		Add<Joystick> ("LeftJoystick").pad = new Rect (0, 0, 160, 160);
		Add<Joystick> ("RightJoystick").pad = new Rect (Screen.width - 160, 0, 160, 160);
		BallController ball = Add<BallController> ("Ball");
		ball.gameObject.tag = "Player";
		ball.gameObject.AddComponent<Rigidbody> ();
		ball.gameObject.AddComponent<Collider> ();
		ball.target = ball.transform;
		Add<DieTrigger> ("Floor");
		Add<FinishTrigger> ("Finish");
		Upright ("Lift", 82.03f);
		for (int i = 1; i <= 3; i++)
			Add<Renderer> ("Ind" + i);
		Add<CylTrigger> ("LiftTrigger");
		PlatformaTrigger platform = Add<PlatformaTrigger> ("PlatformTrigger");
		platform.platforma = Upright ("Platform", 0);
		platform.xy_down = 0;
		platform.xy_up = 5;
		Add<BarrellTrigger> ("BarrelTrigger").barrell = Add<Rigidbody> ("Barrel").gameObject;
		Add<RelsaTrigger> ("RailTrigger").relsa = new GameObject ("Rail");
		Add<KolesoControl> ("Wheel");
		Add<SkalaControl> ("Rock");
		LightEnableDisable lights = Add<LightEnableDisable> ("Lights");
		lights.frelook = Add<FreeLookFromUnifyWiki> ("Viewer");
		lights.luz = new GameObject ("Light1");
		lights.luz2 = new GameObject ("Light2");
		lights.luz3 = new GameObject ("Light3");
		lights.luz4 = new GameObject ("Light4");
	}
}
