/*
 * Shows a button on the opening and achievement screens that opens the store's user-review page
 * for the game. Start removes the button's object unless the game runs as the iPhone player and is
 * not the lite build, so Update runs only where the page can be opened. With exactly one finger
 * down, a touch that begins and ends on the button, or a mouse press, plays the sound and opens
 * the page.
 */
using UnityEngine;

public class DicussButton : CustomButtonTextures {

	private GUITexture gui;
	private StartFactory factoryScript;
	private bool touchBegan;

	// Use this for initialization
	void Start () {
		if(Application.platform!=RuntimePlatform.IPhonePlayer || IronSlaysMain.isLite){
			// Disabling the component stops Update from running before the deferred Destroy takes
			// effect. That matters because factoryScript and gui are never assigned on this path.
			enabled = false;
			Destroy(gameObject);
		}else{
			GameObject gameObj = GameObject.Find("StartFactory");
			factoryScript = gameObj.GetComponent("StartFactory") as StartFactory;
			gui = GetComponent<GUITexture>();
			touchBegan=false;
		}
	}
	
	// Update is called once per frame
	void Update () {

		if(factoryScript.GetFactoryState() == StartFactory.FactoryState.Achievement ||
			factoryScript.GetFactoryState() == StartFactory.FactoryState.Open ) {
			ButtonEnabled(true);
			int count = Input.touchCount;
			if(count == 1){
				for (int i = 0; i < count; i++) {
					Touch touch = Input.GetTouch (i);
					if (gui.HitTest (touch.position, Camera.main)) {
						
						switch (touch.phase) {
						case TouchPhase.Began:
							touchBegan = true;
							Touched(true);
							break;
						case TouchPhase.Moved:
							Touched(true);
							break;
						case TouchPhase.Stationary:
							Touched(true);
							break;
						case TouchPhase.Ended:
							if (touchBegan) {
								PerformAction();
							}
							touchBegan = false;
							Touched(false);
							break;
						default:
							touchBegan = false;
							Touched(false);
							break;
						}
						break;
					}else{
						Touched(false);
					}
				}
			}
		}else{
			ButtonEnabled(false);
			Touched(false);
		}
	}
	
	private void OnMouseDown() {
		PerformAction();
	}
	
	private void PerformAction() {
		PlaySound ();
		Application.OpenURL("itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=APP_STORE_ID" );
	}	
}
