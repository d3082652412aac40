// The stand-in for the Unity engine: immediate-mode GUI (draws recorded, buttons from the input)
// and GUITexture.
namespace UnityEngine
{
	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public float fixedWidth, fixedHeight;
	}

	// OnGUI is called once a frame here, as Unity's repaint event.
	public enum EventType { Repaint }

	public class Event
	{
		public static Event current = new Event();
		public EventType type = EventType.Repaint;
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static int depth;
		public static GUISkin skin;

		internal static void BeginFrame()
		{
			Engine.GuiDraws.Clear();
			color = Color.white;
		}

		static void Record(Texture shown, Rect r)
		{
			Engine.GuiDraws.Add(new System.Collections.Generic.KeyValuePair<string, Rect>(shown != null ? shown.name : "", r));
		}

		static Texture Shown(Texture content, GUIStyle style)
		{
			return style != null && style.normal.background != null ? style.normal.background : content;
		}

		public static void Label(Rect r, Texture image, GUIStyle style) { Record(Shown(image, style), r); }
		public static void DrawTexture(Rect r, Texture image) { Record(image, r); }
		public static void DrawTexture(Rect r, Texture image, ScaleMode mode, bool alphaBlend) { Record(image, r); }

		// True in the frame the mouse button or a finger is released inside the rect (GUI rects
		// have y down from the top).
		public static bool Button(Rect r, Texture image, GUIStyle style)
		{
			Record(Shown(image, style), r);
			Vector3 m = Input.mousePosition;
			if (Input.GetMouseButtonUp(0) && r.Contains(new Vector2(m.x, Screen.height - m.y))) return true;
			foreach (Touch t in Input.touches)
				if (t.phase == TouchPhase.Ended && r.Contains(new Vector2(t.position.x, Screen.height - t.position.y))) return true;
			return false;
		}
	}

	// A screen image placed by its transform (0..1 of the screen) plus pixelInset.
	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

		internal Rect ScreenRect()
		{
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
		}
	}
}
