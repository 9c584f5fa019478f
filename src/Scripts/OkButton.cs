/*
 * The OK button that moves StartFactory through its screens: Achievement to Open, ChooseRobot with
 * no part chosen to ChooseMap, ChooseMap to ChooseAutoAim, and ChooseAutoAim to EnterGameLevel
 * when CanLoadGameLevel is true. Update enables it only where an advance is allowed and tracks
 * presses from all touches; PerformAction acts only if the factory state still equals touchState,
 * the state recorded when the press began.
 */
using UnityEngine;

public class OkButton : CustomButtonTextures
{
	private StartFactory factoryScript;
	
	private GUITexture gui;
	private bool touchBegan;
	/// <summary>
	/// The factory state at the moment of the press, so a tap begun on one screen cannot complete
	/// on the next; Undefined means no press is pending.
	/// </summary>
	private StartFactory.FactoryState touchState;
	
	void Start () 
	{		
		GameObject factoryObj = GameObject.Find("StartFactory");
		factoryScript = factoryObj.GetComponent("StartFactory") as StartFactory;
		
		
		gui = GetComponent<GUITexture>();
		touchBegan = false;
	}
	
	void Update () 
	{
		// If the screen changed during a press, the press and its highlight are dropped.
		if(touchState != StartFactory.FactoryState.Undefined && touchState != factoryScript.GetFactoryState())
		{
			touchBegan = false;
			Touched(false);
			touchState = StartFactory.FactoryState.Undefined;
		}

		// && binds tighter than ||, so the ChooseMap term is ChooseMap && (full version with
		// CanLoadGameLevel, or Jungle map type); in the lite version a non-Jungle map keeps the
		// button disabled.
		if(factoryScript.GetFactoryState() == StartFactory.FactoryState.Achievement ||
		   (factoryScript.GetFactoryState() == StartFactory.FactoryState.ChooseRobot && 
		    factoryScript.GetChooseRobotState() == StartFactory.ChooseRobotState.Undefined) ||
		   (factoryScript.GetFactoryState() == StartFactory.FactoryState.ChooseMap) &&
		    ((IronSlaysMain.isLite == false && factoryScript.CanLoadGameLevel() == true) || factoryScript.GetMapType() == StartFactory.ChooseMapType.Jungle) ||
		   (factoryScript.GetFactoryState() == StartFactory.FactoryState.ChooseAutoAim && 
		     factoryScript.CanLoadGameLevel() == true))
		{
			ButtonEnabled(true);
			int touchCount = Input.touchCount;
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
							touchState = factoryScript.GetFactoryState();
			                Touched(true);				   					
			                break;
			            case TouchPhase.Moved:                
			            case TouchPhase.Stationary:
							if(touchBegan) 						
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
				// A touch that misses the button clears the highlight before later touches are
				// tested.
				Touched(false);	        				
	        }	      
		}
		else
		{
			ButtonEnabled(false);
			Touched(false);
			touchBegan = false;
		}
		
	}
		
	void OnMouseDown()
    { 
		// Recording the current state first lets the equality check in PerformAction pass for
		// clicks.
		touchState = factoryScript.GetFactoryState();
		PerformAction();
    }

    private void PerformAction()
    {   
		if(touchState == factoryScript.GetFactoryState())
		{
	        PlaySound();
			
			if(factoryScript.GetFactoryState() == StartFactory.FactoryState.Achievement)
			{
		        factoryScript.SetFactoryState(StartFactory.FactoryState.Open);
			}
			else if(factoryScript.GetFactoryState() == StartFactory.FactoryState.ChooseRobot &&
				    factoryScript.GetChooseRobotState() == StartFactory.ChooseRobotState.Undefined)
			{
		        factoryScript.SetFactoryState(StartFactory.FactoryState.ChooseMap);
			}
			else if(factoryScript.GetFactoryState() == StartFactory.FactoryState.ChooseMap)
			{
				// Example: the lite version with the Jungle map goes to ChooseAutoAim and any
				// other map stays on ChooseMap; the full version always advances.
				if(IronSlaysMain.isLite)
				{
					if(factoryScript.GetMapType() == StartFactory.ChooseMapType.Jungle)
					{
				        factoryScript.SetFactoryState(StartFactory.FactoryState.ChooseAutoAim);
					}
				}
				else
				{
			        factoryScript.SetFactoryState(StartFactory.FactoryState.ChooseAutoAim);
				}

			}
			else if(factoryScript.GetFactoryState() == StartFactory.FactoryState.ChooseAutoAim &&
		     		factoryScript.CanLoadGameLevel() == true)
			{			
		        factoryScript.SetFactoryState(StartFactory.FactoryState.EnterGameLevel);
			}
		}
    }	
}
