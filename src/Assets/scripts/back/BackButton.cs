using UnityEngine;

public class BackButton : CustomButtonTextures {

	private StartFactory factoryScript;
	
	private GUITexture gui;
	private bool touchBegan;
	//record the factory state when it is touched 
	private StartFactory.FactoryState touchState;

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
		//if we are not in the same state, it is kind of odd, but it is implemented
		//to handle a 2 phased touch input, such that we can avoid touching a button
		//while we are in another state. For example ChooseRobotState(Back button touched) -> OpenState(Shop button touched)
		if(touchState != StartFactory.FactoryState.Undefined 
			&& touchState != factoryScript.GetFactoryState() ){
			//make sure the ui will be reset to use
			touchBegan = false;
			// Undefined means no pending press, so this reset runs once per state change.
			Touched(false);
			//reset the touchState 
			touchState = StartFactory.FactoryState.Undefined;
		}
		
		//display only on the robot, map and auto aim selection states
		if(factoryScript.GetFactoryState()==StartFactory.FactoryState.ChooseRobot 
			|| factoryScript.GetFactoryState()==StartFactory.FactoryState.ChooseMap
			|| factoryScript.GetFactoryState()==StartFactory.FactoryState.ChooseAutoAim){
			ButtonEnabled(true);
			
			//get number of touches
			int numTouch = Input.touchCount;
			// Escape is checked only in frames with no touches.
			if(numTouch>0){
				for(int i=0;i<numTouch;i++){
					Touch touch = Input.GetTouch(i);
					//if we have touch, activate texture at touch position.
					if(gui.HitTest(touch.position, Camera.main) ){
						switch(touch.phase){
							case TouchPhase.Began:
								touchBegan = true;
								// The state is recorded at press, so a release after a state
								// change does nothing.
								touchState = factoryScript.GetFactoryState();
								Touched(true);
								break;
							case TouchPhase.Stationary:
							case TouchPhase.Moved:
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
						//if the texture is touched break the loop since we not going to 
						//check if 2 texture are touched
						break;
					}
					//otherwise if still in this loop, means another texture haven't 
					//touched on, hence reset
					Touched(false);
				}
			} else if(Input.GetKeyDown(KeyCode.Escape)){
					// Recording the current state lets PerformAction's state check pass.
					touchState = factoryScript.GetFactoryState();
					PerformAction();
			}
		} else {//otherwise show a texture of removed
			ButtonEnabled(false);
			Touched(false);
			touchBegan = false;
		}
	}

	//react to mouse input.
	void OnMouseDown(){
		//record the behaviour of on mousedown for debug purposes or in future.
		touchState = factoryScript.GetFactoryState();
		// Records the state first so PerformAction's check passes.
		PerformAction();
	}
	
	//perform an action when it is called by other methods
	void PerformAction(){
		//checks if it is the same touch state, effectively 1 touch in total
		if(touchState == factoryScript.GetFactoryState()){
			//play sound when the back button is touched
			PlaySound();
			// Back steps: robot sub-state reset, then Open; ChooseMap to ChooseRobot;
			// ChooseAutoAim to ChooseMap.
			if(factoryScript.GetFactoryState()==StartFactory.FactoryState.ChooseRobot){
				//if it at state 0, go back to factory state 0, otherwise go back to lowered state 
				if(factoryScript.GetChooseRobotState()> StartFactory.ChooseRobotState.Undefined){
					factoryScript.SetChooseRobotState(StartFactory.ChooseRobotState.Undefined);
					factoryScript.Display();
				} else {
					factoryScript.SetFactoryState(StartFactory.FactoryState.Open);
				}
			//else go back to the previous state when touched on other screens
			} else if(factoryScript.GetFactoryState()==StartFactory.FactoryState.ChooseMap){
				factoryScript.SetFactoryState(StartFactory.FactoryState.ChooseRobot);
			} else if(factoryScript.GetFactoryState()==StartFactory.FactoryState.ChooseAutoAim){
				factoryScript.SetFactoryState(StartFactory.FactoryState.ChooseMap);
			}
		}
	}
}
