using UnityEngine;

//the script is attached to the bar points
public class BarPoints : MonoBehaviour {

	/// <summary>
	/// Design-space offset added to every child's default inset before scaling.
	/// </summary>
	public Vector2 startingPos;
	//components of the object
	public GUITexture[] barPoints;
	private StartFactory factoryScript;
	/// <summary>
	/// Starts at 9, so every bar index below 9 is shown until SetMagnitude is called.
	/// </summary>
	private int magnitude = 9;

	// Use this for initialization
	void Start () {
		//obtain the components on the scene
		GameObject factory = GameObject.Find("StartFactory");
		factoryScript = (StartFactory)factory.GetComponent("StartFactory");
		//get all the components of the object.
		barPoints = gameObject.GetComponentsInChildren<GUITexture>();
		Rect defaultInset;
		//first adjust the position of the bar points
		float guiRatio = AdjustScreen.GetGUIRatio();
		Rect guiRect = AdjustScreen.getGUIRect();
		//go throught the 6 inset and assign inset to them.
		for(int i = 0; i<barPoints.Length; i++){
			CustomGUITexture cgt = (CustomGUITexture)barPoints[i].GetComponent("CustomGUITexture");
			defaultInset = cgt.GetDefaultInset();
			// Offsets are scaled by guiRatio, then shifted by the GUI rect origin. Example: rect x
			// 4, startingPos.x 10, inset x 5, ratio 2 gives 4 + 15*2 = 34.
			defaultInset.x = guiRect.x+(startingPos.x+defaultInset.x)*guiRatio;
			// Y is mirrored: the scaled top edge is negated, then the scaled height is subtracted.
			// Example: rect y 0, start y 0, inset y 10, height 20, ratio 1 gives -30 - 20 = -50.
			defaultInset.y = -guiRect.y+
				(startingPos.y+defaultInset.y+defaultInset.height)*guiRatio*-1.0f-defaultInset.height*guiRatio;
			defaultInset.width *= guiRatio;
			defaultInset.height *= guiRatio;
			barPoints[i].pixelInset = defaultInset;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(factoryScript.GetFactoryState()==StartFactory.FactoryState.ChooseRobot){
			//go through the 6 components, if magnitude is higher than the index, show bar point
			//otherwise do not show the bar point.
			for(int i=0;i<barPoints.Length;i++){
				// Magnitude 3 shows bars 0 to 2. Any magnitude at or above the child count shows
				// them all.
				if(i < magnitude){
					if(!barPoints[i].guiTexture.enabled){
						barPoints[i].guiTexture.enabled = true;
					}
				} else {
					if(barPoints[i].guiTexture.enabled){
						barPoints[i].guiTexture.enabled = false;
					}
				}
			}
		} else {
			//hide bar points if not in robot chooser
			foreach(GUITexture barPoint in barPoints){
				if(barPoint.guiTexture.enabled){
					barPoint.guiTexture.enabled = false;
				}
			}
		}
	}
	
	//magnitude have to be inclusive from 0 to 5
	public void SetMagnitude(int value){
		// Stored as given, with no clamping.
		magnitude = value;
	}
}
