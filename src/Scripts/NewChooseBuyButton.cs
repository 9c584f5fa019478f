/*
 * A purchase button on the choose-robot screen that asks StartFactory to buy the item named by
 * buyProductIdentifier. Its slide to x 0.002 over 1.4 s starts only once no part is chosen;
 * curMode is not reset inside ChooseRobot, so it runs at most once per visit, and leaving the
 * screen stops it and restores the saved position. robotUndefinedState picks the sub-screen: true
 * enables the button while no part is chosen, false while one is.
 */
using UnityEngine;

public class NewChooseBuyButton : CustomButtonTextures
{
	private GUITexture gui;
	private bool touchBegan;

	private StartFactory factoryScript;
	
	private bool curMode;
	
	private Vector3 orgPos;
	
	public bool robotUndefinedState;	
	public string buyProductIdentifier; 
	
	
	void Start () 
	{		
		GameObject factoryObj = GameObject.Find("StartFactory");
		factoryScript = factoryObj.GetComponent("StartFactory") as StartFactory;
		
		gui = GetComponent<GUITexture>();
		touchBegan = false;

        orgPos = transform.position;
	}
	
	void Update () 
	{
        if(factoryScript.GetFactoryState() == StartFactory.FactoryState.ChooseRobot)
        {
            if(factoryScript.GetChooseRobotState() == StartFactory.ChooseRobotState.Undefined)
            {
                if(curMode == false)
                {
                    ShowEffect();
                    curMode = true;
                }  
            }
        }
        else
        {
            iTween.Stop(gameObject);
            curMode = false;
            transform.position = orgPos;
        }

		if((factoryScript.GetFactoryState() == StartFactory.FactoryState.ChooseRobot) &&
		   ((factoryScript.GetChooseRobotState() == StartFactory.ChooseRobotState.Undefined) == robotUndefinedState))
		{
			ButtonEnabled(true);
			int touchCount = Input.touchCount;
	        // Unlike the part buttons, any number of touches is scanned and the first one over the
	        // button is used.
	        if(touchCount > 0)
	        {
				int i = 0;
		        for (i = 0; i < touchCount; i++)
		        {                		
					Touch touch = Input.GetTouch(i);
					
					Debug.Log(gui.gameObject);
					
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
		// The product id is ItemMallManager.productPrefix followed by buyProductIdentifier, so an
		// identifier of "core" is requested as that prefix plus "core".
		factoryScript.requestPurchase(ItemMallManager.productPrefix + buyProductIdentifier); 
	}

    private void ShowEffect()
    {
        iTween.MoveTo(gameObject, iTween.Hash("x", 0.002f, "time", 1.4f, "looptype", iTween.LoopType.none));
    }

}
