// Stand-in of the Unity 4 immediate-mode GUI. Each pass records the controls drawn (with a plain
// row/column layout for GUILayout) so the host can list them; a mouse press and release goes through
// the same controls: the topmost one under the mouse takes hotControl on press and fires on release.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class GUIStyle
	{
		public string name = string.Empty;
		public float fixedWidth, fixedHeight;
		public RectOffset padding = new RectOffset();
	}

	public class GUISkin : Object
	{
		public Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();
		public GUIStyle GetStyle(string name) { GUIStyle s; return styles.TryGetValue(name, out s) ? s : new GUIStyle { name = name }; }
	}

	public class GUIContent
	{
		public string text = string.Empty;
		public Texture image;
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
	}

	public class GUILayoutOption { internal string kind; internal float value; }

	public static class GUIUtility
	{
		/// <summary>
		/// Unity lets any code set hotControl; in this stub only its own pass code can.
		/// </summary>
		public static int hotControl { get; internal set; }
		public static Vector2 ScreenToGUIPoint(Vector2 p) { return new Vector2(p.x / GUI.scale.x - GUI.offset.x, p.y / GUI.scale.y - GUI.offset.y); }
	}

	internal class GUIControl
	{
		public int id;
		public string kind, text;
		public Rect rect;
		public bool enabled, interactive;
		internal int layer;
		public override string ToString() { return kind + " \"" + text + "\"" + (enabled ? string.Empty : " (disabled)"); }
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);
		internal enum Pass { Repaint, MouseDown, MouseUp }

		public static bool enabled { get; set; }
		public static GUISkin skin { get; set; }
		/// <summary>
		/// Unity applies the whole matrix, translation and rotation included, and has a getter;
		/// this stub keeps only its scale.
		/// </summary>
		public static Matrix4x4 matrix { set { scale = value.scale; } }
		public static int depth { get; set; }
		internal static Vector3 scale = new Vector3(1, 1, 1);
		internal static Vector2 offset;
		internal static Pass pass;
		internal static int nextId, hitId, window;
		internal static string typed;
		internal static List<GUIControl> controls = new List<GUIControl>();

		// Control ids count within each behaviour, so that one script's controls keep theirs from frame to frame.
		static Dictionary<MonoBehaviour, int> behaviours = new Dictionary<MonoBehaviour, int>();
		internal static void BeginBehaviour(MonoBehaviour b)
		{
			int n;
			if (!behaviours.TryGetValue(b, out n)) behaviours[b] = n = behaviours.Count + 1;
			nextId = n * 10000;
			enabled = true; depth = 0; scale = new Vector3(1, 1, 1); offset = Vector2.zero;
			GUILayout.groups.Clear();
		}

		// One pass to draw, then the mouse events the host queued.
		internal static void Frame()
		{
			RunPass(Pass.Repaint);
			if (Input.down) { hitId = HitTest(); RunPass(Pass.MouseDown); }
			if (Input.up) { RunPass(Pass.MouseUp); GUIUtility.hotControl = 0; }
		}

		static void RunPass(Pass p)
		{
			pass = p;
			window = 0;
			if (p == Pass.Repaint) controls.Clear();
			Engine.OnGUI();
		}

		static int HitTest() { GUIControl top = Top(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)); return top != null && top.enabled ? top.id : -1; }

		internal static GUIControl Top(Vector2 m)
		{
			GUIControl top = null;
			foreach (GUIControl c in controls)
				if (c.interactive && c.rect.Contains(m) && (top == null || c.layer >= top.layer)) top = c;
			return top;
		}

		// A point of the control that no control above covers: its centre if it can be.
		internal static Vector2 Spot(GUIControl c)
		{
			for (int i = 0; i < 25; i++)
			{
				Vector2 p = new Vector2(c.rect.x + c.rect.width * ((i + 2) % 5 * 0.2f + 0.1f), c.rect.y + c.rect.height * ((i / 5 + 2) % 5 * 0.2f + 0.1f));
				GUIControl top = Top(p);
				if (top != null && top.id == c.id) return p;
			}
			return new Vector2(c.rect.x + c.rect.width / 2, c.rect.y + c.rect.height / 2);
		}

		internal static bool Control(Rect r, string kind, string text, Texture image, GUIStyle style, bool interactive)
		{
			int id = ++nextId;
			Rect s = new Rect((r.x + offset.x) * scale.x, (r.y + offset.y) * scale.y, r.width * scale.x, r.height * scale.y);
			if (pass == Pass.Repaint)
			{
				string t = text ?? string.Empty;
				if (image != null) t += (t == string.Empty ? "" : " ") + "[" + image.name + "]";
				if (t == string.Empty && style != null && style.name != string.Empty) t = "<" + style.name + ">";
				if (t != string.Empty || interactive)
					controls.Add(new GUIControl { id = id, kind = kind, text = t, rect = s, enabled = enabled, interactive = interactive, layer = window * 100000 - depth * 1000 + controls.Count % 1000 });
				return false;
			}
			if (!interactive || !enabled) return false;
			if (pass == Pass.MouseDown && id == hitId) GUIUtility.hotControl = id;
			return pass == Pass.MouseUp && GUIUtility.hotControl == id;
		}

		public static bool Button(Rect r, string text) { return Control(r, "button", text, null, null, true); }
		public static bool Button(Rect r, string text, GUIStyle style) { return Control(r, "button", text, null, style, true); }
		public static bool Button(Rect r, Texture image, GUIStyle style) { return Control(r, "button", null, image, style, true); }
		public static bool Button(Rect r, GUIContent c, GUIStyle style) { return Control(r, "button", c.text, c.image, style, true); }
		public static void Label(Rect r, Texture image) { Control(r, "label", null, image, null, false); }
		public static void Label(Rect r, string text, GUIStyle style) { Control(r, "label", text, null, style, false); }
		public static void DrawTexture(Rect r, Texture image) { Control(r, "texture", null, image, null, false); }
		/// <summary>
		/// The scale mode is ignored, unlike Unity, where it sets how the texture fits the rect.
		/// </summary>
		public static void DrawTexture(Rect r, Texture image, ScaleMode mode) { Control(r, "texture", null, image, null, false); }
		/// <summary>
		/// Does nothing here, so windows never move, unlike Unity, where dragging the window moves
		/// it.
		/// </summary>
		public static void DragWindow() { }

		public static Rect Window(int id, Rect r, WindowFunction func, string title, GUIStyle style)
		{
			Vector2 outside = offset;
			Stack<GUILayout.Group> groups = GUILayout.groups;
			GUILayout.groups = new Stack<GUILayout.Group>();
			window++;
			Control(r, "window", title, null, style, true);
			GUILayout.Begin(new Rect(r.x, r.y, r.width, r.height), 20);
			func(id);
			window--;
			GUILayout.groups = groups;
			offset = outside;
			// Returns the rect unchanged; Unity returns the window's rect after any drag.
			return r;
		}
	}

	// A plain layout: rows and columns of fixed-size cells, enough to give each control its own place.
	public static class GUILayout
	{
		internal class Group { public float x, y, w, h; public bool horizontal; }
		internal static Stack<Group> groups = new Stack<Group>();

		// An area or window: its controls are placed from its corner.
		internal static void Begin(Rect r, float top = 0) { GUI.offset = new Vector2(r.x, r.y); groups.Clear(); groups.Push(new Group { y = top, w = r.width }); }

		static Rect Next(GUILayoutOption[] options, float defaultHeight = 30)
		{
			float w = 120, h = defaultHeight;
			// MaxWidth, MaxHeight and ExpandHeight options are ignored here, unlike Unity's
			// layout, which honours them.
			foreach (GUILayoutOption o in options)
			{
				if (o.kind == "Width" || o.kind == "MinWidth") w = o.value;
				if (o.kind == "Height" || o.kind == "MinHeight") h = o.value;
			}
			if (groups.Count == 0) groups.Push(new Group { w = Screen.width });
			Group g = groups.Peek();
			Rect r = new Rect(g.x, g.y, g.horizontal ? w : Math.Max(w, g.w), h);
			Advance(g, r.width, r.height);
			return r;
		}

		static void Advance(Group g, float w, float h)
		{
			if (g.horizontal) { g.x += w; g.h = Math.Max(g.h, h); }
			else g.y += h;
		}

		static void Open(bool horizontal)
		{
			if (groups.Count == 0) groups.Push(new Group { w = Screen.width });
			Group g = groups.Peek();
			groups.Push(new Group { x = g.x, y = g.y, w = g.w, horizontal = horizontal });
		}

		static void Close()
		{
			if (groups.Count < 2) { groups.Clear(); return; }
			Group c = groups.Pop(), g = groups.Peek();
			if (g.horizontal) Advance(g, c.horizontal ? c.x - g.x : c.w / 4, c.horizontal ? c.h : c.y - g.y);
			else Advance(g, c.w, c.horizontal ? c.h : c.y - g.y);
		}

		public static bool Button(Texture image, params GUILayoutOption[] o) { return GUI.Control(Next(o), "button", null, image, null, true); }
		public static bool Button(string text, params GUILayoutOption[] o) { return GUI.Control(Next(o), "button", text, null, null, true); }
		public static bool Button(GUIContent c, params GUILayoutOption[] o) { return GUI.Control(Next(o), "button", c.text, c.image, null, true); }
		public static bool Button(Texture image, GUIStyle s, params GUILayoutOption[] o) { return GUI.Control(Next(o), "button", null, image, s, true); }
		public static bool Button(string text, GUIStyle s, params GUILayoutOption[] o) { return GUI.Control(Next(o), "button", text, null, s, true); }
		public static bool Button(GUIContent c, GUIStyle s, params GUILayoutOption[] o) { return GUI.Control(Next(o), "button", c.text, c.image, s, true); }
		public static void Label(string text, params GUILayoutOption[] o) { GUI.Control(Next(o), "label", text, null, null, false); }
		public static void Label(Texture image, params GUILayoutOption[] o) { GUI.Control(Next(o), "label", null, image, null, false); }
		public static void Label(string text, GUIStyle s, params GUILayoutOption[] o) { GUI.Control(Next(o), "label", text, null, s, false); }
		public static void Label(Texture image, GUIStyle s, params GUILayoutOption[] o) { GUI.Control(Next(o), "label", null, image, s, false); }
		public static void Label(GUIContent c, GUIStyle s, params GUILayoutOption[] o) { GUI.Control(Next(o), "label", c.text, c.image, s, false); }

		// The text typed by the host goes to the first text field drawn.
		public static string TextField(string text, int maxLength, params GUILayoutOption[] o)
		{
			GUI.Control(Next(o), "textfield", text, null, null, true);
			// Unlike Unity, where the field edits its text from keyboard events, the text changes
			// only on a repaint pass that takes the host's typed string, cut to maxLength.
			if (GUI.pass != GUI.Pass.Repaint || GUI.typed == null) return text;
			string t = GUI.typed.Length > maxLength ? GUI.typed.Substring(0, maxLength) : GUI.typed;
			GUI.typed = null;
			return t;
		}

		public static void Space(float pixels) { if (groups.Count > 0) Advance(groups.Peek(), pixels, pixels); }
		/// <summary>
		/// Adds no space here, unlike Unity, where it takes up the room left over in the group.
		/// </summary>
		public static void FlexibleSpace() { }
		public static void BeginArea(Rect r) { Begin(r); }
		public static void BeginArea(Rect r, GUIStyle s) { Begin(r); }
		public static void EndArea() { groups.Clear(); GUI.offset = Vector2.zero; }
		/// <summary>
		/// The view never scrolls: the given position comes back unchanged and the options are
		/// ignored, unlike Unity, which returns the scrolled position.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 scroll, params GUILayoutOption[] o) { Open(false); return scroll; }
		public static Vector2 BeginScrollView(Vector2 scroll, bool h, bool v, params GUILayoutOption[] o) { Open(false); return scroll; }
		public static void EndScrollView() { Close(); }
		public static void BeginHorizontal(params GUILayoutOption[] o) { Open(true); }
		public static void BeginHorizontal(GUIStyle s, params GUILayoutOption[] o) { Open(true); }
		public static void EndHorizontal() { Close(); }
		public static void BeginVertical(params GUILayoutOption[] o) { Open(false); }
		public static void BeginVertical(GUIStyle s, params GUILayoutOption[] o) { Open(false); }
		public static void EndVertical() { Close(); }
		public static Rect Window(int id, Rect r, GUI.WindowFunction func, string title, params GUILayoutOption[] o) { return GUI.Window(id, r, func, title, null); }

		static GUILayoutOption Option(string kind, float value) { return new GUILayoutOption { kind = kind, value = value }; }
		public static GUILayoutOption Width(float w) { return Option("Width", w); }
		public static GUILayoutOption Height(float h) { return Option("Height", h); }
		public static GUILayoutOption MinWidth(float w) { return Option("MinWidth", w); }
		public static GUILayoutOption MaxWidth(float w) { return Option("MaxWidth", w); }
		public static GUILayoutOption MinHeight(float h) { return Option("MinHeight", h); }
		public static GUILayoutOption MaxHeight(float h) { return Option("MaxHeight", h); }
		public static GUILayoutOption ExpandHeight(bool expand) { return Option("ExpandHeight", 0); }
	}
}
