/*
 * Runs the left shoulder gun and defines the CoolDownMode states that ShoulderGunRShooting and the
 * SlotCD display also use. Shots come through FireBullet, rate-limited by the gun's frequency, and
 * each one drains a 0-100 cooldown gauge that Update refills over time. ChangeShoulderGun must
 * install a gun first, since Update and FireBullet skip all work without one. Every gauge or mode
 * change is pushed to SlotCD when a slot is set.
 */
using UnityEngine;

public class ShoulderGunShooting : MonoBehaviour 
{	
	/// <summary>
	/// Active permits shooting, Recovery blocks it until the gauge refills to 100, and Full makes
	/// shots free.
	/// </summary>
	public enum CoolDownMode{Active, Recovery, Full};
	float shoulderGunCoolDown;
	//0 : Active,  1 : Recovery
	CoolDownMode shoulderGunCoolDownMode;
	
	public GameObject slotCD;
	
	
	float lastShotTime;

	GameObject gunFire;
	float lastFireTime;

	GameObject player;
	GameObject slotTextures;
	GameObject curShoulderGun;
	Gun.GunProperty curGunProperty;

	SlotCD slotScript;
	Player playerScript;

	void Awake()
	{
		// Needs a Player-tagged object at load; Update looks it up again if it later disappears.
		player = GameObject.FindGameObjectWithTag("Player");
		playerScript = player.GetComponent("Player") as Player;
		slotTextures = GameObject.Find("SlotTextures");
		if(slotCD)
		{
			slotScript = slotCD.GetComponent("SlotCD") as SlotCD;
		}
	}
	
	void Start () 
	{
		lastShotTime = 0.0f;
		shoulderGunCoolDown = 100f;
		shoulderGunCoolDownMode = CoolDownMode.Active;
	}
	
	void Update () 
	{
		if( curShoulderGun )
		{
            if(player == null)
            {
                player = GameObject.FindGameObjectWithTag("Player");
                playerScript = player.GetComponent("Player") as Player;
            }

            if(gunFire && gunFire.renderer && gunFire.renderer.enabled && lastFireTime + 0.1f < Time.time)
				gunFire.renderer.enabled = false;
            
			CoolDownRecover();
		}
	}
	
	public void ChangeShoulderGun(GameObject shoulderGun)
	{
		curShoulderGun = shoulderGun;
		Gun gunScript = shoulderGun.GetComponent("Gun") as Gun;

		//this function is just assit to create data for Gun
		//need to input these data from berfore, 
		curGunProperty = gunScript.GetGunProperty();
		SlotTextures slotTextScript = slotTextures.GetComponent("SlotTextures") as SlotTextures;
		Texture[] icons = null;
		Vector2 slotPos = new Vector2();
		if(slotTextScript)
		{
			icons = slotTextScript.GetTextures(curGunProperty.gunType, curGunProperty.gunDir);
			// Passes 1 as the last argument, where ShoulderGunRShooting passes 2.
			slotPos = slotTextScript.GetPos(curGunProperty.gunType, curGunProperty.gunDir, 1);
		}
		if(slotScript)
		{
			Debug.Log("slot : " + slotPos);
			slotScript.SetIconTextures(icons, slotPos);
		}

		//doomsday only has one gun
		gunFire = shoulderGun.transform.FindChild("GunFire").gameObject;
		if(gunFire && gunFire.renderer)
			gunFire.renderer.enabled = false;
	}
	
	void CoolDownRecover()
	{
		// Each frame adds deltaTime × coolDownInc, up to 100: at 60 fps with coolDownInc 30 that
		// is 0.5 per frame, so refilling from 0 takes about 3.3 s.
		if(shoulderGunCoolDown < 100)
		{
			//Time delta Time
			float cdValue = Time.deltaTime * curGunProperty.coolDownInc;
			if(shoulderGunCoolDown + cdValue >= 100)
			{
				shoulderGunCoolDown = 100;
				if(shoulderGunCoolDownMode == CoolDownMode.Recovery)
				{
					shoulderGunCoolDownMode = CoolDownMode.Active;
				}
			}
			else
			{
				shoulderGunCoolDown += cdValue;
			}
		}

		if(slotScript)
		{
			slotScript.SetStatus(shoulderGunCoolDownMode, shoulderGunCoolDown);
		}
	}
	
	void CoolDownUse()
	{
		if(shoulderGunCoolDownMode != CoolDownMode.Full)
		{
			// The comparison is strict, so a gauge equal to the cost still goes to 0 and enters
			// Recovery, for example 40 with a cost of 40.
			if(shoulderGunCoolDown > curGunProperty.coolDownUsage)
			{
				shoulderGunCoolDown -= curGunProperty.coolDownUsage;
				if(slotScript)
				{
					slotScript.SetStatus(CoolDownMode.Active, shoulderGunCoolDown);
				}
			}
			else
			{
				shoulderGunCoolDown = 0;
				shoulderGunCoolDownMode = CoolDownMode.Recovery;
				if(slotScript)
				{
					slotScript.SetStatus(CoolDownMode.Recovery, shoulderGunCoolDown);
				}
			}
		}
	}
	
	//use for item, option
	public void SetCoolDownMode(CoolDownMode mode)
	{
		// Has no effect before a shoulder gun is installed. Any mode other than Full leaves the
		// gauge value as it is.
		if(curShoulderGun)
		{
			shoulderGunCoolDownMode = mode;
			if(mode == CoolDownMode.Full)
			{
				shoulderGunCoolDown = 100f;
				if(slotScript)
				{
					slotScript.SetStatus(CoolDownMode.Full, shoulderGunCoolDown);
				}
			}
		}
	}	
	
	void SpawnBullet(GameObject bulletPrefab, Vector3 position, Quaternion rotation)
	{
		GameObject bullet = Spawner.Spawn(bulletPrefab, position, rotation);
		Bullet bulletScript = bullet.GetComponent("Bullet") as Bullet;
		if(bulletScript == null)
		{
            // Falls back to the last child tagged Bullet when the spawned root has no Bullet
            // component.
            for(int i = 0 ; i < bullet.transform.GetChildCount(); i++)
            {
                if(bullet.transform.GetChild(i).tag == "Bullet")
                {
                    bulletScript = bullet.transform.GetChild(i).GetComponent("Bullet") as Bullet;
                }
            }
		}
		bulletScript.SetPlayer(player);
		// Power is gun power plus player power, for example 8 + 5 = 13, with no buff multiplier.
		bulletScript.SetPower(curGunProperty.power + playerScript.GetPower());
	}
	
	public void FireBullet() 
	{
		if(curShoulderGun)
		{
			//bullet time interval
			float bulletTime = 1.0f / curGunProperty.freq;

			if ( Time.time > lastShotTime + bulletTime && shoulderGunCoolDownMode != CoolDownMode.Recovery ) 
			{
				// Skipping here spends no cooldown and leaves lastShotTime unchanged.
				if(player.animation.IsPlaying(Player.attack_anim))
				{
					return;
				}

				if(gunFire && gunFire.renderer)
				{
					gunFire.renderer.enabled = true;
					lastFireTime = Time.time;
				}

				Transform curGunFireTrans = curShoulderGun.transform.FindChild("GunFire");
				Transform curGunTipTrans = curShoulderGun.transform.FindChild("GunTip");
	
				GameObject bullet ;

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
						// The yaw steps evenly from -angle/2 to +angle/2: 2 bullets over 20
						// degrees get -10 and +10.
						baseQ.eulerAngles = new Vector3(0 , -0.5f * curGunProperty.angle + curGunProperty.angle / (curGunProperty.bulletNum - 1) * i, 0);
						Quaternion q = baseQ * curGunTipTrans.rotation;
						SpawnBullet(bullet, curGunFireTrans.position, q);
					}
				}
				//Single bullet
				else if(curGunProperty.bulletNum == 1)
				{
					if(curGunFireTrans)
					{
						SpawnBullet(bullet, curGunFireTrans.position, curGunTipTrans.rotation);
					}
					else
					{
						SpawnBullet(bullet, curGunTipTrans.position, curGunTipTrans.rotation);
					}
				}
				//default
				else
				{	//default only 
					Debug.Log("No default bulletNum for " + curShoulderGun.name);
				}
					
				// Cooldown is spent once per volley, not per bullet, so a multi-bullet shot costs
				// the same as a single one.
				CoolDownUse();	
				lastShotTime = Time.time;
			}

			// Calls CoolDownRecover on top of Update's call, so Recovery gets an extra refill step
			// on frames that also call FireBullet.
			if(shoulderGunCoolDownMode == CoolDownMode.Recovery)
			{
				CoolDownRecover();
			}
		}
	}

	//BuyManage.cs usage
	public void SetSlot(GameObject slot)
	{
		if(slot)
		{
			slotCD = slot;
			// Replaces the display target, so later status updates go to the new slot.
			slotScript = slotCD.GetComponent("SlotCD") as SlotCD;
		}
	}


}
