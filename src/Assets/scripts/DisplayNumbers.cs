using UnityEngine;

public class DisplayNumbers : MonoBehaviour {
	
	public Texture[] digits;
	public Texture blankDigit;
	public Texture[] commas;
	public Texture costSign;
	public bool keepDigit0;
	
	//the texture components of the gameobject
	GUITexture[] childGUITextures;

	//called at the beginning
	void Awake() {
		// Collected once. Children that are inactive at Awake are not included, so later updates
		// never reach them.
		childGUITextures = transform.GetComponentsInChildren<GUITexture>();
	}

	//hides the gui when not in use
	public void hide(){
		//deactivate all texture children to mimic hiding it
		for(int i = 0; i < childGUITextures.Length; i++){
			// Deactivates whole child objects. UpdateNumber only toggles each GUITexture's enabled
			// flag, so a hidden number stays hidden after UpdateNumber.
			childGUITextures[i].gameObject.active = false;
		}
	}

	//shows the number on gui
	public void show(){
		//activate all texture children to mimic displaying it
		for(int i = 0; i < childGUITextures.Length; i++){
			childGUITextures[i].gameObject.active = true;
		}
	}

	//update the texture of each number segment
	public void UpdateNumber(int amount) {
		//if amount <0 it means not to display the amount
		if(amount >= 0){
			// Amount is non-negative here, so there is no minus sign in the string. 0 gives one
			// digit, 1234 gives four.
			int numDigits = amount.ToString().Length;
			int[] digit = new int[numDigits];
			int positiveAmount = Mathf.Abs(amount);

			//separates the number into individual digits
			int index = 0;
			// The loop below does not run for 0, so the single digit is set directly.
			if(positiveAmount == 0){
				digit[0] = 0;
			} else {
				while(positiveAmount > 0){
					// Digits are stored least significant first: 1234 gives {4,3,2,1}, so Digit0
					// is the units.
					digit[index] = positiveAmount%10;
					positiveAmount /= 10;
					index++;
				}
			}
			
			//go through each of the child texture, if belongs to this number, update it
			for(int i = 0; i < childGUITextures.Length; i++){
				if(childGUITextures[i].name == "CostSign" && costSign){
					childGUITextures[i].enabled = true;
				}
				
				//if these components are a digit which is not in use , hide it
				if(childGUITextures[i].tag == "Digit"){
					if(keepDigit0 && digits[0]){
						childGUITextures[i].texture = digits[0];
						childGUITextures[i].enabled = true;
					} else {
						childGUITextures[i].texture = blankDigit;
						childGUITextures[i].enabled = false;
					}
				}
				//go through each of the child texture, if belongs to this number, update it
				for(int j = 0; j < digit.Length; j++){
					// Children must be named Digit0, Digit1 and so on to receive a digit.
					if(childGUITextures[i].name == "Digit"+j)
					{
						#region update digit
						childGUITextures[i].texture = digits[digit[j]];
						childGUITextures[i].enabled = true;
						#endregion
					}
				}
				//if the first comma is not in use hide it
				if(childGUITextures[i].name == "Comma0"){
					// The first comma appears from four digits (1,000). commas[1] is the visible
					// texture and commas[0] the hidden placeholder.
					if(amount.ToString().Length > 3){
						childGUITextures[i].texture = commas[1];
						childGUITextures[i].enabled = true;
					} else {
						childGUITextures[i].texture = commas[0];
						childGUITextures[i].enabled = false;
					}
				}
				//if the second the comma is not in use, hide it
				if(childGUITextures[i].name == "Comma1"){
					// The second comma appears from seven digits (1,000,000).
					if(amount.ToString().Length > 6){
						childGUITextures[i].texture = commas[1];
						childGUITextures[i].enabled = true;
					} else {
						childGUITextures[i].texture = commas[0];
						childGUITextures[i].enabled = false;
					}
				}
			}
		} else {//  if the amount <0, disable any display
			// Any negative amount hides the cost sign, all digits and all commas.
			for(int i = 0; i < childGUITextures.Length; i++){
				//if the components are a digit which is not in use , hide it
				if(childGUITextures[i].name == "CostSign"){
					childGUITextures[i].enabled = false;
				}
				if(childGUITextures[i].tag == "Digit"){
					childGUITextures[i].enabled = false;
				}
				if(childGUITextures[i].tag == "Comma"){
					childGUITextures[i].enabled = false;
				}
			}
		}
	}
}
