/*
 * Computes the largest 3:2 rectangle that fits centred in the current screen, with bars on two
 * sides when the screen is not 3:2. It also gives a scale factor from the 960-pixel base width to
 * that rectangle's width.
 */
using UnityEngine;
public class AdjustScreen : MonoBehaviour {
	//base aspect ratio as 3:2;
	public static int BASE_WIDTH = 960;
	public static int BASE_HEIGHT = 640;
	Rect oldRect;
	void Update() {
		Rect guiRect = getGUIRect ();
		if ( oldRect != guiRect ) {
			oldRect = guiRect;
		}
	}
	public static Rect getGUIRect() {
		// When the screen is wider than 3:2, height is kept and width is cut. For example,
		// 1920x1080 gives width 1620, height 1080 and x offset 150.
		if ( 1.0f*Screen.width / Screen.height > 3.0f/2.0f ) {
			int w,h,x,y;
			h = Screen.height;
			w = (int)( Screen.height*3.0f/2.0f );
			x = ( Screen.width - w ) / 2;
			y = 0;
			return new Rect( x, y, w, h );
		} else if ( 1.0f*Screen.width / Screen.height < 3.0f/2.0f ) {
			int w,h,x,y;
			w = Screen.width;
			h = (int)( Screen.width / ( 3.0f/2.0f ));
			x = 0;
			y = ( Screen.height - h ) / 2;
			return new Rect( x, y, w, h );
		} else {
			return new Rect( 0, 0, Screen.width, Screen.height );
		}
	}
	public static float GetGUIRatio() {
		// For 1920x1080, this is 1620/960 = 1.6875.
		return 1.0f*AdjustScreen.getGUIRect().width / AdjustScreen.BASE_WIDTH;
	}
}
