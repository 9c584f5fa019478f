/*
 * Handles the player's fire button each frame once the stage has started. While the firing
 * joystick is held, it first tries a sword swing if the auto-aimed target is in range, and only if
 * no swing happens does it fire the main gun and any attached shoulder guns. ChangeGun supplies
 * the gun data and muzzle-flash object that FireBullet and SpawnBullet read, so it has to run
 * before the first shot. FireBullet limits the fire rate by the gun's frequency, picks the normal
 * or super bullet by the player's buff, and fans out multi-bullet shots.
 */
using UnityEngine;

public class Shooting : MonoBehaviour 
{
	public GameObject firingStick;
	
	float lastShotTime;

	GameObject gunFire;
	float lastFireTime;

	Gun.GunProperty curGunProperty;
	Wielding wielding;
	ShoulderGunShooting shoulderGunShooting;
	ShoulderGunRShooting shoulderGunRShooting;
	
	Player playerScript;
	AutoAim autoAimScript;

	void Start () 
	{
		lastShotTime = 0.0f;
		wielding = gameObject.GetComponent ("Wielding") as Wielding;
		shoulderGunShooting = gameObject.GetComponent("ShoulderGunShooting") as ShoulderGunShooting;
		shoulderGunRShooting = gameObject.GetComponent("ShoulderGunRShooting") as ShoulderGunRShooting;
		autoAimScript = gameObject.GetComponent("AutoAim") as AutoAim;
		playerScript = gameObject.GetComponent("Player") as Player;
	}
	
	void Update () 
	{

		if ( StartStage.stageState != StartStage.StageState.Start )
			return;

		// The muzzle flash turned on in FireBullet is hidden again once 0.1 s have passed since it
		// was lit.
		if(gunFire && gunFire.renderer && gunFire.renderer.enabled && lastFireTime + 0.1f < Time.time)
			gunFire.renderer.enabled = false;

		if( GetTouched() ) 
		{	
			bool bSwordAttack = false;
			if(autoAimScript)
			{
				autoAimScript.FindClosetTarget();
				float swordRange = playerScript.GetSwordAttackRange();
				float sqrMagnitude = autoAimScript.GetSqrMagnitude(transform.position);
				// The squared distance to the target is compared directly with the sword range
				// value; a negative distance or a range of zero or less skips the swing.
				if(swordRange > 0 && sqrMagnitude >= 0 && sqrMagnitude <= swordRange)
				{
					if(wielding && wielding.enabled){
						wielding.SetCanWield(true);
						bSwordAttack = wielding.ManualWield() ;
					}
				}
			}
			else if(wielding && wielding.enabled)
			{
				bSwordAttack = wielding.ManualWield () ;
			}

			
			if(!bSwordAttack && enabled)
			{
				FireBullet ();
				//sholderGunShooting
				if(shoulderGunShooting)
				{
					shoulderGunShooting.FireBullet();
				}
				if(shoulderGunRShooting)
				{
					shoulderGunRShooting.FireBullet();
				}
			}
		}
		else if( autoAimScript )
		{
			// Releasing the stick clears the auto-aim target.
			autoAimScript.ResetTarget();
		}
	}
	
	public void ChangeGun(GameObject gun)
	{
		Gun gunScript = gun.GetComponent("Gun") as Gun;
		curGunProperty = gunScript.GetGunProperty();
		
		//doomsday only has one gun
		gunFire = gun.transform.FindChild("Fire").gameObject;
		if(gunFire.renderer)
			gunFire.renderer.enabled = false;
	}
	
	void SpawnBullet(GameObject bulletPrefab, Vector3 position, Quaternion rotation)
	{
		GameObject bullet = Spawner.Spawn(bulletPrefab, position, rotation);
		Bullet bulletScript = bullet.GetComponent<Bullet>();
		if(bulletScript == null)
		{
			bulletScript = bullet.GetComponentInChildren<Bullet>();
		}
		bulletScript.SetPlayer(gameObject);
		// Power is (gun power + player power) times the buff value, in integer math: 10 + 5 with a
		// buff value of 2 gives 30.
		int power = curGunProperty.power + playerScript.GetPower();
		power = power * playerScript.GetFirePowerBuffValue();
		bulletScript.SetPower(power);
	}
	
	void FireBullet() 
	{
		//bullet time interval
		float bulletTime = 1f / curGunProperty.freq;

		// The shot interval is 1/freq seconds, so freq 5 allows one shot every 0.2 s.
		if ( Time.time > lastShotTime + bulletTime) 
		{
			// Returning here leaves lastShotTime unchanged, so the shot fires on the first frame
			// after the attack animation ends.
			if( gameObject.animation.IsPlaying( Player.attack_anim ) )
			{
				return;
			}

			if(gunFire && gunFire.renderer)
			{
				gunFire.renderer.enabled = true;
				lastFireTime = Time.time;
			}

			Transform gunTipTrans = gameObject.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/GunTip01");
			GameObject bullet;

			if(playerScript.GetBuff() == StartStage.BuffType.FirePower)
			{
				bullet = curGunProperty.bullet_super; 
			}
			else
			{
				bullet = curGunProperty.bullet; 
			}

			//mutli bullet
			if(curGunProperty.bulletNum > 1)
			{
				for(int i = 0; i < curGunProperty.bulletNum; i++ )
				{
					Quaternion baseQ = Quaternion.identity;
					// Bullets spread evenly from -angle/2 to +angle/2 around the gun tip's yaw: 3
					// bullets over 30 degrees get -15, 0 and 15.
					baseQ.eulerAngles = new Vector3(0 , -0.5f * curGunProperty.angle + curGunProperty.angle / (curGunProperty.bulletNum - 1) * i, 0);
					Quaternion q = baseQ * gunTipTrans.rotation;
					SpawnBullet(bullet, gunFire.transform.position, q);
				}
			}
			//Single bullet
			else if(curGunProperty.bulletNum == 1)
			{
				SpawnBullet(bullet, gunFire.transform.position, gunTipTrans.rotation);
			}
			//default
			else
			{	//default only 
				Debug.Log("No default bulletNum for " + gunFire.transform.parent.gameObject.name);
			}
			
			
			lastShotTime = Time.time;
		}
		
	}
	
	
	bool GetTouched() 
	{
		if( firingStick )
		{			
			Joystick joystick = (Joystick) firingStick.GetComponent("Joystick");
			if(joystick)
				return joystick.IsFingerDown();
			else
				return false;
		}
		else
			return false;
	}
	
	bool GetTouchedBegan()
	{
		if(firingStick)
		{
			Joystick joystick = (Joystick)firingStick.GetComponent("Joystick");
			if(joystick)
			{
				return joystick.GetTouchedBegan();
			}
			else
				return false;
		}
		else
			return false;
	}
	
	public void SetFiringStick(GameObject fStick)
	{
		if(fStick)
		{
			firingStick = fStick;
		}
	}
}
