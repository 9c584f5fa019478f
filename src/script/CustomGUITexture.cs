using UnityEngine;

/*
Sets the pixelInset(i.e. how big and where the gui texture is drawn on screen)
using its current coordinates within the editor.
*/

public class CustomGUITexture : MonoBehaviour {

	// additional options
	public float zBuffer = 0.0f;		//set a z value for the gui texture

	public int leftAlign = 0;			//align the left or right edge to its on screen position
	public int rightAlign = 0;
	public int topAlign = 0;			//align the top or bottom edge to its on screen position
	public int bottomAlign = 0;
	public bool showDim = false;
	// used to store the screen dimensions of the texture in the editor
	// e.g. the left, right, top and bottom edge distance from the screen edge
	private Rect defaultPixelInset;

	private void Awake() {
		// The editor inset is captured once. Every Resize scales this base, so repeated calls do
		// not compound.
		defaultPixelInset = this.gameObject.guiTexture.pixelInset;
		Resize ( zBuffer );//zbuffer depth 
	}

	public void Resize() {
		float ratio = AdjustScreen.GetGUIRatio ();
		Rect guiRect = AdjustScreen.getGUIRect ();

		float newX, newY;
		if (showDim) {
			if (leftAlign > 0) {
				// With showDim, left alignment shifts by -x, right alignment by 2x, and the
				// vertical offset is always zero.
				newX = -1 * guiRect.x;
			}
			else if (rightAlign > 0) {				//if rightAlign newX is messured from the right edge not the left
				newX = 2 * guiRect.x;
			} else {
				newX = 0;
			}
			
			if (topAlign > 0) {
				newY = 0;
			}
			else if (bottomAlign > 0) {				//if bottomAlign newY is messured from the botton edge not the top
				newY = 2*0;
			} else {
				newY = 0;
			}
			//The rect functions are ( left(x), top(y), width, height) but the y's are actually "bottom" and "top";
			gameObject.guiTexture.pixelInset = new Rect ( newX + defaultPixelInset.x * ratio, 
			                                          	newY + (defaultPixelInset.y + defaultPixelInset.height)*ratio - defaultPixelInset.height*ratio, 
			                                          	defaultPixelInset.width * ratio, 
			                                          	defaultPixelInset.height * ratio);
		} else {
			// By default the offsets place the texture inside the letterbox: x shifts by guiRect.x
			// and y by -guiRect.y.
			newX = guiRect.x;
			newY = -guiRect.y;
			if (leftAlign > 0) {
				newX = 0;
			}
			else if (rightAlign > 0) {				//if rightAlign newX is messured from the right edge not the left
				// Right alignment doubles the horizontal offset, and bottom alignment doubles the
				// vertical one.
				newX = guiRect.x * 2;
			}
			if (topAlign > 0) {
				newY = 0;
			}
			else if (bottomAlign > 0) {				//if bottomAlign newY is messured from the botton edge not the top
				newY = -guiRect.y*2;
			}
			
			//The rect functions are ( left(x), top(y), width, height) but the y's are actually "bottom" and "top";
			gameObject.guiTexture.pixelInset = new Rect ( newX + defaultPixelInset.x * ratio, 
			                                          	newY + (defaultPixelInset.y + defaultPixelInset.height)*ratio - defaultPixelInset.height*ratio, 
			                                          	defaultPixelInset.width * ratio, 
			                                          	defaultPixelInset.height * ratio);

		}
	}

	public void Resize (float depth) {
		// Sets z, which orders GUITexture drawing, then rescales.
		gameObject.transform.position = new Vector3 (gameObject.transform.position.x, gameObject.transform.position.y, depth);
		Resize ();
	}

	public void SetDefaultInset( Rect pixelInset ) {
		// Does not resize; call Resize afterwards to apply the new inset.
		defaultPixelInset = pixelInset;
	}
	public Rect GetDefaultInset() {
		return defaultPixelInset;
	}
}
