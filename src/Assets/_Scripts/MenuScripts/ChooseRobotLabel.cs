using UnityEngine;

/// <summary>
/// Label shown only while the factory state is ChooseRobot, checked every frame.
/// </summary>
public class ChooseRobotLabel : CustomLabel {

	private StartFactory factoryScript;
	
	// Use this for initialization
	void Start () {
		GameObject gameObj = GameObject.Find("StartFactory");
		factoryScript = gameObj.GetComponent("StartFactory") as StartFactory;
	}
	
	// Update is called once per frame
	void Update () {
		if(factoryScript.GetFactoryState() == StartFactory.FactoryState.ChooseRobot)
			LabelEnabled(true);
		else
			LabelEnabled(false);
	}
}
