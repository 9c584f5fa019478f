using UnityEngine;

public class GUITextureButton : CustomButtonTextures
{	
	/// <summary>
	/// The handler receives eventSourceName, so one listener can tell several buttons apart.
	/// </summary>
	public delegate void ButtonEventHandler(string eventSourceName);
	public event ButtonEventHandler buttonEventHandler;
	
	public string eventSourceName;
	
	private bool touchBegan; // to check if the touch began in this GUI or not
	
	private GUITexture gui; // self

	// Use this for initialization
	void Start ()
	{
		touchBegan = false;

		gui = gameObject.GetComponent<GUITexture>(); // get GUI object itself
	}
	
	// Update is called once per frame
	void Update ()
	{		
		int touchCount = Input.touchCount;
		
		// Only single-touch input is handled; with two or more fingers nothing changes this frame.
		if(touchCount == 1){
			for(int i=0;i<touchCount;i++){
				Touch touch = Input.GetTouch(i);
				
				if(gui.HitTest(touch.position, Camera.main)){ // if the point is in this GUI
					switch(touch.phase){
					case TouchPhase.Began :
						touchBegan = true;
						Touched(true);
						break;
					case TouchPhase.Moved :
					case TouchPhase.Stationary :
						Touched(true);
						break;
					case TouchPhase.Ended :
						// The action fires only when the touch both began and ended inside this
						// GUI, so sliding onto the button does not click it.
						if(touchBegan == true){ // if touch began in this GUI
							PerformAction();
						}
						touchBegan = false;
						Touched(false);
						break;
					default :
						touchBegan = false;
						Touched(false);
						break;
					}
					break; // only one GUI can be touched at one time.
				}
				// Reached only when the touch missed this GUI, which clears the highlight.
				Touched(false);
			}
		}
	}
	
	/// <summary>
	/// Mouse clicks act on press, while touches act on release.
	/// </summary>
	void OnMouseDown(){
		PerformAction();
	}
	
	// To perform action after this object is pressed
	private void PerformAction(){
		if(audio){
			audio.Play();
		}
		// The event is null when nothing has subscribed.
		if(buttonEventHandler != null){
			buttonEventHandler(eventSourceName);
		}		
	}
}
