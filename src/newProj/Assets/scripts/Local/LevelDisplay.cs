/*
 * Shows the level of the part being browsed through DisplayNumbers, but only while the factory is
 * choosing a part and that part is enabled. It caches the shown id and level and redraws only when
 * either one changes.
 */
using UnityEngine;

public class LevelDisplay : MonoBehaviour {
	
	
	private StartFactory factoryScript;
	private DisplayNumbers levelNum;
	private bool display;
	private int displayId = -1;
	private int displayItemLevel = -1;
	
	// Use this for initialization
	void Start () {
		
		GameObject temp = GameObject.Find("StartFactory");
		factoryScript = temp.GetComponent("StartFactory") as StartFactory;
		levelNum = GetComponent<DisplayNumbers>();
		
		setDisplay(false);
	
	}
	
	// Update is called once per frame
	void Update () {	
		if(factoryScript.GetFactoryState() == StartFactory.FactoryState.ChooseRobot
			&& factoryScript.GetChooseRobotState() != StartFactory.ChooseRobotState.Undefined
			&& factoryScript.IsEnabled(factoryScript.GetCurSelectionId())) {
			
			if(!display) {
				setDisplay(true);
			}
			
		} else {
			if(display) {
				setDisplay(false);
				// Resetting both to -1 forces a redraw the next time the display is shown, even
				// for the same part and level.
				displayId = -1;
				displayItemLevel = -1;
			}
		}
		
		if(display) {
			if(displayId != factoryScript.GetCurSelectionId() ||
				displayItemLevel != factoryScript.getItemLevel(displayId)) {
				displayId = factoryScript.GetCurSelectionId();
				displayItemLevel = factoryScript.getItemLevel(displayId);
				UpdateNumber(displayItemLevel);
			}
		}
	}
	
	private void setDisplay(bool flag) {
		display = flag;
		gameObject.SetActiveRecursively(flag);
		gameObject.active = true;
	}
	
	private void UpdateNumber(int level) {
		levelNum.UpdateNumber(level);
	}
}
