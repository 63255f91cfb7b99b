// Stand-in for the engine (Unity 4's UnityEngine), which these machines lack: the immediate-mode GUI
// and the GUIText and GUITexture elements. Nothing is rendered: each call of a frame is recorded with
// its screen rect for the host to print, and a click is answered by the first button that holds it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>One recorded GUI call: its kind, its rect on the screen (y from the top) and its text or texture name.</summary>
	public class GuiCall
	{
		public string Kind;
		public Rect Rect;
		public string Text;
		public float Angle;

		public override string ToString()
		{
			return Kind + " " + Rect + (string.IsNullOrEmpty(Text) ? "" : " " + Text) + (Angle == 0 ? "" : " rotated " + Angle.ToString("0.#"));
		}
	}

	public enum ScaleMode
	{
		StretchToFill,
		ScaleAndCrop,
		ScaleToFit
	}

	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
		public int fontSize;

		public GUIStyle() { }

		public GUIStyle(GUIStyle other)
		{
			normal.textColor = other.normal.textColor;
			alignment = other.alignment;
			fontSize = other.fontSize;
		}

		/// <summary>A plain size: half the font size a character wide, 1.2 font sizes high (13 when unset).</summary>
		public Vector2 CalcSize(GUIContent content)
		{
			int size = fontSize > 0 ? fontSize : 13;
			return new Vector2(content.text.Length * size * 0.5f, size * 1.2f);
		}
	}

	public class GUISkin
	{
		public GUIStyle button = new GUIStyle();
		public GUIStyle textField = new GUIStyle();
	}

	public static class GUI
	{
		internal static readonly List<GuiCall> calls = new List<GuiCall>();
		static readonly Stack<Vector2> groups = new Stack<Vector2>();
		static bool clickTaken;

		public static GUISkin skin = new GUISkin();
		public static Matrix4x4 matrix;

		internal static void BeginFrame()
		{
			calls.Clear();
			groups.Clear();
			matrix = new Matrix4x4();
			clickTaken = false;
		}

		internal static Rect Record(string kind, Rect rect, string text)
		{
			Vector2 offset = groups.Count == 0 ? Vector2.zero : groups.Peek();
			Rect screen = new Rect(rect.x + offset.x, rect.y + offset.y, rect.width, rect.height);
			calls.Add(new GuiCall { Kind = kind, Rect = screen, Text = text, Angle = matrix.angle });
			return screen;
		}

		static string NameOf(Texture texture)
		{
			return texture == null ? "(none)" : texture.name;
		}

		public static void Label(Rect position, string text) { Record("Label", position, text); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text); }
		public static void Box(Rect position, string text) { Record("Box", position, text); }
		public static void DrawTexture(Rect position, Texture image) { Record("Texture", position, NameOf(image)); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { Record("Texture", position, NameOf(image)); }

		public static bool Button(Rect position, string text) { return Clicked(Record("Button", position, text)); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Clicked(Record("Button", position, text)); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Clicked(Record("Button", position, NameOf(image))); }

		/// <summary>True for the first button of the pass whose screen rect holds this frame's click.</summary>
		static bool Clicked(Rect screen)
		{
			Vector2 point = new Vector2(Engine.mousePosition.x, Screen.height - Engine.mousePosition.y);
			if (!Engine.mouseDown || clickTaken || !screen.Contains(point))
				return false;
			clickTaken = true;
			return true;
		}

		/// <summary>Returns the text typed for it, else the text it was given.</summary>
		public static string TextField(Rect position, string text)
		{
			if (Engine.typed != null)
			{
				text = Engine.typed;
				Engine.typed = null;
			}
			Record("TextField", position, text);
			return text;
		}

		public static void BeginGroup(Rect position)
		{
			Vector2 offset = groups.Count == 0 ? Vector2.zero : groups.Peek();
			groups.Push(new Vector2(offset.x + position.x, offset.y + position.y));
		}

		public static void EndGroup() { groups.Pop(); }

		/// <summary>The GUITexture and GUIText elements that the GUI layer draws, after the scripts' GUI.</summary>
		internal static void DrawElements()
		{
			foreach (GUIElement e in Engine.ActiveObjects.Select(go => go.GetComponent<GUIElement>()).Where(e => e))
				calls.Add(new GuiCall { Kind = e.GetType().Name, Rect = e.ScreenRect(true), Text = e.name + ": " + e.Content() });
		}
	}

	public static class GUILayout
	{
		static Rect area;

		public static void BeginArea(Rect screenRect, GUIStyle style) { area = screenRect; }
		public static void EndArea() { }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
		public static void BeginVertical() { }
		public static void EndVertical() { }
		public static void FlexibleSpace() { }
		public static void Label(string text, GUIStyle style) { GUI.Record("LayoutLabel", area, text); }
	}

	public static class GUIUtility
	{
		/// <summary>Only turns GUI.matrix, which the recorded calls show as their angle.</summary>
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			GUI.matrix.angle += angle;
		}
	}

	public class GUIElement : Component
	{
		/// <summary>The transform's x and y as fractions of the screen, plus the pixel inset.</summary>
		internal virtual Rect ScreenRect(bool fromTop)
		{
			float y = transform.position.y * Screen.height;
			return new Rect(transform.position.x * Screen.width, fromTop ? Screen.height - y : y, 0, 0);
		}

		internal virtual string Content() { return ""; }
	}

	public class GUIText : GUIElement
	{
		public string text = "";
		public int fontSize;
		public Color color = Color.white;

		internal override string Content() { return text; }
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Rect pixelInset;

		internal override Rect ScreenRect(bool fromTop)
		{
			Rect r = new Rect(transform.position.x * Screen.width + pixelInset.x, transform.position.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
			if (fromTop)
				r.y = Screen.height - r.y - r.height;
			return r;
		}

		internal override string Content() { return texture == null ? "(none)" : texture.name; }
	}

	public class GUILayer : Component
	{
		/// <summary>The active GUITexture nearest the viewer (highest z) that holds the screen point, else null.</summary>
		public GUIElement HitTest(Vector3 screenPosition)
		{
			return Engine.ActiveObjects.Select(go => go.GetComponent<GUITexture>())
				.Where(t => t && t.ScreenRect(false).Contains(screenPosition))
				.OrderByDescending(t => t.transform.position.z).FirstOrDefault();
		}
	}
}
