using UnityEngine;


public class MapSlotLight : CustomLabel
{	
	private StartFactory factoryScript;

		
	// Use this for initialization
	void Start () 
	{	
		// Resolved once here, so the StartFactory object must exist before this label starts.
		GameObject factoryObj = GameObject.Find("StartFactory");
		factoryScript = factoryObj.GetComponent("StartFactory") as StartFactory;

	}

	// Update is called once per frame
	void Update () 
	{
		
		// The label is shown only while the factory is in ChooseMap and is hidden in every other
		// state.
		if(factoryScript.GetFactoryState() == StartFactory.FactoryState.ChooseMap)
		{
			LabelEnabled(true);
		}
		else
		{	
			LabelEnabled(false);
		}
		
	}


}
