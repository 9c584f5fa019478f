using UnityEngine;

public class BattleStartPane : MonoBehaviour
{
	public bool bg;

	// Use this for initialization
	void Start ()
	{
		// With bg set, the inset is stretched to the full screen width from x = 0, keeping its y
		// and height.
		if(bg)
			gameObject.guiTexture.pixelInset = new Rect(0, gameObject.guiTexture.pixelInset.y, Screen.width, gameObject.guiTexture.pixelInset.height);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
