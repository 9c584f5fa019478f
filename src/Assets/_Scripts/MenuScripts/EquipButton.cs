/*
 * Drives the equip button on the robot screen while a part category is open. When
 * IsDifferentSelection is false, the button is enabled with equippedTexture and reads no touches.
 * When it is true, the button takes taps only if IsEnabled accepts the current selection id.
 * Otherwise it shows equippedTexture if IsAchItem returns zero or more, and is disabled if not. A
 * tap or a mouse press reaches PerformAction, which rechecks the state and IsEnabled before
 * calling SetEquipId.
 */
using UnityEngine;

public class EquipButton : CustomButtonTextures {
	
	public Texture equippedTexture;
	
	private StartFactory factoryScript;
	private GUITexture gui;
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
	
		if(factoryScript.GetFactoryState() == StartFactory.FactoryState.ChooseRobot &&
			factoryScript.GetChooseRobotState() != StartFactory.ChooseRobotState.Undefined) {
			if(factoryScript.IsDifferentSelection ()) {

				// Reset every frame. The touch handling below sets it again only while a finger
				// stays on the button.
				Touched(false);
				if(factoryScript.IsEnabled (factoryScript.GetCurSelectionId()))
				{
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
				}else if(factoryScript.IsAchItem (factoryScript.GetCurSelectionId()) >= 0)
				{
					ButtonEnabled(true);
					guiTexture.texture = equippedTexture;
				}else{
					ButtonEnabled(false);
					Touched(false);
				}
			}else{
				ButtonEnabled(true);
				guiTexture.texture = equippedTexture;
			}
			
		}else{
			ButtonEnabled(false);
			Touched(false);
		}
	}
	
	private void OnMouseDown() {
		// Mouse input gets the same IsDifferentSelection gate as Update, so clicking while the
		// selection is unchanged only logs a message.
		if(factoryScript.IsDifferentSelection ())
		{
			PerformAction();
		}else{
			Debug.Log("no action");
		}
	}
	
	private void PerformAction() {
		if(factoryScript.GetFactoryState() == StartFactory.FactoryState.ChooseRobot &&
			factoryScript.GetChooseRobotState() != StartFactory.ChooseRobotState.Undefined
				&& factoryScript.IsEnabled (factoryScript.GetCurSelectionId())) {
			
			PlaySound ();
			factoryScript.SetEquipId ();
		}
	}
}
