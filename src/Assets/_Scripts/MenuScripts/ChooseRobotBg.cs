/*
 * Shows this label on the robot screen. If isTitle is set it shows for as long as the robot screen
 * is open; otherwise it shows only once a part category is chosen. It is hidden in every other
 * factory state.
 */
using UnityEngine;

public class ChooseRobotBg : CustomLabel {

	private StartFactory factoryScript;
	public bool isTitle = false;
	
	// Use this for initialization
	void Start () {
		GameObject gameObj = GameObject.Find("StartFactory");
		factoryScript = gameObj.GetComponent("StartFactory") as StartFactory;
	}
	
	// Update is called once per frame
	void Update () {
		if(factoryScript.GetFactoryState() == StartFactory.FactoryState.ChooseRobot)
		{
			if(isTitle || factoryScript.GetChooseRobotState() != StartFactory.ChooseRobotState.Undefined)
				LabelEnabled(true);
			else
				LabelEnabled(false);
		}else
			LabelEnabled(false);
	}
}
