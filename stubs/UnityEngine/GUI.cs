// Stand-in for Unity's immediate-mode GUI: nothing is drawn, but each control of the last OnGUI
// pass is kept so a host can print the screen, and the host's click (Input.mousePosition with
// the mouse released) acts on the control whose rect holds it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public FontStyle fontStyle;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI
	{
		public class Control
		{
			public string kind;
			public Rect rect;
			public string text;
			public string value;
			public override string ToString() { return "[" + kind + "] " + text + (value == null ? "" : " = " + value); }
		}

		public static Color color = Color.white;
		/// <summary>What the last OnGUI pass drew.</summary>
		public static List<Control> screen = new List<Control>();
		static List<Control> pass = new List<Control>();
		static int focused = -1;

		/// <summary>Sets the input for a click on the centre of the control with that text (or of
		/// that kind, such as "textfield").</summary>
		public static bool Click(string text)
		{
			Control c = screen.FirstOrDefault(s => (s.text == text || s.kind == text) && s.kind != "label");
			if (c == null) return false;
			Input.mousePosition = new Vector3(c.rect.center.x, Screen.height - c.rect.center.y, 0);
			Input.mouseButtonUp = true;
			return true;
		}

		internal static void BeginPass() { pass = new List<Control>(); }
		internal static void EndPass() { screen = pass; }
		internal static void Reset() { screen = new List<Control>(); pass = new List<Control>(); focused = -1; color = Color.white; }

		static bool Clicked(Rect rect)
		{
			return Input.GetMouseButtonUp(0) && rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		}

		static void Add(string kind, Rect rect, string text, string value = null) { pass.Add(new Control { kind = kind, rect = rect, text = text, value = value }); }

		public static void Label(Rect position, string text) { Add("label", position, text); }
		public static void Label(Rect position, string text, GUIStyle style) { Add("label", position, text); }

		public static bool Button(Rect position, string text)
		{
			Add("button", position, text);
			return Clicked(position);
		}

		public static bool Toggle(Rect position, bool value, string text)
		{
			if (Clicked(position)) value = !value;
			Add("toggle", position, text, value ? "on" : "off");
			return value;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			if (Clicked(position)) value = leftValue + (rightValue - leftValue) * Mathf.Clamp01((Input.mousePosition.x - position.x) / position.width);
			Add("slider", position, string.Empty, value.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
			return value;
		}

		public static string TextField(Rect position, string text)
		{
			int id = pass.Count;
			if (Input.GetMouseButtonUp(0)) focused = Clicked(position) ? id : (focused == id ? -1 : focused);
			if (focused == id) text += Input.inputString;
			Add("textfield", position, string.Empty, text);
			return text;
		}
	}
}
