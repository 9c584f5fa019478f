using UnityEngine;

// Small helpers for building the levels in code, as the scenes would hold them.
static class Scene
{
	// A blank placeholder texture, named for what it shows.
	public static Texture2D Tex(string name)
	{
		Texture2D tex = new Texture2D(1, 1);
		tex.name = name;
		return tex;
	}

	public static Texture[] Texs(params string[] names)
	{
		Texture[] texs = new Texture[names.Length];
		for (int i = 0; i < names.Length; i++) texs[i] = Tex(names[i]);
		return texs;
	}

	public static GameObject Go(string name, Transform parent = null, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		if (tag != null) go.tag = tag;
		return go;
	}

	// A GUITexture element: position is the viewport point (0..1), inset the pixel rectangle around it.
	public static GameObject Gui(string name, Transform parent, float x, float y, Rect inset, string texture)
	{
		GameObject go = Go(name, parent);
		go.transform.position = new Vector3(x, y, 0f);
		GUITexture gt = go.AddComponent<GUITexture>();
		gt.texture = texture == null ? null : Tex(texture);
		gt.pixelInset = inset;
		return go;
	}

	public static GameObject Text(string name, Transform parent, float x, float y, string text)
	{
		GameObject go = Go(name, parent);
		go.transform.position = new Vector3(x, y, 0f);
		go.AddComponent<GUIText>().text = text;
		return go;
	}
}
