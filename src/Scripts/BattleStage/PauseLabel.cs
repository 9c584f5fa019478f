using UnityEngine;

public class PauseLabel : CustomLabel
{
	/*
	 * Properties
	 * */
	// none

	/*
	 * Variables
	 * */
	private StartStage stageScript;
	
	/* ***
	 * Functions
	 * ***
	 */
	
	// Use this for initialization
	void Start ()
	{
		GameObject stage = GameObject.Find("StartStage");
		stageScript = stage.GetComponent("StartStage") as StartStage;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Shown only during Pause; visibility is set again every frame.
		if(stageScript.GetStageState() == StartStage.StageState.Pause){			
			LabelEnabled(true);
		}else{
			LabelEnabled(false);
		}
	}
}
