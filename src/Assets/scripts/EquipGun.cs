/*
 * Swaps the gun in this rig's right hand: the earlier copy is destroyed, the new prefab is spawned
 * at the hand with GunTip01's rotation, parented to the hand and handed to the Shooting component.
 */
using UnityEngine;

public class EquipGun : MonoBehaviour {
	
	public GameObject gun;
	Transform handPos;
	
	GameObject curGun;
	GameObject player;
	
	void Awake () {
		player = gameObject;
		// The hand is looked up once here; DisplayGun only checks this cached value.
		handPos = player.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand");
	}
	
	public void SetGun(GameObject newGun){
		if(curGun){
			Destroy(curGun);
			curGun = null;
		}
		gun = newGun;
		DisplayGun();
	}
	
	void DisplayGun(){
		if(handPos){
			Transform gunTip = player.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/GunTip01");
			curGun = Instantiate(gun,handPos.position,gunTip.rotation) as GameObject;
			curGun.transform.parent = handPos;
			GameObject shooting = GameObject.Find("Shooting");
			Shooting shootingScript = shooting.GetComponent("Shooting")as Shooting;
			shootingScript.ChangeGun(curGun);
		} else {
			Debug.Log ("Error: Right hand not found");
		}
	}
	
	public GameObject GetCurGun(){
		return curGun;
	}
}
