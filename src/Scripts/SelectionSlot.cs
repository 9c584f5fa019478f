/*
 * A part-selection slot that is enabled only while the choose-robot screen has a part chosen.
 * SetSubTitleTexture swaps the texture of SubTitle and SpecTitle slots and resizes them through
 * CustomGUITexture, keeping the inset origin captured in Awake.
 */
using UnityEngine;

public class SelectionSlot : CustomButtonTextures
{
	public enum SelectionType
	{
		Button,
		SelectLabel,
		SubTitle,
		SpecTitle,
		SpecIcon,
	}

	public SelectionType selectionType;

	private StartFactory factoryScript;
	
	private Rect defaultPixelInset;
	
	private CustomGUITexture customGUIScript; 
	
	void Awake()
	{		
		defaultPixelInset = gameObject.guiTexture.pixelInset;
	}
		
	void Start () 
	{
		GameObject factoryObj = GameObject.Find("StartFactory");
		factoryScript = factoryObj.GetComponent("StartFactory") as StartFactory;

		customGUIScript = gameObject.GetComponent("CustomGUITexture") as CustomGUITexture;
	}

	void Update () 
	{
		if(factoryScript.GetFactoryState() == StartFactory.FactoryState.ChooseRobot &&
		   factoryScript.GetChooseRobotState() != StartFactory.ChooseRobotState.Undefined)
		{
			ButtonEnabled(true);
		}
		else
		{
			ButtonEnabled(false);
		}
		
	}
	
	public void SetSubTitleTexture(Texture texture)
	{			
		if(selectionType == SelectionType.SubTitle || selectionType == SelectionType.SpecTitle)
		{				
			if(texture)
			{
				guiTexture.texture = texture;
				if(customGUIScript)
				{
					// Example: a 128 by 32 texture gives an inset at the default x and y, 128 wide
					// and 32 high.
					Rect newRect = new Rect( defaultPixelInset.x, defaultPixelInset.y, texture.width, texture.height);
					customGUIScript.SetDefaultInset(newRect);
					customGUIScript.Resize();
				}
			}
			else
			{
				// A null texture is replaced with an empty 0 by 0 texture and the inset is left as
				// is.
				guiTexture.texture = new Texture2D(0,0);
			}	
		}
	}
	
	public SelectionType GetSelectionType()
	{
		return selectionType;
	}
}
