/*
 * Swaps this object's GUI texture between two states, using element 1 while pressed and element 0
 * when released.
 */
using UnityEngine;

public class FirePane : MonoBehaviour
{
	/*
	 * Properties
	 * */
	public Texture[] textures;
	
	public void Pressed(bool pressed)
	{
		if(pressed){
			if(textures.Length >= 2 && textures[1] != null)
				guiTexture.texture = textures[1];
		}else{
			if(textures.Length >= 2 && textures[0] != null)
				guiTexture.texture = textures[0];
		}			
	}
}
