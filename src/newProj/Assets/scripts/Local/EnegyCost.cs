/*
 * Shows this object only while the factory is choosing a robot part and the current selection id
 * matches GetRobotSelectionCurId. Update toggles it only when that condition changes.
 */
using UnityEngine;

public class EnegyCost : MonoBehaviour {

	private StartFactory factoryScript;
	private bool display;
	
	// Use this for initialization
	void Start () {
		GameObject temp = GameObject.Find("StartFactory");
		factoryScript = temp.GetComponent("StartFactory") as StartFactory;		
	}
	
	// Update is called once per frame
	void Update () {
		if(factoryScript.GetFactoryState() == StartFactory.FactoryState.ChooseRobot
			&& factoryScript.GetChooseRobotState() != StartFactory.ChooseRobotState.Undefined
			&& factoryScript.GetCurSelectionId() == factoryScript.GetRobotSelectionCurId()) {
			
			if(!display) {
				setDisplay(true);
			}
		} else {
			if(display) {
				setDisplay(false);
			}
		}
	}
	
	private void setDisplay(bool flag) {
		display = flag;
		gameObject.SetActiveRecursively(flag);
		// Reactivates the root after the recursive call, so while hidden its children are off but
		// this Update keeps running and can show them again.
		gameObject.active = true;
	}
}
