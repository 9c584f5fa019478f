/*
 * Attaches a booster prefab instance to the model's spine bone: Awake finds the spine, Start
 * spawns the inspector booster, and SetGun destroys the current instance before spawning the new
 * one.
 */
using UnityEngine;

public class MobRobotEquipBooster : MonoBehaviour {

	public GameObject booster;
	
	private Transform spinePos;
	private GameObject curBooster;
	
	// Use this for initialization
	void Awake () {
		spinePos = gameObject.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine");
	}
	
	void Start() {
		DisplayBooster();
	}
	
	public void SetGun (GameObject newBooster) {
		
		if(curBooster) {
			Destroy (curBooster);
			curBooster = null;
		}
		
		booster = newBooster;
		DisplayBooster();
	}
	
	// Display new booster at the booster bone and attach it to the spine
	private void DisplayBooster() {
		if(spinePos) {	
			Transform temp = gameObject.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Z Booster");
			
			// The booster is spawned at the booster bone's position and rotation, then parented to
			// the spine so it follows the model.
			curBooster = Instantiate(booster, temp.position, temp.rotation) as GameObject;
			curBooster.transform.parent = spinePos;
		} else {
			Debug.Log("Error: Spine not found");
		}
	}
	
	public GameObject GetCurBooster() {
		return curBooster;
	}
}
