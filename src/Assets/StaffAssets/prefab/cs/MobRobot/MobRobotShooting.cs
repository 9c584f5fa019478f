/*
 * Fires bullets for a mob robot from the gun MobRobotEquipGun passes to ChangeGun, which must
 * happen before FireBullet reads curGunProperty. FireBullet is rate-limited by the gun's freq and
 * returns whether a shot went off. Each shot shows the gun's Fire child, which Update hides 0.1 s
 * later while the stage is running.
 */
using UnityEngine;

public class MobRobotShooting : MonoBehaviour {
	
	private float lastShotTime;
	private GameObject gunFire;
	private float lastFireTime;
	private Gun.GunProperty curGunProperty;
	
	private Mob01 _mobScript;
	// Use this for initialization
	void Start() {
		lastShotTime = 0.0f;
		_mobScript = GetComponent<Mob01>();
	}
	
	// Update is called once per frame
	void Update() {
		if(StartStage.stageState!=StartStage.StageState.Start)
			return;
		if (gunFire && gunFire.renderer && gunFire.renderer.enabled && lastFireTime + 0.1f < Time.time) {
			gunFire.renderer.enabled = false;
		}
	}
	
	
	public void ChangeGun(GameObject gun) {
		Gun gunInstance = gun.GetComponent("Gun") as Gun;
		curGunProperty = gunInstance.GetGunProperty();
		gunFire = gun.transform.FindChild("Fire").gameObject;
		if (gunFire.renderer) {
			gunFire.renderer.enabled = false;
		}
	}
	
	/// <summary>
	/// The Bullet script may sit on the spawned root or on a child. Its power is the gun's power
	/// plus the mob's, and it targets the player.
	/// </summary>
	private void SpawnBullet(GameObject bulletPrefab, Vector3 position, Quaternion rotation) {
		
		GameObject  bullet = Spawner.Spawn(bulletPrefab,position ,rotation);
		if(bullet!=null)
		{
			Bullet bulletInstance = bullet.GetComponent<Bullet>();
			
			if(bulletInstance==null)
			{
				
				bulletInstance=bullet.GetComponentInChildren<Bullet>();
			}
			
			bulletInstance.SetPlayer(gameObject);
			bulletInstance.SetPower(curGunProperty.power+_mobScript.getPower());
			
			bulletInstance.SetBulletTargetType(Bullet.BulletTargetType.TARGET_PLAYER);
		}
	}
	
	public bool FireBullet() {
		
		//添加射击速度修正
		float _curshotdelay = 1.0f / curGunProperty.freq ;
		// freq is shots per second, so freq 4 gives a 0.25 s delay. A shot skipped during the
		// attack animation leaves lastShotTime unchanged, so the mob can fire on the next frame
		// the animation is not playing.
		if (Time.time > lastShotTime + _curshotdelay) {
			
			if (gameObject.animation.IsPlaying(Player.attack_anim))
			{
				//跳过射击
				return false;
			}
			
			
			if (gunFire && gunFire.renderer) {
				gunFire.renderer.enabled = true;
				lastFireTime = Time.time;
			}

			
			Transform gunTip1 = gameObject.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/GunTip01");
			
			GameObject bulletPrefab = curGunProperty.bullet;
			
			//可以发射多枚子弹
			if (curGunProperty.bulletNum > 1) {
				// Spreads bulletNum bullets evenly over angle degrees about Y, centred on the
				// tip's direction: 3 bullets over 30 degrees get -15, 0 and 15.
				for (int i = 0; i < curGunProperty.bulletNum; i++) {
					Quaternion relativeRotation = Quaternion.identity;
					relativeRotation.eulerAngles = new Vector3(0, -0.5f * curGunProperty.angle + curGunProperty.angle / (curGunProperty.bulletNum - 1) * i, 0);
					Quaternion fireRorate = relativeRotation * gunTip1.rotation;
					
					SpawnBullet(bulletPrefab, gunFire.transform.position, fireRorate);
				}
			} 
			else if (curGunProperty.bulletNum == 1) {			
				SpawnBullet(bulletPrefab, gunFire.transform.position, gunTip1.rotation);
			} else {
				Debug.Log("No default bulletNum for " + gunFire.transform.parent.gameObject.name);
			}
			
			lastShotTime = Time.time;
			return true;
		}
		return false;
	}
	
}
