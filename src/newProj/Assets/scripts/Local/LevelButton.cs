/*
 * Acts as a level-up button: pressing it sets the factory's buy state to BuyConfirm. It responds
 * only while the factory is choosing a part whose id matches GetRobotSelectionCurId. A touch press
 * counts only if touchBegan shows it began on the button before ending there, while a mouse click
 * acts at once.
 */
using UnityEngine;

public class LevelButton : CustomButtonTextures {
	private StartFactory factoryScript;
	public Texture cantLevelUpTexture;
	private GUITexture gui;
	private bool touchBegan;
	
	// Use this for initialization
	void Start () {
		GameObject temp = GameObject.Find("StartFactory");
		factoryScript = temp.GetComponent("StartFactory") as StartFactory;
		gui = GetComponent<GUITexture>();
		touchBegan = false;
	}
	
	// Update is called once per frame
	void Update () {	
		if(factoryScript.GetFactoryState() == StartFactory.FactoryState.ChooseRobot
			&& factoryScript.GetChooseRobotState() != StartFactory.ChooseRobotState.Undefined
			&& factoryScript.GetCurSelectionId() == factoryScript.GetRobotSelectionCurId()) {
			// Called with false every frame before the scan, so Touched(true) holds only in frames
			// where a touch is found over the button.
			Touched(false);
			ButtonEnabled(true);
			
			int count = Input.touchCount;
			for(int i = 0; i < count; ++i) {
				Touch touch = Input.GetTouch(i);
				if(gui.HitTest(touch.position, Camera.main)) {
					switch(touch.phase) {
					case TouchPhase.Began:
						touchBegan = true;
						Touched(true);
						break;
					case TouchPhase.Stationary:
					case TouchPhase.Moved:
						if(touchBegan) {
							Touched(true);
						}
						break;
					case TouchPhase.Ended:
						if(touchBegan) {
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
					// Stops at the first touch over the button, so later touches are not checked.
					break;
				} else {
					Touched(false);
				}
			}
		} else {
			ButtonEnabled(false);
			Touched(false);
			touchBegan = false;
		}		
	}
	
	void OnMouseDown() {
		PerformAction();
	}
	
	void PerformAction() {		
		factoryScript.SetBuyState(StartFactory.BuyState.BuyConfirm);
	}

}
