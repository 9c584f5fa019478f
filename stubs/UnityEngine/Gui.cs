// Part of the stand-in for the Unity engine (no Unity code copied; written from the callers): GUITexture, GUIText, GUI, Screen, textures, fonts.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
	}

	public class GUIElement : Behaviour
	{
		// The element's screen rectangle: the transform's world position as a viewport point, plus the pixel inset.
		internal Rect ScreenRect(Rect inset)
		{
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width + inset.x, p.y * Screen.height + inset.y, inset.width, inset.height);
		}
		public bool HitTest(Vector3 screenPosition) { return GetScreenRect().Contains(screenPosition); }
		public bool HitTest(Vector3 screenPosition, Camera camera) { return HitTest(screenPosition); }
		public virtual Rect GetScreenRect() { return ScreenRect(new Rect()); }
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
		public override Rect GetScreenRect() { return ScreenRect(pixelInset); }
	}

	public class GUIText : GUIElement
	{
		public string text = "";
		public Font font;
		public Vector2 pixelOffset;
	}

	public static class GUI
	{
		// Kept for the host: the labels of the last OnGUI pass.
		public static void Label(Rect position, string text) { Engine.AddLabel(text); }
		public static void BeginGroup(Rect position) { }
		public static void EndGroup() { }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Font : Object { }
}
