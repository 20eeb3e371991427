// Stand-in for Unity (UnityEngine): the immediate-mode GUI that the game's scripts call from
// OnGUI. Each call adds a line to the frame's screen text (what it is, its rect, its text or value)
// and answers the click that the host holds for the frame. Art is blank. Not Unity's code; see
// README.md.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Texture { }

	public class GUISkin { }

	public enum FontStyle { Normal, Bold }

	public class GUIStyleState {
		public Color textColor;
	}

	public class GUIStyle {
		public int fontSize;
		public FontStyle fontStyle;
		public GUIStyleState normal = new GUIStyleState ();
	}

	public static class GUI {
		public static readonly List<string> lines = new List<string> ();
		// The click of this frame in GUI pixels (origin top-left), null when none.
		public static Vector2? click;
		public static GUISkin skin;

		static bool Clicked (Rect position) => click.HasValue && position.Contains (click.Value);
		static void Add (string what, Rect position, object text) => lines.Add (what + " " + position + " " + text);

		public static void Label (Rect position, string text, GUIStyle style = null) => Add ("Label", position, text);
		public static void Box (Rect position, string text) => Add ("Box", position, text);
		public static void DrawTexture (Rect position, Texture image) => Add ("Texture", position, "");

		public static bool Button (Rect position, string text) {
			Add ("Button", position, text);
			return Clicked (position);
		}

		public static float HorizontalSlider (Rect position, float value, float leftValue, float rightValue) =>
			Slide ("Slider", position, value, click?.x - position.x, position.width, leftValue, rightValue);

		public static float VerticalScrollbar (Rect position, float value, float size, float topValue, float bottomValue) =>
			Slide ("Scrollbar", position, value, click?.y - position.y, position.height, topValue, bottomValue);

		// The value under a click in it (its first pixel gives from, its last to), else the given value,
		// kept within its range.
		static float Slide (string what, Rect position, float value, float? pixel, float length, float from, float to) {
			if (Clicked (position))
				value = from + pixel.Value / (length - 1) * (to - from);
			value = Mathf.Clamp (value, Math.Min (from, to), Math.Max (from, to));
			Add (what, position, value);
			return value;
		}

		// The cell clicked (cells share the rect evenly, xCount a row), else the given selection.
		public static int SelectionGrid (Rect position, int selected, string[] texts, int xCount) {
			int rows = (texts.Length + xCount - 1) / xCount;
			if (Clicked (position))
				selected = Math.Min (texts.Length - 1, (int)((click.Value.y - position.y) * rows / position.height) * xCount + (int)((click.Value.x - position.x) * xCount / position.width));
			Add ("SelectionGrid", position, "selected " + selected + ": " + string.Join (" | ", texts));
			return selected;
		}
	}
}
