using UnityEngine;

public class AutoAimButton : CustomButtonTextures {
	
	public bool on;

	private StartFactory factoryScript;

	private GUITexture gui;
	private bool touchBegan;

	public float dimColor;
	/// <summary>
	/// Authored on a 0–255 scale and converted in Start; 128 becomes about 0.502.
	/// </summary>
	public float brightColor = 128;
	
	// Use this for initialization
	void Start () {
		//obtain the components on the scene
		GameObject factory = GameObject.Find("StartFactory");
		factoryScript = (StartFactory)factory.GetComponent("StartFactory");

		gui = GetComponent<GUITexture>();
		touchBegan = false;

		dimColor = dimColor/255.0f;
		brightColor = brightColor/255.0f;
	}
	
	// Update is called once per frame
	void Update () {
		//display only on the auto aim selection state
		if(factoryScript.GetFactoryState()==StartFactory.FactoryState.ChooseAutoAim){
			ButtonEnabled(true);
			// The button whose on matches the current setting is highlighted, so an on and an off
			// instance act as a pair.
			if(factoryScript.GetAutoAim() == on){
				Touched (true);
				//last minute fix, guitexture is shared component , i have to change it before touchstate did not work
				if(guiTexture.color!=new Color(brightColor,brightColor,brightColor,brightColor)){
					guiTexture.color = new Color(brightColor,brightColor,brightColor,brightColor);
				}
			} else {
				Touched(false);
				//last minute fix, guitexture is shared component , i have to change it before touchstate did not work
				if(guiTexture.color!=new Color(dimColor,dimColor,dimColor,brightColor)){
					guiTexture.color = new Color(dimColor,dimColor,dimColor,40.0f/255.0f);
				}
			}
			//get number of touches
			int numTouch = Input.touchCount;	
			if(numTouch>0){
				for(int i=0;i<numTouch;i++){
					Touch touch = Input.GetTouch(i);
					//if we have touch, activate texture at touch position.
					if(gui.HitTest(touch.position, Camera.main) ){
						switch(touch.phase){
							// No Touched calls here; the highlight follows the setting, not the
							// finger.
							case TouchPhase.Began:
								touchBegan = true;
								break;
							case TouchPhase.Stationary:
							case TouchPhase.Moved:
								break;
							case TouchPhase.Ended:
			     				if(touchBegan){
									PerformAction();
								}
								touchBegan = false;
								break;
							default:
								touchBegan = false;
								break;
						}
						//if the texture is touched break the loop since we 
						//not going to check if 2 texture are touched
						break;
					}
				}
			}
		} else {//otherwise show a texture of removed
			ButtonEnabled(false);
		}	
	}

	//react to mouse input.
	void OnMouseDown(){
		PerformAction();
	}
	
	//perform an action when it is called by other methods
	void PerformAction(){
		if(factoryScript.GetFactoryState()==StartFactory.FactoryState.ChooseAutoAim){
			// Sound plays only when the setting actually changes.
			if(on!=factoryScript.GetAutoAim()){
				PlaySound();
			}
			if(on){
				factoryScript.SetAutoAim(true);
			} else {
				factoryScript.SetAutoAim(false);
			}
		}
	}
}
