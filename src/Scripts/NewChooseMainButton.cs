/*
 * A robot-part button on the choose-robot screen that selects the MainWeapon part. Update checks
 * StartFactory every frame; entering ChooseRobot starts one iTween slide to x 0.127 over 1.4 s,
 * with curMode preventing restarts during the visit, and leaving stops the tween and puts the
 * button back at the position saved in Start. It is enabled only while no part is chosen, and a
 * completed single tap or a mouse click plays the sound and sets the choose-robot state to
 * MainWeapon, which disables it again next frame.
 */
using UnityEngine;

public class NewChooseMainButton : CustomButtonTextures
{
	private GUITexture gui;
	private bool touchBegan;
	
	private StartFactory factoryScript;

    private bool curMode;

    private Vector3 orgPos;
		
	void Start () 
	{		
		GameObject factoryObj = GameObject.Find("StartFactory");
		factoryScript = factoryObj.GetComponent("StartFactory") as StartFactory;
		
		gui = GetComponent<GUITexture>();
		touchBegan = false;

        // Saved so the slide can be undone when the factory leaves ChooseRobot.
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

		if(factoryScript.GetFactoryState() == StartFactory.FactoryState.ChooseRobot &&
		   factoryScript.GetChooseRobotState() == StartFactory.ChooseRobotState.Undefined)
		{
			ButtonEnabled(true);
			int touchCount = Input.touchCount;
	        if(touchCount == 1)
	        {
				int i = 0;
		        for (i = 0; i < touchCount; i++)
		        {                		
					Touch touch = Input.GetTouch(i);
					if(gui.HitTest( (Vector3)touch.position , Camera.main ))
					{		
				        switch (touch.phase) 
				        {        
				            case TouchPhase.Began:
								touchBegan = true;
				                Touched(true);				   					
				                break;
				            case TouchPhase.Moved:                
				            case TouchPhase.Stationary:
				                Touched(true);
				                break;
				            case TouchPhase.Ended:

				                // A touch whose Began was not seen over this button cannot trigger
				                // the action, even if it ends here.
				                if(touchBegan)
				                {
				                    PerformAction();
				                }
				                touchBegan = false;
				                Touched(false);
				                break;
				                
				            default :
				                touchBegan = false;
				                Touched(false);
				            break;
				        }					
						break;		        		
					}		        				
		        }	       
	        }
		}
		else
		{
			ButtonEnabled(false);
		}
		
	}
		
	void OnMouseDown()
    { 
		PerformAction();
    }

    private void PerformAction()
    {   
        PlaySound();
        factoryScript.SetChooseRobotState(StartFactory.ChooseRobotState.MainWeapon);
    }

    private void ShowEffect()
    {
        iTween.MoveTo(gameObject, iTween.Hash("x", 0.127f, "time", 1.4f, "looptype", iTween.LoopType.none));
    }

}
