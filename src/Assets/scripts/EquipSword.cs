using UnityEngine;

public class EquipSword : MonoBehaviour {
	
	//the sword which will be equipped
	public GameObject sword;
	Transform armPos;
	
	//the sword that is currently equipped
	GameObject curSword;
	GameObject player;
	
	// Use this for initialization
	void Awake () {
		player = gameObject;
		// The attach point is the left forearm bone, looked up once.
		armPos = player.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Neck/Bip001 L Clavicle/Bip001 L UpperArm/Bip001 L Forearm");
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Trails are fetched every frame. They show only while the attack animation plays.
		if(sword && curSword){
			TrailRenderer[] trailRenderers = curSword.GetComponentsInChildren<TrailRenderer>();
			foreach(TrailRenderer trail in trailRenderers){
				if(curSword&&player.animation.IsPlaying(Player.attack_anim)){
					trail.enabled = true;
				} else {
					trail.enabled = false;
				}
			}
		}
	}
	
	public void SetSword(GameObject newSword){
		// The old instance is destroyed first, so only one sword exists.
		if(curSword){
			Destroy(curSword);
			curSword = null;
		}
		sword = newSword;
		DisplaySword();
	}
	
	void DisplaySword(){
		if(armPos){
			curSword = Instantiate(sword,armPos.position,armPos.rotation) as GameObject;
			curSword.transform.parent = armPos;
			Sword swordScript = curSword.GetComponent("Sword") as Sword;
			// Owner is set so the Sword script knows which object wields it.
			swordScript.SetOwner(player);
		} else {
			Debug.Log ("Error: Left hand not found");
		}
	}
	
	public GameObject GetSword(){
		return curSword;
	}
}
