using UnityEngine;

public class AchievementTitle : CustomLabel {
	
	private StartFactory factoryScript;
	
	// Use this for initialization
	void Start () {
		//obtain the components on the scene
		GameObject factory = GameObject.Find("StartFactory");
		factoryScript = (StartFactory)factory.GetComponent("StartFactory");
	}
	
	// Update is called once per frame
	void Update () {
		//display only on the achievement state
		if(factoryScript.GetFactoryState()==StartFactory.FactoryState.Achievement){
			LabelEnabled(true);
		} else {
			LabelEnabled(false);
		}
	}
}
