using UnityEngine;

//script is to equip shoulder gun on the player
public class EquipShoulderGun : MonoBehaviour {
	//components assigned from editor
	public GameObject shoulderGun;
	public GameObject shoulderGun_R;
	
	//hidden components assiged during runtime
	GameObject curShoulderGun;
	GameObject curShoulderGun_R;
	
	// Use this for initialization
	void Start () {
	}
	// Update is called once per frame
	void Update () {
	}
	
	//The function take in <if exist> the new shoulder gun to setup
	public void SetShoulderGun(GameObject newShoulderGun, GameObject newShoulderGun_R){
		//if the current shoulder gun exist, remove it from here
		if(curShoulderGun){
			Destroy(curShoulderGun);
			curShoulderGun = null;
			// The prefab is cleared too, so a null argument for a side leaves that side empty, but
			// only if something was equipped there. Otherwise an editor-assigned prefab stays and
			// is displayed.
			shoulderGun = null;
		}
		//do the same for right shoulder gun 
		if(curShoulderGun_R){
			Destroy(curShoulderGun_R);
			curShoulderGun_R = null;
			shoulderGun_R = null;
		}
		//assign the new shoulder gun into shoulderGun
		if(newShoulderGun){
			shoulderGun = newShoulderGun;
		}
		//assign the new shoulder gun into shoulderGun_R
		if(newShoulderGun_R){
			shoulderGun_R = newShoulderGun_R;
		}
		//display the new shoulder gun on player
		DisplayShoulderGun();
	}
	
	//function display the new shoulder gun on player
	void DisplayShoulderGun(){
		//find the bone where the shoulder gun will be attached.
		Transform spineBone = gameObject.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine");
		// Without the spine bone nothing is shown and nothing is logged.
		if(spineBone){
			//find the items if it exist, create new game objects for each
			Transform shoulderGunTipL  = gameObject.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/ShouldergunL");
			Transform shoulderGunTipR = gameObject.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/ShouldergunR");
			
			// Each side is built independently and needs both its tip transform and a prefab.
			// Either side may be absent.
			if(shoulderGunTipL && shoulderGun){
				curShoulderGun = Instantiate(shoulderGun, shoulderGunTipL.position, shoulderGunTipL.rotation) as GameObject;
				// Parented to the spine rather than the tip, so it inherits spine motion.
				curShoulderGun.transform.parent = spineBone;
				GameObject shooting = GameObject.Find("Shooting");
				ShoulderGunShooting shoulderGunShootingScript = shooting.GetComponent("ShoulderGunShooting") as ShoulderGunShooting;
				// Each side notifies its own shooting script on the "Shooting" object.
				shoulderGunShootingScript.ChangeShoulderGun(curShoulderGun);
			}
			
			if(shoulderGunTipR && shoulderGun_R){
				curShoulderGun_R = Instantiate(shoulderGun_R, shoulderGunTipR.position, shoulderGunTipR.rotation) as GameObject;
				curShoulderGun_R.transform.parent = spineBone;
				GameObject shooting = GameObject.Find("Shooting");
				ShoulderGunRShooting shoulderGunRShootingScript = shooting.GetComponent("ShoulderGunRShooting") as ShoulderGunRShooting;
				shoulderGunRShootingScript.ChangeShoulderGun(curShoulderGun_R);
			}
		}
	}
	
	//wrapping for curShoulderGun
	public GameObject GetCurShoulderGun(){
		return curShoulderGun;
	}
	
	//And for the 2nd shoulder gun 
	public GameObject GetCurShoulderGun_R(){
		return curShoulderGun_R;
	}
}
