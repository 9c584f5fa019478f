/*
 * Shows a map slot label only while StartFactory is in the ChooseMap state. It can be shrunk once
 * by resizePercent when it wakes.
 */
using UnityEngine;

public class MapSlot : CustomLabel
{

	StartFactory factoryScript;
	public float resizePercent;

	void Awake()
	{
		Rect rect = guiTexture.pixelInset;
		if (resizePercent > 0)
		{
			// Width and height are scaled while y + height stays fixed. At 50%, (0, 0, 200, 100)
			// becomes (0, 50, 100, 50). A value of zero or less leaves the inset as it is.
			guiTexture.pixelInset = new Rect(rect.x, rect.y + rect.height - (rect.height * resizePercent / 100), (rect.width * resizePercent / 100), (rect.height * resizePercent / 100));
		}
	}

	// Use this for initialization
	void Start ()
	{
		GameObject sf = GameObject.Find("StartFactory");
		factoryScript = sf.GetComponent("StartFactory")as StartFactory;
	}
	
	// Update is called once per frame
	void Update ()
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
}
