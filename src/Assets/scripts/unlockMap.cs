/*
 * Shows an overlay on this GUITexture while the factory is in map selection, the chosen map equals
 * this object's mapType, and that level is still locked. SeaBase and FrontLine have overlay
 * images; Jungle gets none, so nothing is shown for it.
 */
using UnityEngine;

public class unlockMap : MonoBehaviour {
	public Texture unlockSeaBase;
	public Texture unlockFrontLineBase;
	public StartFactory.ChooseMapType mapType;
	StartFactory factoryScript;
 	GUITexture gTexture;

	bool display;
	
	public unlockMap() {
	}
	
	void Start()
	{
		GameObject factory = GameObject.Find("StartFactory");
		factoryScript = factory.GetComponent("StartFactory") as StartFactory;
	
		gTexture = GetComponent<GUITexture>();
	}
	//very self defined , should display similar to the factory
	void Update()
	{
		Texture tmpTexture = null;

		if(    factoryScript.GetFactoryState() == StartFactory.FactoryState.ChooseMap 
			&& factoryScript.GetMapType() == mapType
			&& factoryScript.IsGameLevelUnlocked() == false)
		{
			switch(factoryScript.GetMapType())
			{
				case  StartFactory.ChooseMapType.Jungle:
					break;
				case StartFactory.ChooseMapType.SeaBase :
					tmpTexture = unlockSeaBase;
					break;
				case StartFactory.ChooseMapType.FrontLine:
					tmpTexture = unlockFrontLineBase;
					break;
			}
		}
			
		// The texture is only reassigned when it is newly shown or has changed, and hiding happens
		// once when no texture applies.
		if(tmpTexture != null && (!display ||guiTexture.texture != tmpTexture)  )
		{
			gTexture.texture = tmpTexture;
			gTexture.enabled = true;
			display = true;	
		}
		
		else if(tmpTexture == null && display)
		{
			gTexture.enabled = false;
			display = false;
		}
	}
}
