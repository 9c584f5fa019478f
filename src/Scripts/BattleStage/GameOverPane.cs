/*
 * Shows this label only while the stage script on the StartStage object reports GameOver, checking
 * that state every frame and toggling the label through the base class.
 */
using UnityEngine;

public class GameOverPane : CustomLabel
{
	/*
	 * Properties
	 * */
	public bool bg;
	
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

		if(bg)
			gameObject.guiTexture.pixelInset = new Rect(0, gameObject.guiTexture.pixelInset.y, Screen.width, gameObject.guiTexture.pixelInset.height);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(stageScript.GetStageState() == StartStage.StageState.GameOver){
			// The sound plays only on frames where the GUI texture is still disabled, so later
			// GameOver frames with the texture enabled do not restart it.
			if(audio && !guiTexture.enabled)
				audio.Play();
			LabelEnabled(true);
		}else{
			LabelEnabled(false);
		}
	}
}
