using UnityEngine;

public class AchievementCost : MonoBehaviour {
	//store the array of gui texture
	GUITexture[] childGUITextures;
	
	// Use this for initialization
	void Start () {
		//obtain the texture components of the each button
		childGUITextures = transform.GetComponentsInChildren<GUITexture>();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Children are matched by name. Others are left untouched.
	/// </summary>
	public void UpdateAch(Texture icon, Texture desc){
		//go through each of the child texture, if belongs to this number, update it
		for(int i = 0; i < childGUITextures.Length; i++){
			//go through each of the child texture, if belongs to this number, update it
			if(childGUITextures[i].name == "AchCostIcon")
			{
				#region update digit
				childGUITextures[i].texture = icon;
				childGUITextures[i].enabled = true;
				#endregion
			}
				
			else if(childGUITextures[i].name == "AchCostDesc")
			{
				#region update digit
				childGUITextures[i].texture = desc;
				childGUITextures[i].enabled = true;
				#endregion
			}
		}
	}
	
	/// <summary>
	/// Hides every child, not only the icon.
	/// </summary>
	public void DisableIcon(){
		for(int i = 0; i < childGUITextures.Length; i++){
			//go through each of the child texture and hide it

				#region update digit
				childGUITextures[i].enabled = false;
				#endregion
	
		}
	}
}
