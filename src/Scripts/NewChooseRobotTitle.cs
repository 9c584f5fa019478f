/*
 * A label for the choose-robot screen that drops in by tweening y to 0.982 over 0.6 s with an
 * easeInOutBack curve, once per ChooseRobot visit, and snaps back to its saved position when the
 * factory leaves that state. With isTitle set it stays visible throughout ChooseRobot; otherwise
 * it appears only after a part has been chosen.
 */
using UnityEngine;

public class NewChooseRobotTitle : CustomLabel
{	
	public bool isTitle;

	private StartFactory factoryScript;

    private bool curMode;

    private Vector3 orgPos;
		
	void Start () 
	{		
		GameObject factoryObj = GameObject.Find("StartFactory");
		factoryScript = factoryObj.GetComponent("StartFactory") as StartFactory;

        orgPos = transform.position;
	}
	
	void Update () 
	{
        if(factoryScript.GetFactoryState() == StartFactory.FactoryState.ChooseRobot)
        {
            if(curMode == false)
            {
                ShowEffect();
                curMode = true;
            }   
        }
        else
        {
            iTween.Stop(gameObject);
            curMode = false;
            transform.position = orgPos;
        }

		if(factoryScript.GetFactoryState() == StartFactory.FactoryState.ChooseRobot)
		{
			if(isTitle || factoryScript.GetChooseRobotState() != StartFactory.ChooseRobotState.Undefined)
			{
				LabelEnabled(true);
			}
			else
			{
				LabelEnabled(false);
			}
		}
		else
		{
			LabelEnabled(false);
		}
		
	}
	
	
    private void ShowEffect()
    {
        iTween.MoveTo(gameObject, iTween.Hash("y", 0.982f, 
                                              "time", 0.6f, 
                                              "looptype", iTween.LoopType.none,
                                              "easetype", iTween.EaseType.easeInOutBack));
    }


}
