using UnityEngine;

public class HpCell : MonoBehaviour
{
	/*
	 * Properties
	 */
	public int[] thresholds;
	
	/*
	 * Variables
	 */
	private Texture[] textures;
	
	// Use this for initialization
	void Awake ()
	{
		// Textures come from the parent's HpBar; without one they stay unset.
		HpBar hpBar = transform.parent.gameObject.GetComponent<HpBar>();
		if(hpBar){
			textures = hpBar.GetTexture();
		}
		
	}
	
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	/// <summary>
	/// Picks the first threshold that lives reach, so thresholds must run from highest to lowest.
	/// Example: thresholds {3, 2, 1} with 2 lives gives textures[1].
	/// </summary>
	public void UpdateHpCellColor ()
	{
		bool find = false;
		int lives = Player.lives;
		
		if(thresholds.Length == textures.Length){
			for(int i=0;i<thresholds.Length;i++){
				// Thresholds of zero or below never match.
				if(lives >= thresholds[i] && thresholds[i] > 0){
					find = true;
					guiTexture.texture = textures[i];
					break;
				}
			}
		}
		// if decetive no color to set, set the default color with lowest.
		if(!find && textures.Length >= thresholds.Length){   
			guiTexture.texture = textures[thresholds.Length - 1];
		}
		
	}
}
