/*
 * Shows a revive prompt while StartStage is in PendingRevive and hides it otherwise. Yes calls
 * IronSlaysMain.UpdateEnegy(-1) and returns the stage to Start; No sets GameOver; both resume the
 * game first.
 */
using UnityEngine;

public class RevivePane : MonoBehaviour {
	
	private StartStage stageScript;
	private IronSlaysMain ironSlaysMain;
	
	private GUITexture[] guiLabel;
	
	private GUITextureButton yesButton;
	private GUITextureButton noButton;
	
	private bool display;
	// Use this for initialization
	void Start () {
		GameObject stage = GameObject.Find("StartStage");
		stageScript = stage.GetComponent("StartStage") as StartStage;
		
		guiLabel = GetComponentsInChildren<GUITexture>();
		
		yesButton = transform.Find("RevivePaneYesButton").GetComponent<GUITextureButton>();
		noButton = transform.Find("RevivePaneNoButton").GetComponent<GUITextureButton>();
		
		yesButton.buttonEventHandler += OnButtonClick;
		noButton.buttonEventHandler += OnButtonClick;
		
		setDisplay(false);
	}
	
	// Update is called once per frame
	void Update () {
		
		bool pending = stageScript.GetStageState() == StartStage.StageState.PendingRevive;
		if(!display && pending) {

			setDisplay(true);

		} else if(display && !pending) {

			setDisplay(false);
		}
	}
	
	
	/// <summary>
	/// Hides the pane by disabling its GUITextures and button objects, not this object, so Update
	/// keeps polling the stage state.
	/// </summary>
	private void setDisplay(bool display) {
		foreach(GUITexture t in guiLabel) {
			t.enabled = display;
		}
		yesButton.gameObject.active = display;
		noButton.gameObject.active = display;
		this.display = display;
	}
	
	private void OnButtonClick (string buttonName) {
		
		if(buttonName == "Yes") {
			
			// IronSlaysMain is found by tag on the first Yes and cached; if none is found, Yes
			// changes nothing and the pane stays open.
			if (ironSlaysMain == null) {
				GameObject sgo = GameObject.FindWithTag("IronSlaysMain");
				if (sgo != null) {
					ironSlaysMain = sgo.GetComponent<IronSlaysMain>();
				}
			}
			
			Debug.Log(ironSlaysMain);
		
			if (ironSlaysMain != null) {
			
				ironSlaysMain.UpdateEnegy(-1);
				stageScript.ResumeGame();
				stageScript.SetStageState(StartStage.StageState.Start);
			}
		} else if(buttonName == "No") {
			stageScript.ResumeGame();
			stageScript.SetStageState(StartStage.StageState.GameOver);
		}
	}
}
