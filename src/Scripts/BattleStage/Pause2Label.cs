/*
 * Shows a label while the stage is in Restart or Quit, using texture 0 and rect 0 for Restart or
 * texture 1 and rect 1 for Quit. The swap runs only when the cached state differs from the stage
 * state. It then passes the rect to the CustomGUITexture component and resizes it.
 */
using UnityEngine;

public class Pause2Label : CustomLabel
{
	/*
	 * Properties
	 * */
	public Texture[] textures;
	public Rect[] rects;
	
	/*
	 * Variables
	 * */
	private StartStage stageScript;
	private StartStage.StageState state;
	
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
		if(stageScript.GetStageState() == StartStage.StageState.Restart || 
		   stageScript.GetStageState() == StartStage.StageState.Quit){
			// With fewer than two textures or rects, the label is still shown but its texture and
			// layout are never swapped.
			if(textures.Length >= 2 && rects.Length >= 2){
				// Comparing against the cached state keeps the texture and layout from being
				// reapplied every frame.
				if(state != stageScript.GetStageState()){
					SetState();
				}
			}
			
			LabelEnabled(true);
		}else{
			LabelEnabled(false);
		}
	}
	
	void SetState()
	{
		bool res = false;
		
		Rect r = new Rect();
		
		state = stageScript.GetStageState();
		if(state == StartStage.StageState.Restart){
			guiTexture.texture = textures[0];
			r = rects[0];
			res = true;
		}else if(state == StartStage.StageState.Quit){
			guiTexture.texture = textures[1];
			r = rects[1];
			res = true;
		}
		
		if(res){
			CustomGUITexture custom = GetComponent("CustomGUITexture") as CustomGUITexture;
			custom.SetDefaultInset(r);
			custom.Resize();
		}
		
	}
}
