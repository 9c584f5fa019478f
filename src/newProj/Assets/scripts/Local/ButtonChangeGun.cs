/*
 * Shows this object's GUITexture and CustomGUITexture only while the StartStage state is at or
 * past StageState.Start, which depends on the enum's declared order. It starts hidden, and Update
 * calls setDisplay only when the wanted visibility differs from the cached display flag.
 */
using UnityEngine;

public class ButtonChangeGun : MonoBehaviour {

	private StartStage stageScript;
	private GUITexture gTexture;
	private CustomGUITexture customGuiTexture;
	private bool display;

	// Use this for initialization
	void Start () {
		GameObject temp = GameObject.Find("StartStage");
		stageScript = temp.GetComponent("StartStage") as StartStage;		
		gTexture = GetComponent<GUITexture>();
		customGuiTexture = GetComponent<CustomGUITexture>();
		
		setDisplay(false);
	}
	
	// Update is called once per frame
	void Update () {
		bool tempDisplay = (stageScript.GetStageState() >= StartStage.StageState.Start);
		if(!display && tempDisplay) {
			setDisplay(true);
		} else if(display && !tempDisplay) {
			setDisplay(false);
		}
	}
	
	private void setDisplay(bool flag) {
		gTexture.enabled = flag;
		customGuiTexture.enabled = flag;
		display = flag;
	}
	
}
