/*
 * Drives the end-of-stage result panel. Each frame it checks whether the stage is GameOver or
 * GameFinished. On entering either state, it fills three number displays with starting, earned and
 * final money, then shows the panel. Start looks up named children and subscribes to three
 * buttons' events: Quit ends the stage, while Next and Restart reset the score and restart it. The
 * display flag ensures the values are written once per entry into an end state.
 */
using UnityEngine;

public class ResultPane : MonoBehaviour
{
	private StartStage stageScript;
	
	private GUITexture[] guiLabel;
	private GameObject stageClear;
	private GameObject stageFail;
	
	//GameData
	private GameObject originalMoneyObject;
	private GameObject earnMoneyObject;
	private GameObject finalMoneyObject;
	//DisplayNumbers
	private DisplayNumbers originalMoneyScript;
	private DisplayNumbers earnMoneyScript;
	private DisplayNumbers finalMoneyScript;
	private GUITextureButton nextButton;
	private GUITextureButton restartButton;
	private GUITextureButton quitButton;
	
	private bool display;
	
	// Use this for initialization
	void Start ()
	{
		GameObject stage = GameObject.Find("StartStage");
		stageScript = stage.GetComponent("StartStage") as StartStage;
		
		// Collects the GUI textures on this object and its children so that setDisplay can switch
		// them all together.
		guiLabel = GetComponentsInChildren<GUITexture>();
		
		stageClear = transform.Find("StageClear").gameObject;
		stageFail = transform.Find("StageFail").gameObject;
		
		originalMoneyObject = transform.Find("original Money").gameObject;
		earnMoneyObject = transform.Find("earn Money").gameObject;
		finalMoneyObject = transform.Find("final Money").gameObject;
		
		originalMoneyScript = originalMoneyObject.GetComponent<DisplayNumbers>();
		earnMoneyScript = earnMoneyObject.GetComponent<DisplayNumbers>();
		finalMoneyScript = finalMoneyObject.GetComponent<DisplayNumbers>();
		
		restartButton = transform.Find("RestartButton").gameObject.GetComponent<GUITextureButton>();
		nextButton = transform.Find("NextButton").gameObject.GetComponent<GUITextureButton>();
		quitButton = transform.Find("QuitButton").gameObject.GetComponent<GUITextureButton>();
		// All three buttons share one handler, which tells them apart by the eventSourceName
		// string each button passes.
		restartButton.buttonEventHandler += OnButtonClick;
		nextButton.buttonEventHandler += OnButtonClick;
		quitButton.buttonEventHandler += OnButtonClick;
		
		// set display
		setDisplay(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
		bool findState = (stageScript.GetStageState() == StartStage.StageState.GameOver || 
			  stageScript.GetStageState() == StartStage.StageState.GameFinished);
		if(!display && findState){ 
			// set values.
			originalMoneyScript.UpdateNumber(IronSlaysMain.money-Player.score);
			earnMoneyScript.UpdateNumber(Player.score);
			finalMoneyScript.UpdateNumber(IronSlaysMain.money);
			
			setDisplay(true);
		}else if(display && !findState){
			setDisplay(false);
		}
	}
	
	private void OnButtonClick(string buttonName){
		if(buttonName == "Quit"){
			stageScript.SetStageState(StartStage.StageState.End);
		}else if(buttonName == "Next" || buttonName == "Restart"){
			Player.score = 0;
			stageScript.SetStageState(StartStage.StageState.Restart);
			
			stageScript.Restart();
		}
	}
	
	private void setDisplay(bool display)
	{
		foreach(GUITexture gui in guiLabel){
			gui.enabled = display;
		}
		
		// The state at the moment of the call decides which labels and buttons appear. In any
		// state other than GameOver or GameFinished, both restart and next follow the flag, and
		// the fail and clear labels are left as they were.
		if(stageScript.GetStageState() == StartStage.StageState.GameOver){
			stageFail.active = display;
			restartButton.gameObject.active = display;
			stageClear.active = false;
			nextButton.gameObject.active = false;
		}else if(stageScript.GetStageState() == StartStage.StageState.GameFinished){
			stageFail.active = false;
			restartButton.gameObject.active = false;
			stageClear.active = display;
			nextButton.gameObject.active = display;
		}else{
			restartButton.gameObject.active = display;
			nextButton.gameObject.active = display;
		}
		
		quitButton.gameObject.active = display;
		
		// Stored so that Update shows the panel once on entering an end state and hides it once on
		// leaving.
		this.display = display;
	}
}
