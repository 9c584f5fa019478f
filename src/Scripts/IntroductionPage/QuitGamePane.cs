/*
 * Runs a quit-confirmation dialog on the intro screen. Pressing Escape while the factory state is
 * Open shows the dialog's textures and its Yes and No buttons, and hides the achievement button,
 * the start button and both logos. Yes quits the application, and No restores the screen. Start
 * finds these objects by name and then hides the dialog.
 */
using UnityEngine;

public class QuitGamePane : CustomLabel
{
	private StartFactory factoryScript;
	
	private GUITexture[] guiLabel;
	private GUITextureButton quitYesButton;
	private GUITextureButton quitNoButton;
	private GameObject achievementButton;
	private GameObject startButton;
	private GameObject logo;
	private GameObject logoChineseName;

	private bool display;
	
	// Use this for initialization
	void Start ()
	{
		GameObject factory = GameObject.Find("StartFactory");
		factoryScript = factory.GetComponent("StartFactory") as StartFactory;
		
		guiLabel = GetComponentsInChildren<GUITexture>();
		quitYesButton = transform.Find("QuitYesButton").gameObject.GetComponent<GUITextureButton>();
		quitNoButton = transform.Find("QuitNoButton").gameObject.GetComponent<GUITextureButton>();
		quitYesButton.buttonEventHandler += OnButtonClick;
		quitNoButton.buttonEventHandler += OnButtonClick;
		
		achievementButton = GameObject.Find("AchievementButton");
		startButton = GameObject.Find("StartButton");
		logo = GameObject.Find("Logo");
		logoChineseName = GameObject.Find("logochinesename");

		
		// set display
		setDisplay(false);
	}
	
	// Update is called once per frame
	void Update ()
	{		
		// The display check stops further Escape presses from rerunning setDisplay while the
		// dialog is already open.
		if(factoryScript.GetFactoryState() == StartFactory.FactoryState.Open && Input.GetKeyDown(KeyCode.Escape) && !display){ 
			setDisplay(true);
		}
	}
	
	private void OnButtonClick(string buttonName){
		if(buttonName == "Yes"){
			Application.Quit();
		}else if(buttonName == "No"){
			setDisplay(false);
		}
	}
	
	private void setDisplay(bool display)
	{
		foreach(GUITexture gui in guiLabel){
			gui.enabled = display;
		}
		quitYesButton.gameObject.active = display;
		quitNoButton.gameObject.active = display;
		
		// The intro objects are set to the inverse of the dialog flag, so the two sets are not
		// active together after this call.
		achievementButton.active = !display;
		startButton.active = !display;
		logo.active = !display;
		logoChineseName.active = !display;
		
		this.display = display;
	}
}
