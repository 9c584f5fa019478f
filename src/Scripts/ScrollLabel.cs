/*
 * A hint label shown for at most five seconds on the choose-robot screen once a part has been
 * chosen. Its static shown flag is shared by all instances: after the timeout it stays hidden
 * until the factory is in neither ChooseRobot nor ChooseMap, or SetShown sets it.
 */
using UnityEngine;

public class ScrollLabel : CustomLabel {
	
	
	private StartFactory factoryScript;
	
	private static bool shown = true;
	
	private float startTime;
	
	// Use this for initialization
	void Start () 
	{
		GameObject factoryObj = GameObject.Find("StartFactory");
		factoryScript = factoryObj.GetComponent("StartFactory") as StartFactory;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(factoryScript.GetFactoryState() == StartFactory.FactoryState.ChooseRobot &&
		   factoryScript.GetChooseRobotState() != StartFactory.ChooseRobotState.Undefined)
		{
			if(shown)
			{
				// A startTime of 0 marks an unstarted timer; e.g. shown from Time.time 20, hidden
				// from 25.
				if(startTime > 0 && (startTime + 5) <= Time.time)
				{
					LabelEnabled(false);
					startTime = 0;
					shown = false;
				}
				else
				{
					LabelEnabled(true);
					if(startTime <= 0)
						startTime = Time.time;
				}						
			}
			else
			{
				LabelEnabled(false);
				startTime = 0;
			}
		}
		else
		{
			if(factoryScript.GetFactoryState() != StartFactory.FactoryState.ChooseRobot &&
			   factoryScript.GetFactoryState() != StartFactory.FactoryState.ChooseMap)
			{
				shown = true;
			}
			
			LabelEnabled(false);
		}
		
		
	}
	
	public void SetShown(bool value)
	{
		shown = value;
	}
	
}
