/*
 * Shows or hides all child GUITextures each frame from the state of the shared StartFactory. A
 * medal display (isCost false) is visible exactly while the factory is in ChooseRobot; this Update
 * only ever hides a cost display, when the factory leaves ChooseRobot or no robot part is chosen.
 */
using UnityEngine;

public class Money : MonoBehaviour
{
	// true means cost, false is medal
    public bool isCost; 
	
	private StartFactory factoryScript;	
	private GUITexture[] childGUITextures;

	void Awake ()
	{
    }
		
	// Use this for initialization
	void Start () 
	{		
		GameObject factoryObj = GameObject.Find("StartFactory");
		factoryScript = factoryObj.GetComponent("StartFactory") as StartFactory;
		
		// Filled in Start, so LabelEnabled must not be called before Start has run.
		childGUITextures = transform.GetComponentsInChildren<GUITexture>();

	}

	// Update is called once per frame
	void Update () 
	{
		if(isCost)
		{
			if(factoryScript.GetFactoryState() != StartFactory.FactoryState.ChooseRobot ||
		   		factoryScript.GetChooseRobotState() == StartFactory.ChooseRobotState.Undefined)
			{
				LabelEnabled(false);
			}
		}
		else
		{
			if(factoryScript.GetFactoryState() == StartFactory.FactoryState.ChooseRobot)
			{
				LabelEnabled(true);
			}
			else
			{
				LabelEnabled(false);
			}
		}
		
	}
	
	public void LabelEnabled(bool enabled)
	{
		foreach(GUITexture texture in childGUITextures)
		{
			if(texture.enabled != enabled)
				texture.enabled = enabled;
		}
	}
	
}
