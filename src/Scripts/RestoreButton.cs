/*
 * A restore-purchases button for the factory's Open screen. Start deactivates the whole GameObject
 * unless the StartFactory object carries an ItemMallManager whose androidPayMethod is
 * GOOGLE_MARKET, so Update never runs for other payment methods. While the factory is Open a
 * single completed tap, or a mouse click, plays the sound and calls restoreCompleteTransaction on
 * StartFactory.
 */
using UnityEngine;

public class RestoreButton : CustomButtonTextures
{
	private GUITexture gui;
	private StartFactory factoryScript;
	
	private bool touchBegan;
	
	void Start () 
	{		
		GameObject factoryObj = GameObject.Find("StartFactory");
		factoryScript = factoryObj.GetComponent("StartFactory") as StartFactory;
		
		gui = GetComponent<GUITexture>();
		touchBegan = false;

        ItemMallManager mallManager = factoryObj.GetComponent("ItemMallManager") as ItemMallManager;
        // A missing ItemMallManager is treated like any other payment method and also hides the
        // button.
        if(mallManager == null || mallManager.androidPayMethod != ItemMallManager.AndroidPayMethod.GOOGLE_MARKET)
        {
            gameObject.active = false;
        }	   
	}

	void Update () 
	{
		if(factoryScript.GetFactoryState() == StartFactory.FactoryState.Open)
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
					// Runs for each touch that misses the button, removing the pressed look.
					Touched(false);     				
		        }	       
	        }
		}
		else
		{
			// Every other factory state disables the button and clears its highlight.
			ButtonEnabled(false);
			Touched(false);
		}
	}
		
	void OnMouseDown() { 
		PerformAction();
    }
	
    private void PerformAction()
    {
        PlaySound();
		factoryScript.restoreCompleteTransaction();		       
    }
}
