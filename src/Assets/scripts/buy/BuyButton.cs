using UnityEngine;

public class BuyButton : CustomButtonTextures {
	
	//initialized value
	public Texture cantBuyTexture;

	private StartFactory factoryScript;
	//the texture will hold various texture to enable certain buttons
	private GUITexture gui;
	private bool touchBegan;
	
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
		// Shown only in ChooseRobot with a robot selected that is not yet enabled.
		if(factoryScript.GetFactoryState()==StartFactory.FactoryState.ChooseRobot
			&& factoryScript.GetChooseRobotState()>StartFactory.ChooseRobotState.Undefined
			&& !factoryScript.IsEnabled(factoryScript.GetCurSelectionId())){
			// Cleared each frame, so the highlight lasts only while a touch is on it.
			Touched(false);
			//if we got enough buck, display standard buttons
			if(factoryScript.CanBuy()){
				ButtonEnabled(true);
				//get number of touches
				int numTouch = Input.touchCount;	
				// Only a single touch is handled; multi-touch frames are ignored.
				if(numTouch==1){
					for(int i=0;i<numTouch;i++){
						Touch touch = Input.GetTouch(i);
						//if we have touch, activate texture at touch position.
						if(gui.HitTest(touch.position, Camera.main) ){
							switch(touch.phase){
								case TouchPhase.Began:
									touchBegan = true;
									Touched(true);
									break;
								case TouchPhase.Moved:
								case TouchPhase.Stationary:
									Touched(true);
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
							//if the texture is touched break the loop since we 
							//not going to check if 2 texture are touched
							break;
						}
						//otherwise if still in this loop, means another texture haven't touched on, hence reset
						Touched(false);
					}
				}
			} else {
				ButtonEnabled(true);
				// When the player cannot afford it, the button stays visible with cantBuyTexture
				// and takes no touch input.
				gui.texture = cantBuyTexture;
			}
		} else {
			ButtonEnabled(false);
			Touched(false);
		}
	}
	
	//react to mouse input.
	void OnMouseDown(){
		if(factoryScript.CanBuy()){
			PerformAction();
		} else { 
			Debug.Log("no buy action");
		}
	}

	void PerformAction(){
		// Re-checked because OnMouseDown calls this directly. Success moves to BuyConfirm, which
		// BuyConfirmLabel displays.
		if(factoryScript.GetFactoryState()
				==StartFactory.FactoryState.ChooseRobot &&
			factoryScript.GetChooseRobotState()!=StartFactory.ChooseRobotState.Undefined &&
		   factoryScript.CanBuy()){

			PlaySound();
			factoryScript.SetBuyState(StartFactory.BuyState.BuyConfirm);
		}
	}
}
