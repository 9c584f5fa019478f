using UnityEngine;

public class BuyConfirmLabel : CustomLabel {
	
	private StartFactory factoryScript;
	
	// Use this for initialization
	void Start () {
		//obtain the components on the scene
		GameObject factory = GameObject.Find("StartFactory");
		factoryScript = (StartFactory)factory.GetComponent("StartFactory");
	}
	
	// Update is called once per frame
	void Update () {
		//display only on the robot selection state
		if(factoryScript.GetFactoryState()==StartFactory.FactoryState.ChooseRobot
			&& factoryScript.GetChooseRobotState()!=StartFactory.ChooseRobotState.Undefined
			&& factoryScript.GetBuyState()==StartFactory.BuyState.BuyConfirm){
			// BuyConfirm is set by BuyButton, and the label hides once the robot sub-state returns
			// to Undefined.
			LabelEnabled(true);
		} else {
			LabelEnabled(false);
		}
	}
}
