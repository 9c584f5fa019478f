/*
 * Swaps the booster on this rig: any earlier copy is destroyed, then the new prefab is spawned at
 * the booster bone's pose, parented to the spine and given its owner.
 */
using UnityEngine;

public class EquipBooster : MonoBehaviour {
	public GameObject booster;
	private GameObject curBooster;
	
	public void SetBooster(GameObject newBooster){
		if(curBooster){
			Destroy(curBooster);
			curBooster = null;
		}
		booster = newBooster;
		DisplayBooster();
	}
	
	void DisplayBooster(){
		Transform spineBone = gameObject.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine");
		// With no spine bone nothing spawns and curBooster stays null.
		if(spineBone){
			Transform boosterTip = gameObject.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Z Booster");
			curBooster = Instantiate(booster,boosterTip.position,boosterTip.rotation) as GameObject;
			curBooster.transform.parent = spineBone;
			Booster boosterScript = curBooster.GetComponent("Booster") as Booster;
			boosterScript.SetOwner(gameObject);
		} else {
			Debug.Log ("Error: Spine not found");
		}
	}
}
