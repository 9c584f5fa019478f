/*
 * A label that starts hidden and, when bg is set, stretches its GUI texture to cover the whole
 * screen and moves it to depth bgDepth.
 */
using UnityEngine;

public class Loading : CustomLabel
{
	public bool bg;
	public int bgDepth;

	// Use this for initialization
	void Start () {
		SetDisplay (false);
		if (bg)
		{
			gameObject.guiTexture.pixelInset = new Rect (0, -Screen.height, Screen.width, Screen.height);
			gameObject.transform.position = new Vector3 (
				gameObject.transform.position.x, gameObject.transform.position.y, bgDepth);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetDisplay (bool value)
	{
		if (value)
			LabelEnabled (true);
		else
			LabelEnabled (false);
	}
}
