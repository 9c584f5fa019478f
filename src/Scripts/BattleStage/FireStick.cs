using UnityEngine;

/// <summary>
/// Unlike the menu buttons, this stick reacts to any number of touches, so it can be held while
/// other fingers are down.
/// </summary>
public class FireStick : CustomButtonTextures
{
	public GameObject pane; // fire pane
	
	private GUITexture gui; // self
	
	private bool touchBegan; // to check if the touch began in this GUI or not
	
	// Use this for initialization
	void Start ()
	{
		gui = gameObject.GetComponent<GUITexture>(); // get GUI object itself
		
		touchBegan = false;
	}
	
	// Update is called once per frame
	void Update ()
	{		
		int touchCount = Input.touchCount;
		
		// Every touch is tested, and the first one inside this GUI decides the state for this
		// frame.
		for(int i=0;i<touchCount;i++){
			Touch touch = Input.GetTouch(i);
				
			if(gui.HitTest(touch.position, Camera.main)){ // if the point is in this GUI
				switch(touch.phase){
				case TouchPhase.Began :
					touchBegan = true;
					Touched(true);
					Pressed(true);
					break;
				case TouchPhase.Moved :
				case TouchPhase.Stationary :
					Touched(true);
					Pressed(true);
					break;
				case TouchPhase.Ended :
					touchBegan = false;
					Touched(false);
					Pressed(false);
					break;
				default :
					touchBegan = false;
					Touched(false);
					Pressed(false);
					break;
				}
				// Later touches are ignored once one has hit, so a second finger cannot override
				// the first.
				break; // only one GUI can be touched at one time.
			}
		}
	}
	
	/// <summary>
	/// With a mouse, hovering keeps the fire pane pressed and leaving releases it.
	/// </summary>
	public override void OnMouseOver(){
		base.OnMouseOver();
		Pressed(true);
	}
	
	public override void OnMouseExit(){
		base.OnMouseExit();
		Pressed(false);
	}
	
	// Send message to FirePane
	private void Pressed(bool pressed)
	{
		// If the pane object has no FirePane component, the press is dropped without error.
		FirePane firePane = pane.GetComponent("FirePane") as FirePane;
		if(firePane)
			firePane.Pressed(pressed);
		
	}
}
