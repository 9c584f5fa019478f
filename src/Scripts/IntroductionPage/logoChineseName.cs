/*
 * Polls the factory state every frame and enables this GUI texture only while the state is Open,
 * writing the enabled flag only when it differs from the wanted value.
 */
using UnityEngine;

public class logoChineseName : MonoBehaviour {
	
	StartFactory factoryScript;

	private GUITexture gui;
	
	// Use this for initialization
	void Start () {
		GameObject factory = GameObject.Find("StartFactory");
		factoryScript = factory.GetComponent("StartFactory") as StartFactory;

		gui = gameObject.GetComponent<GUITexture>();
	}

	void Update () {
		
		if(factoryScript.GetFactoryState() == StartFactory.FactoryState.Open){
			if(!gui.enabled){
				gui.enabled = true;
			}
		}else{
			if(gui.enabled){
				gui.enabled = false;
			}
		}
	}
}
