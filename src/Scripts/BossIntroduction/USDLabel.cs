/*
 * Chooses one of two textures from an exact price string, mapping "0.99" to element 0 and "1.99"
 * to element 1. Any other string, or an array too short, leaves the texture unchanged.
 */
using UnityEngine;

public class USDLabel : MonoBehaviour {
	
	public Texture[] textureArray;
	
	private GUITexture gui;

	// Use this for initialization
	void Start () {
	    gui = gameObject.GetComponent<GUITexture>();
	}
	
	public void setLabel(string money){
		if(money == "0.99" && textureArray.Length > 0){
			gui.texture = textureArray[0];
		}else if(money == "1.99" && textureArray.Length > 1){
			gui.texture = textureArray[1];
		}
	}
	
	public void setEnable(bool enable){
		gui.enabled = enable;
	}
}
