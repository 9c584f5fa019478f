/*
 * Turns a GUI texture into a start button that works only while the StartFactory is Open, enabling
 * it and tracking touches or mouse clicks. A touch must begin on the button to fire. Firing plays
 * a sound and moves the factory to Start, which disables the button on the next frame.
 */
using UnityEngine;

public class StartButton : CustomButtonTextures {
	private GUITexture gui;
	private StartFactory factoryScript;
	private bool touchBegan;


	void Start () {
		GameObject factory = GameObject.Find("StartFactory");
		factoryScript = factory.GetComponent("StartFactory") as StartFactory;
		gui = GetComponent<GUITexture>();
		touchBegan = false;
	}

	void Update () {
		if (factoryScript.GetFactoryState() == StartFactory.FactoryState.Open) {
			ButtonEnabled(true);
			int touchCount = Input.touchCount;
			for (int i = 0; i < touchCount; ++i) {
				Touch inputTouch = Input.GetTouch(i);
				if(gui.HitTest(inputTouch.position, Camera.main)){
					switch (inputTouch.phase) {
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
						// A touch that slides onto the button and lifts there does nothing,
						// because only Began sets touchBegan.
						if (touchBegan){
							PerformAction();
						}
						touchBegan = false;
						Touched(false);
						break;
					default:
						touchBegan=false;
						Touched(false);
						break;
					}
					break;	// ignore any other touch events
				}
				Touched(false);
			}
		}
		else {
			ButtonEnabled(false);
			Touched(false);
			touchBegan=false;
		}
	} // Update()

	void OnMouseDown(){
		PerformAction();
	}

	// PerformAction is common to click and touch events
	private void PerformAction(){
		// Rechecked here because OnMouseDown reaches this without the state test that Update
		// applies to touches.
		if (factoryScript.GetFactoryState () == StartFactory.FactoryState.Open) {
			PlaySound();
			factoryScript.SetFactoryState(StartFactory.FactoryState.Start);
		}
	} // PerformAction()

}
