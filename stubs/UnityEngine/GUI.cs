// Stand-in for Unity's engine (UnityEngine): scripted input, and the immediate-mode GUI written out as
// lines of the screen. Press, SetAxis, Click and Type are the stand-in's own, for the start and the tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static readonly Dictionary<string, int> pressed = new Dictionary<string, int>();
		private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		// The button or key is down during the next frame and up during the one after.
		public static void Press(string name) { pressed[name] = Engine.FrameCount + 1; }
		public static void SetAxis(string name, float value) { axes[name] = value; }
		internal static void Reset() { pressed.Clear(); axes.Clear(); }

		/// <summary>
		/// An unknown name gives false here, where Unity throws for a button not set up in the
		/// input manager.
		/// </summary>
		public static bool GetButtonDown(string name) { return pressed.TryGetValue(name, out int frame) && frame == Engine.FrameCount; }
		public static bool GetButtonUp(string name) { return pressed.TryGetValue(name, out int frame) && frame + 1 == Engine.FrameCount; }
		public static bool GetKeyUp(string name) { return GetButtonUp(name); }
		/// <summary>
		/// An axis never set gives 0 here, while Unity throws for an axis name it does not know.
		/// </summary>
		public static float GetAxis(string name) { return axes.TryGetValue(name, out float value) ? value : 0; }
		public static bool anyKey { get { return pressed.ContainsValue(Engine.FrameCount); } }
	}

	public class GUIContent
	{
		public string text;
		public Texture image;
		public string tooltip;
		public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
		public GUIContent(Texture image, string tooltip) { this.image = image; this.tooltip = tooltip; }
	}

	public class GUIStyle
	{
		public string name;
	}

	public class GUISkin : Object
	{
		public GUIStyle[] customStyles = new GUIStyle[0];
	}

	public static class GUI
	{
		public static GUISkin skin;
		public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
		public static string tooltip = string.Empty;
		public delegate void WindowFunction(int id);
		internal static List<string> lines = new List<string>();
		private static string click, typed;
		public static bool Clicked { get; private set; }

		// The first Button with this text returns true in the next frame.
		public static void Click(string text) { click = text; Clicked = false; }
		// The next TextField returns this text.
		public static void Type(string text) { typed = text; }

		internal static void BeginFrame() { lines = new List<string>(); tooltip = string.Empty; }
		internal static void EndFrame() { click = null; }
		internal static void Reset() { click = typed = null; }

		private static string Text(string text) { return (text ?? string.Empty).Replace("\n", " / "); }
		private static string Name(Texture texture) { return texture == null ? "(none)" : texture.name; }

		public static void Label(Rect position, string text) { lines.Add("Label: " + Text(text)); }
		public static void Label(Rect position, string text, GUIStyle style) { Label(position, text); }
		public static void Label(Rect position, Texture image) { lines.Add("Label: " + Name(image)); }
		public static void Label(Rect position, GUIContent content)
		{
			if (content.image != null) Label(position, content.image);
			else Label(position, content.text);
		}

		public static void Box(Rect position, string text) { lines.Add("Box: " + Text(text)); }
		public static void DrawTexture(Rect position, Texture image) { lines.Add("DrawTexture: " + Name(image)); }

		public static bool Button(Rect position, string text)
		{
			lines.Add("Button: " + Text(text));
			if (click == null || click != text) return false;
			click = null;
			Clicked = true;
			return true;
		}

		public static string TextField(Rect position, string text, int maxLength)
		{
			if (typed != null)
			{
				text = typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
				typed = null;
			}
			lines.Add("TextField: " + Text(text));
			return text;
		}

		/// <summary>
		/// Returns clientRect unchanged, so the window never moves as a dragged window does in
		/// Unity.
		/// </summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			lines.Add("Window: " + Text(text));
			func(id);
			return clientRect;
		}

		/// <summary>
		/// Empty here, while Unity offsets and clips the controls drawn inside the group.
		/// </summary>
		public static void BeginGroup(Rect position) { }
		public static void EndGroup() { }
		/// <summary>
		/// Hands back the position it was given, with no scrolling by input, unlike Unity.
		/// </summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) { return scrollPosition; }
		public static void EndScrollView() { }
	}

	public class GUIText : Behaviour
	{
		public string text;
		public Vector2 pixelOffset;
		public Material material = new Material();
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public class TextMesh : Component
	{
		public string text;
	}
}
