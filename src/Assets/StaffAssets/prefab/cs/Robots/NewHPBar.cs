/*
 * Shows a GUITexture bar whose width shrinks as usage (0 to 100) grows; usage 25 leaves 75% of the
 * original pixel-inset width.
 */
using UnityEngine;

public class NewHPBar : MonoBehaviour {

	public float usage;
	
	private GUITexture gTexture;
	private Rect defaultPixelInset;
	private float curUsage;
	
	void Start () {
		gTexture = guiTexture;
		defaultPixelInset = guiTexture.pixelInset;
	}
		
	void Update () {
		// Reapplies usage unless the shown value already exceeds it by 0.001 or more.
		if(curUsage-usage<0.001f)
		{
			SetBar(usage); 
		}
	}
	
	
	public void SetBar(float newUsage) {
		if (newUsage < 0.0f) {
			newUsage = 0.0f;
		} else if (newUsage > 100f) {
			newUsage = 100.0f;
		}
		
		float remainWidth = defaultPixelInset.width * ((100.0f - newUsage) /100.0f);
		Rect newPixelInset = defaultPixelInset;
		newPixelInset.width = remainWidth;
		
		gTexture.pixelInset = newPixelInset;
		curUsage=newUsage;
	}
}
