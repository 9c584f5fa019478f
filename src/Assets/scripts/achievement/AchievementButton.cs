using UnityEngine;

public class AchievementButton : CustomButtonTextures {
	//the texture will hold various texture to enable certain buttons
	private GUITexture gui;
	private bool touchBegan;
	
	private StartFactory factoryScript;
	
	// Use this for initialization
	void Start () {
		//obtain the components on the scene
		GameObject factory = GameObject.Find("StartFactory");
		factoryScript = (StartFactory)factory.GetComponent("StartFactory");
		
		gui = GetComponent<GUITexture>();
		touchBegan = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Usable only in the Open state and not in the lite build.
		if(factoryScript.GetFactoryState()==StartFactory.FactoryState.Open && !IronSlaysMain.isLite ){
			//reset buttonState to begin with
			ButtonEnabled(true);
			//get number of touches
			int numTouch = Input.touchCount;	
			for(int i=0;i<numTouch;i++){
				Touch touch = Input.GetTouch(i);
				//if we have touch, activate texture at touch position.
				if(gui.HitTest(touch.position, Camera.main) ){
					switch(touch.phase){
						case TouchPhase.Began:
							touchBegan = true;
							Touched(true);
							break;
						case TouchPhase.Stationary:
						case TouchPhase.Moved:
							if(touchBegan){
								Touched(true);
							}
							break;
						case TouchPhase.Ended:
		     				// Fires only on release of a touch that began on the button. Sliding
		     				// onto it and lifting does nothing.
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
					//if the texture is touched break the loop since we 
					//not going to check if 2 texture are touched
					break;
				}
				//otherwise if still in this loop, means another texture haven't touched on, hence reset
				Touched(false);
			}
		} else {//otherwise show a texture of removed
			ButtonEnabled(false);
			Touched(false);
			touchBegan = false;
		}	
	}

	//react to mouse input.
	void OnMouseDown(){
		PerformAction();
	}

	void PerformAction(){
		// State is re-checked because OnMouseDown calls this directly, without the lite check.
		if(factoryScript.GetFactoryState()==StartFactory.FactoryState.Open){
			PlaySound();
			factoryScript.SetFactoryState(StartFactory.FactoryState.Achievement);
		}
	}
}
