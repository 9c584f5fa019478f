/*
 * Holds a gun's serialized stats, its bullet prefabs and its current owner, plus enums for gun
 * type, fire direction and mount position. Awake clamps the spread angle for guns that fire more
 * than one bullet. SetGunAttrProperty overwrites the numeric stats from a robot-selection record
 * and leaves the type, direction and bullet prefabs untouched.
 */
using UnityEngine;

public class Gun : MonoBehaviour
{
	[System.Serializable]
	public class GunProperty
	{
		public GunType gunType;
		public int power;
		public GunDir gunDir;
		public float freq;
		public float coolDownInc;
		public float coolDownUsage;
		public float angle;
		public int bulletNum;
		
		public GameObject bullet;
		public GameObject bullet_super;
	}
	
	/* ****
	 * Properties
	 * ****
	 */
	public GunProperty gunProperty;
	
	/* ****
	 * Variables
	 * ****
	 */
	private GameObject curPlayer;
	
	void Awake ()
	{
		// Check validation
		if(gunProperty.bulletNum > 1){
			// A spread outside (0, 180] becomes 180; for example, 0 and 270 both become 180.
			// Single-bullet guns skip this check, and angles written later by SetGunAttrProperty
			// are not checked.
			if(gunProperty.angle > 180 || gunProperty.angle <= 0)
				gunProperty.angle = 180;
		}
	}
	
	// For Robot Selection
	public void SetGunAttrProperty(RobotSelection.GunAttrProperty attrPty)
	{
		gunProperty.power = attrPty.power;
		gunProperty.freq = attrPty.freq;
		gunProperty.coolDownInc = attrPty.coolDownInc;
		gunProperty.coolDownUsage = attrPty.coolDownUsage;
		gunProperty.angle = attrPty.angle;
		gunProperty.bulletNum = attrPty.bulletNum;
	}
	
	public GunProperty GetGunProperty()
	{
		// GunProperty is a class, so this returns the same instance the gun uses, and callers that
		// change it change this gun's stats.
		return gunProperty;
	}
	
	public GunType GetGunType()
	{
		return gunProperty.gunType;
	}
	
	public GunDir GetGunDir()
	{
		return gunProperty.gunDir;
	}
	
	public void SetOwner(GameObject owner)
	{
		curPlayer = owner;
	}
	
	public GameObject GetOwner()
	{
		return curPlayer;
	}
	
	public enum GunType{
		MachineGun = 1,
		ShotGun = 2,
		LaserGun = 3,
		Launcher = 4,
	};
	
	public enum GunDir{
		Front = 1,
		Side = 2,
	};
	
	/*
	 * GunPosition
	 */
	public enum GunPosition{
		None = 0,
		Gun = 1,
		ShoulderGun = 2
	};
}
