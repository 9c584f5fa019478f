/*
 * Shows a marker on the map screen and moves it to the position set in the inspector for a given
 * map type.
 */
using UnityEngine;

public class EarthPoint : CustomLabel {
	
	public Vector2[] pos;
	private StartFactory factoryScript;

	// Use this for initialization
	void Start () {
		GameObject gameObj = GameObject.Find("StartFactory");
		factoryScript = gameObj.GetComponent("StartFactory") as StartFactory;
	}
	
	// Update is called once per frame
	void Update () {
		if(factoryScript.GetFactoryState() == StartFactory.FactoryState.ChooseMap)
			LabelEnabled(true);
		else
			LabelEnabled(false);
	}
	
	public void SetPos(StartFactory.ChooseMapType type)
	{
		int index = (int)type;
		// An empty pos array gives Length-1 = -1, so every index is skipped. Otherwise, for
		// example, pos (100, 50) with a 32x32 texture gives the rect (100, -82, 32, 32).
		if(index <= pos.Length-1)
		{
			Rect rect = new Rect(pos[index].x, pos[index].y*-1 - guiTexture.texture.height, guiTexture.texture.width, guiTexture.texture.height);
			CustomGUITexture cgt = GetComponent("CustomGUITexture") as CustomGUITexture;
			cgt.SetDefaultInset(rect);
			cgt.Resize();
		}
	}
}
