// Stand-in for Unity (UnityEngine): the screen, input, time, saved preferences and application
// that the game's scripts call; the host (example/) sets what the player does. Not Unity's code;
// see README.md.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public static class Screen {
		public static int width, height;
		// 0 means unknown.
		public static float dpi;
	}

	public enum KeyCode { Escape }

	public struct Touch {
		// Screen pixels, origin bottom-left, y up; deltaPosition is the movement since the last frame.
		public Vector2 position, deltaPosition;
	}

	// What the host holds for this frame.
	public static class Input {
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode> ();
		public static readonly List<Touch> touches = new List<Touch> ();
		public static Vector3 acceleration;

		public static float GetAxis (string axisName) => axes.TryGetValue (axisName, out float value) ? value : 0;
		// True only in the frame the key went down.
		public static bool GetKeyDown (KeyCode key) => keysDown.Contains (key);
		public static int touchCount => touches.Count;
		public static Touch GetTouch (int index) => touches[index];
	}

	public static class Time {
		public static float timeScale = 1;
		// Frames of 1/60 s.
		public static float deltaTime => timeScale / 60;
	}

	// Ints kept in PlayerPrefs.txt in the working folder, a "key=value" a line, so that what a player
	// reached survives a restart.
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, int> saved;

		static Dictionary<string, int> Saved => saved ??= File.Exists (file)
			? File.ReadAllLines (file).Select (line => line.Split ('=')).ToDictionary (pair => pair[0], pair => int.Parse (pair[1]))
			: new Dictionary<string, int> ();

		public static int GetInt (string key, int defaultValue = 0) => Saved.TryGetValue (key, out int value) ? value : defaultValue;

		public static void SetInt (string key, int value) {
			Saved[key] = value;
			File.WriteAllLines (file, Saved.Select (pair => pair.Key + "=" + pair.Value));
		}
	}

	public static class Application {
		public static int loadedLevel;
		// The scene that LoadLevel asks for, -1 when none: the host builds it at the end of the frame.
		public static int levelToLoad = -1;

		public static void LoadLevel (int index) => levelToLoad = index;
		// No browser here: the address is printed.
		public static void OpenURL (string url) => Console.WriteLine ("Open in a browser: " + url);
		public static void Quit () => Environment.Exit (0);
	}
}
