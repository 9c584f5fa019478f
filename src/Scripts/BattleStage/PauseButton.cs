using UnityEngine;

public class PauseButton : CustomButtonTextures
{
	/*
	 * Variables
	 * */
	private StartStage stageScript;
	
	private GUITexture gui; // self
	
	private bool touchBegan; // to check if the touch began in this GUI or not
	
	// Use this for initialization
	void Start ()
	{
		GameObject stage = GameObject.Find("StartStage");
		stageScript = stage.GetComponent("StartStage") as StartStage;
		
		gui = gameObject.GetComponent<GUITexture>(); // get GUI object itself
		
		touchBegan = false;
	}
	
	// Update is called once per frame
	void Update ()
	{		
		int touchCount = Input.touchCount;
		// Touch input takes priority; Escape is read only while no finger is down.
		if(touchCount > 0){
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
		}else{
			if(Input.GetKeyDown(KeyCode.Escape)){
				// From Start the state passes through Pause before Quit in the same frame, so Quit
				// is always entered from Pause.
				if(stageScript.GetStageState() == StartStage.StageState.Start){ // quit immedately
					stageScript.SetStageState(StartStage.StageState.Pause);
					stageScript.SetStageState(StartStage.StageState.Quit);
				}else if(stageScript.GetStageState() == StartStage.StageState.Pause){
					stageScript.SetStageState(StartStage.StageState.Quit);
				}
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
		// Effect
		audio.Play();
		
		// Pauses from any state; the button does not check the current one.
		stageScript.SetStageState(StartStage.StageState.Pause);
	}
}
