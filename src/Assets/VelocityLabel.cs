/*
 * Shows the assigned controller's velocity in this object's GUIText each frame.
 */
using UnityEngine;

public class VelocityLabel : MonoBehaviour {
	public CharacterController cController;

	void Start () {
	
	}

	void Update () {
		if(cController)
		{
			this.guiText.text = "Velocity:" + cController.velocity.ToString();
		}
	}
}
