using UnityEngine;

public class HpBar : MonoBehaviour
{
	/*
	 * Properties
	 */
	public Texture[] textures;
	
	/*
	 * For Class Friend
	 */
	public Texture[] GetTexture()
	{
		// Returns the array itself; HpCell children share it rather than a copy.
		return textures;
	}
		
}
