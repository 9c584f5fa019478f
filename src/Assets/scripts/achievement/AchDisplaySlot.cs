using UnityEngine;

public class AchDisplaySlot : CustomLabel {
	
	public Vector2 offset;
	//status icons for not achieved and achieved
	public Texture[] achieved;

	private StartFactory factoryScript;
	//encoding to know which slot to update
	public int id;

	private GUITexture descTexture;
	private GUITexture iconTexture;
	private GUITexture statusTexture;
	
	//Use this for initialization
	void Start () {
		//obtain the components on the scene
		GameObject factory = GameObject.Find("StartFactory");
		factoryScript = factory.GetComponent("StartFactory") as StartFactory;
		
		//obtain all its components
		descTexture = transform.FindChild("AchDesc").guiTexture;
		iconTexture = transform.FindChild("AchIcon").guiTexture;
		statusTexture = transform.FindChild("AchStatus").guiTexture;
		
	}
	
	//Update is called once per frame
	void Update () {
		//only display when it is on the achievement state
		if(factoryScript.GetFactoryState()==StartFactory.FactoryState.Achievement){
			LabelEnabled(true);
			// Refreshed every frame while visible, so achieved-status changes appear without
			// calling SetAchDisplay.
			UpdateSlot();
		} else {
			LabelEnabled(false);
		}
	}
	
	public void SetAchDisplay(int newId){
		id = newId;
		UpdateSlot();
	}
	
	void UpdateSlot(){
		RobotSelection.AchievementProperty achProp = factoryScript.GetAchievementProperty(id);
		// An id with no property hides all three textures.
		if(achProp!=null){
			//fill the texture with the desc
			if(descTexture){
				descTexture.texture = achProp.descPara;
				descTexture.enabled = true;
			}
			//fill the texture with the icon
			if(iconTexture){
				iconTexture.texture = achProp.icon;
				iconTexture.enabled = true;
			}
			//fill the texture with a status
			if(statusTexture){
				if(factoryScript.GetAchieved(id)){
					// achieved[1] marks achieved and achieved[0] not achieved, so the array needs
					// at least two entries.
					statusTexture.texture = achieved[1];
				} else {
					statusTexture.texture = achieved[0];
				}
				statusTexture.enabled = true;
			}
		} else {
			//otherwise all texture hide
			if(descTexture){
				descTexture.enabled = false;
			}
			if(iconTexture){
				iconTexture.enabled = false;
			}
			if(statusTexture){
				statusTexture.enabled = false;
			}
		}
	}
}
