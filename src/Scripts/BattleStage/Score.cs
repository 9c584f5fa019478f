using UnityEngine;

public class Score : MonoBehaviour
{
	public Font[] fonts;

	// Use this for initialization
	void Start ()
	{
		// Adjust Score' property
		float ratio = AdjustScreen.GetGUIRatio();
		// A ratio of 1 or more uses fonts[0]. A smaller ratio uses fonts[1] and scales the offset,
		// shifting it right by 50 px; ratio 0.5 turns (100, 40) into (100, 20).
		if(ratio >= 1){ // iphone4
			guiText.font = fonts[0];
		}else{ // iphone3gs
			guiText.font = fonts[1];
			Vector2 pixelOffset = guiText.pixelOffset;
			
			guiText.pixelOffset = new Vector2(pixelOffset.x * ratio + 50, pixelOffset.y * ratio);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{		
	}
}
