/*
 * Shows a button on the opening factory screen that sends the player to the full version's store
 * page. Start finds the shared StartFactory object, and its state decides each frame whether the
 * button is enabled. Update treats a touch that begins and ends on the button as a tap, and
 * OnMouseDown gives a mouse press the same action. PerformAction checks for the Open state again
 * before it plays the sound and opens the page.
 */
using UnityEngine;

public class BuyFullVerButton : CustomButtonTextures {

	private GUITexture gui;
	private StartFactory factoryScript;
	/// <summary>
	/// Set when a touch begins over the button. A finger that lands elsewhere and slides onto the
	/// button therefore cannot fire the action on release, and in this class it does not light the
	/// button either.
	/// </summary>
	private bool touchBegan;

	// Use this for initialization
	void Start () {
		GameObject gameObj = GameObject.Find("StartFactory");
		factoryScript = gameObj.GetComponent("StartFactory") as StartFactory;
		gui = GetComponent<GUITexture>();
		touchBegan=false;
	}
	
	// Update is called once per frame
	void Update () {

		if(factoryScript.GetFactoryState() == StartFactory.FactoryState.Open)
		{
			ButtonEnabled(true);
	
			int count = Input.touchCount;
			for(int i=0; i<count; i++)
			{
				Touch touch = Input.GetTouch(i);
				if (gui.HitTest(touch.position, Camera.main)) {
	
					switch (touch.phase) {
					case TouchPhase.Began:
						touchBegan = true;
						Touched(true);
						break;
					case TouchPhase.Moved:
						if(touchBegan){
							Touched(true);
						}
						break;
					case TouchPhase.Stationary:
						if(touchBegan){
							Touched(true);
						}
						break;
					case TouchPhase.Ended:
						if(touchBegan){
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

		}else{
			ButtonEnabled(false);
			Touched(false);
			touchBegan = false;
		}
	}

	private void OnMouseDown() {
		PerformAction();
	}
	
	private void PerformAction() {
		if (factoryScript.GetFactoryState () == StartFactory.FactoryState.Open) {
			PlaySound ();
			LoadFullVerPage ();
		}
	}	
	
	private void LoadFullVerPage() {
		string url = "http://itunes.com/apps/armorslays/";
		// On the iPhone player the store-app link scheme replaces the web address, so the device
		// opens its store app rather than a browser.
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			url = "itms-apps://itunes.com/apps/armorslays/";
		}
		Application.OpenURL(url);
	}		
}
