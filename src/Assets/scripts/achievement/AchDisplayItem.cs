using UnityEngine;

public class AchDisplayItem : CustomLabel {
	
	private StartFactory factoryScript;
	
	//Use this for initialization
	void Start () {
		//obtain the components on the scene
		GameObject factory = GameObject.Find("StartFactory");
		factoryScript = factory.GetComponent("StartFactory") as StartFactory;
	}
	
	//Update is called once per frame
	void Update () {
		//only display when it is on the achievement state
		if(factoryScript.GetFactoryState()==StartFactory.FactoryState.Achievement){
			LabelEnabled(true);
		} else {
			LabelEnabled(false);
		}
	}
}
