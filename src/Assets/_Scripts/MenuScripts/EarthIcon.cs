/*
 * Shows the globe image only while the factory is on the map screen. Other code can swap its
 * texture for a map type, which indexes earthTextures by the enum's integer value, so the array
 * needs an entry for each value used.
 */
using UnityEngine;

public class EarthIcon : CustomLabel {

	private StartFactory factoryScript;
	public Texture[] earthTextures;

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
	
	public void SetEarthTexture(StartFactory.ChooseMapType type)
	{
		guiTexture.texture = earthTextures[(int)type];
	}
}
