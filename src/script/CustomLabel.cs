using UnityEngine;

public class CustomLabel : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void LabelEnabled( bool enabled ) {
		// Sets enabled only when the value changes.
		if (guiTexture.enabled != enabled)
			guiTexture.enabled = enabled;
	}
}
