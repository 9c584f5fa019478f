/*
 * Swaps a GUITexture between a normal image at index 0 and a highlighted one at index 1, on mouse
 * hover or touch. It can also hide the button or play its audio clip.
 */
using UnityEngine;

public class CustomButtonTextures : MonoBehaviour {
	public Texture[] textures;
	public virtual void OnMouseOver() {
		// Needs at least two textures; an empty slot leaves the current texture in place.
		if (textures.Length >= 2 && textures[1] != null) {
			guiTexture.texture = textures[1];
		}
	}
	
	public virtual void OnMouseExit() {
		if (textures.Length >= 2 && textures[0] != null) {
			guiTexture.texture = textures[0];
		}
	}
	
	public void Touched( bool value ) {
		if ( value == true ) {
			// Assigns the texture only when it actually changes.
			if (textures.Length >= 2 && textures[1] != null && guiTexture.texture != textures[1]) {
				guiTexture.texture = textures[1];
			}
		} else {
			if (textures.Length >= 2 && textures[0] != null && guiTexture.texture != textures[0]) {
				guiTexture.texture = textures[0];
			}
		}
	}
	
	public void ButtonEnabled( bool enabled ) {
		if ( guiTexture.enabled != enabled )
			guiTexture.enabled = enabled;
	}
	public void PlaySound() {
		if (audio && audio.clip) {
			audio.Play();
		}
	}
}
