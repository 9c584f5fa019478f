/*
 * Shows a map line label only while StartFactory is in the ChooseMap state. SetEarthTexture swaps
 * in the line texture for a map type and resizes the label to fit.
 */
using UnityEngine;

public class MapLine : CustomLabel
{
	public Texture[] lineTextures;
	public Vector2 linePos;
	
	StartFactory factoryScript;
	
	void Start()
	{
		GameObject sf = GameObject.Find("StartFactory");
		factoryScript = sf.GetComponent("StartFactory")as StartFactory;
	}
	
	void Update()
	{
		if (factoryScript.GetFactoryState() == StartFactory.FactoryState.ChooseMap)
		{
			LabelEnabled(true);
		}
		else
		{
			LabelEnabled(false);
		}

	}

	public void SetEarthTexture(StartFactory.ChooseMapType type)
	{
		int id = (int)type;
		guiTexture.texture = lineTextures[id];
		// The texture's size sets the inset, and its y is negated so the top edge sits at
		// -linePos.y. With linePos (10, 20) and a 100x50 texture the inset is (10, -70, 100, 50).
		Rect rect = new Rect(linePos.x, (linePos.y + lineTextures[id].height) * -1, lineTextures[id].width, lineTextures[id].height);
		guiTexture.pixelInset = rect;
		CustomGUITexture cgui = this.GetComponent("CustomGUITexture")as CustomGUITexture;
		// Storing the new rect as the default lets the following Resize scale from it rather than
		// from the old texture's inset.
		cgui.SetDefaultInset(rect);
		cgui.Resize();
	}

}
