/*
 * Shows the core category button on the robot screen but lets it be picked only when StartFactory
 * reports at least three slots. Here Touched marks availability, not a press: it is set true every
 * frame while the slot count is three or more and false otherwise. The button itself stays enabled
 * whenever the category list is showing. A single-finger tap that begins and ends on it, or a
 * mouse press, sets ChooseRobotState to Core.
 */
using UnityEngine;

public class ChooseCoreButton : CustomButtonTextures {

	private GUITexture gui;
	private bool touchBegan;
	private StartFactory factoryScript;

	// Use this for initialization
	void Start () {
		GameObject gameObj = GameObject.Find("StartFactory");
		factoryScript = gameObj.GetComponent("StartFactory") as StartFactory;
		gui = GetComponent<GUITexture>();
		touchBegan=false;
	}
	
	// Update is called once per frame
	void Update () {
		if(factoryScript.GetFactoryState() == StartFactory.FactoryState.ChooseRobot && factoryScript.GetChooseRobotState() == StartFactory.ChooseRobotState.Undefined)
		{
			if(factoryScript.GetSlotCount() >= 3)
			{
				Touched(true);
				int count = Input.touchCount;
				if(count == 1){
					for (int i = 0; i < count; i++) {
						Touch touch = Input.GetTouch (i);
						if (gui.HitTest (touch.position, Camera.main)) {
							
							switch (touch.phase) {
							case TouchPhase.Began:
								touchBegan=true;
								break;
							case TouchPhase.Moved:
								break;
							case TouchPhase.Stationary:
								break;
							case TouchPhase.Ended:
								if (touchBegan) {
									PerformAction();
								}
								touchBegan=false;
								break;
							default:
								touchBegan=false;
								break;
							}
							break;
						}
					}
				}
			}else{
				Touched(false);
			}
			ButtonEnabled(true);
		}
		else
		{
			ButtonEnabled(false);
		}
	}
	
	private void OnMouseDown() {
		PerformAction();
	}
	
	private void PerformAction() {
		// Checked again so that a mouse press cannot open the category with too few slots. For
		// example, a count of 2 plays no sound and changes nothing.
		if(factoryScript.GetSlotCount() >= 3)
		{
			PlaySound ();
			factoryScript.SetChooseRobotState(StartFactory.ChooseRobotState.Core);
		}
	}
}
