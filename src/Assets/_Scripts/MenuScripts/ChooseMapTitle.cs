using UnityEngine;

/// <summary>
/// Title shown only while the factory state is ChooseMap, checked every frame.
/// </summary>
public class ChooseMapTitle : CustomLabel {

	private StartFactory factoryScript;
	
	// Use this for initialization
	void Start () {
		GameObject gameObj = GameObject.Find("StartFactory");
		factoryScript = gameObj.GetComponent("StartFactory") as StartFactory;
	}
	
	// Update is called once per frame
	void Update () {
		if(factoryScript.GetFactoryState() == StartFactory.FactoryState.ChooseMap)
			LabelEnabled(true);
		else
			LabelEnabled(false);
	}
}
