/*
 * Moves a projectile and resolves what it hits. A normal or laser bullet flies forward at
 * bulletSpeed until it has gone maxDist from where it was enabled. A launcher instead is pushed by
 * physics and explodes on terrain or enemies, damaging an area through StartStage.EffectMob.
 * Whether hits count against mobs or against the player depends on the target type, which OnEnable
 * resets to TARGET_MOB, so shooters aiming at the player must call SetBulletTargetType after
 * enabling. OnEnable also resets start position, time, scale and the hit list, so one instance can
 * be enabled again for a new shot.
 */
using UnityEngine;
using System.Collections.Generic;
/**
 * Bullet control script that automatically goes forward with bullet speed to bullet range. there are two types of bullet (Normal, Laser).
 * How to use:
 * 1. Attach this script to bullet object to the bullet script to go forward.
 * 2. Type power, bulletSpped, range and bullet type.
 */
public class Bullet : MonoBehaviour {
	public enum BulletType {
		Normal,
		Laser
	}

    public enum BulletTargetType {
		TARGET_PLAYER,
		TARGET_MOB,
	}

	public float bulletSpeed;
	public float maxDist;
	public BulletType bulletType;
	public int power;
	private Vector3 orgPos;
	private GameObject player;
	private float startTime;
	private BulletTargetType _bulletTargetType;
	private GameObject[] childs;
	private ParticleEmitter[] cEmitters;
	public bool launcher;
	public int launcherRange;
	private bool hitOnce;
	/// <summary>
	/// Holds the instance IDs of objects a laser has already hit, with the hit time. This stops a
	/// laser from damaging the same mob twice in one flight.
	/// </summary>
	public Dictionary<int, float> hittedObjectIds;
	/// <summary>
	/// Applied once, as an acceleration, when a launcher is set up.
	/// </summary>
	public Vector3 addedForce;
	/// <summary>
	/// Added along world up every physics step, so a negative value acts as extra gravity.
	/// </summary>
	public float downMagnitude;
	public GameObject bulletExplodePrefab;

	Vector3 orgLocalScale;
	/// <summary>
	/// The inspector power. SetPower adds to this, so calls do not build up: with 10, SetPower(5)
	/// gives 15, and calling it again still gives 15.
	/// </summary>
	int orgPower;

	void Awake() {
		// Children are captured once, so OnEnable and OnDisable can switch them on and off later.
		childs = new GameObject[transform.GetChildCount()];
		for(int i = 0; i < transform.GetChildCount(); i++) {
			childs[i] = transform.GetChild(i).gameObject;
		}

		cEmitters = gameObject.transform.GetComponentsInChildren<ParticleEmitter>();
		foreach( ParticleEmitter emitter in cEmitters ) {
			emitter.emit = false;
		}
		orgLocalScale = transform.localScale;
		orgPower = power;
		_bulletTargetType = BulletTargetType.TARGET_MOB;
	}
	void Start () {
		orgPos = transform.position;
		if (player) {
			Player playerScript = player.GetComponent<Player>();
			if (playerScript != null) {
				StartStage.BuffType buffType = playerScript.GetBuff();
				if (buffType == StartStage.BuffType.FirePower) {
					// The FirePower buff grows every axis by the buff value. For example, scale 1
					// with buff 0.5 becomes 1.5.
					transform.localScale += new Vector3(playerScript.GetBuffValue(), playerScript.GetBuffValue(), playerScript.GetBuffValue());
				}
			}
		}
		startTime = Time.time;

	}

	void Update () {
		if (launcher) {
			// A launcher removes itself 5 seconds after start, even if it never hits anything.
			if (startTime + 5.0f < Time.time)
				DestroyLauncher();
		} else {
			float moveDistance = bulletSpeed * Time.deltaTime;
			transform.Translate( Vector3.forward * moveDistance );
			// Comparing squared distances avoids a square root. With maxDist 20, the bullet is
			// removed at 400.
			if (Vector3.SqrMagnitude( orgPos - transform.position ) >= (maxDist*maxDist) ) {
				Spawner.Destroy( gameObject );
			}
		}
	}
	void FixedUpdate() {
		if (launcher) {
			rigidbody.AddForce(Vector3.up * downMagnitude);
		}
	}

	void OnTriggerEnter( Collider other ) {
		if (launcher) {
			// Ignores the shooter, its own parent, other bullets and the water surface.
			if ((player != null && other == player.collider) || (transform.parent != null && other == transform.parent.collider) || other.tag == "Bullet" || other.tag == "WaterSurface") {
				return;
			}
			// hitOnce allows only one explosion, even when several colliders are entered in the
			// same step.
			if (hitOnce == false && (other.tag == "TerrainGround" || other.tag == "TerrainBridge" || other.tag == "TerrainSea" || other.tag == "TerrainAir" || other.tag == "Mob" || other.tag == "Boss")) {
				Spawner.Spawn( bulletExplodePrefab, transform.position, transform.rotation );
				StartStage.EffectMob( player, transform.position, launcherRange, power );
				hitOnce = true;
				DestroyLauncher();
			}
		} else {
			// Ground stops only normal bullets; lasers pass through.
			if (other.tag == "TerrainGround") {
				if (bulletType == BulletType.Normal)
					Spawner.Destroy (gameObject);
			} else if (_bulletTargetType == BulletTargetType.TARGET_MOB) {
				if ((other.tag == "Mob") || (other.tag == "Boss")) {
					// A laser damages each mob once per flight, while a normal bullet is removed
					// on its first hit instead.
					if (hittedObjectIds == null || !hittedObjectIds.ContainsKey (other.gameObject.GetInstanceID ())) {
						Mob01 mob = other.gameObject.GetComponent<Mob01> ();
						mob.HitBy (gameObject, power, RobotSelection.AchMethodType.Gun);
						if (bulletType == BulletType.Normal) {
							Spawner.Destroy (gameObject);
						} else if (bulletType == BulletType.Laser) {
							if (hittedObjectIds == null) {
								hittedObjectIds = new Dictionary<int, float> ();
							}
							hittedObjectIds.Add (other.gameObject.GetInstanceID (), Time.time);
						}
					}
				}
			} else if (_bulletTargetType == BulletTargetType.TARGET_PLAYER) {
				if (other.tag == "Player" || other.tag == "Booster") {
					GameObject owner = null;

					if (other.tag == "Booster") {
						// The Booster sits on the parent of the booster collider, and the damage
						// goes to its owner.
						Booster boosterComponent = other.transform.parent.gameObject.GetComponent ("Booster") as Booster;
						if (boosterComponent) {
							owner = boosterComponent.GetOwner ();
						}
					} else {
						owner = other.gameObject;
					}

					bool hitSuccessfully = false;
					if (owner != null) {
						Player player = owner.GetComponent<Player> ();
						// The bullet is only used up when GetHit reports that the hit counted.
						hitSuccessfully = player.GetHit (gameObject, power);
					}		
					if (hitSuccessfully && bulletType == BulletType.Normal) {
						Spawner.Destroy (gameObject);
					}
				}
			}
		}
	}

	public void SetBulletTargetType( BulletTargetType type ) {
		_bulletTargetType = type;
	}

	public void SetPlayer( GameObject source ) {
		player = source;
	}

	public void SetPower( int calPower ) {
		// Always starts from orgPower, not the current power.
		power = orgPower + calPower;
	}

	public void SetLauncher( bool value ) {
		launcher = value;
		if (launcher) {
			// Acceleration mode ignores mass. The centre of mass moves half a unit forward along
			// local z.
			rigidbody.AddRelativeForce( addedForce, ForceMode.Acceleration );
			rigidbody.centerOfMass = new Vector3(0.0f, 0.0f, 0.5f);
		}
	}

	private void DestroyLauncher() {
		if (launcher) {
			// When the launcher's parent is tagged Bullet, the parent is released and this object
			// is reset to its local origin. Otherwise this object is destroyed outright.
			if (transform.parent && transform.parent.tag == "Bullet") {
				Spawner.Destroy( transform.parent.gameObject );
				transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				transform.localRotation = Quaternion.identity;
			} else {
				Debug.Log ("deleted under launcher");
				Object.Destroy( gameObject );
			}
		}
	}

	void OnEnable() {
		orgPos = transform.position;
		startTime = Time.time;
		transform.localScale = orgLocalScale;
		hitOnce = false;
		if( hittedObjectIds != null ) {
			hittedObjectIds.Clear();
		}
		// A reused bullet goes back to hitting mobs unless the shooter changes it again.
		SetBulletTargetType (BulletTargetType.TARGET_MOB);
		if (player) {
			Player playerScript = player.GetComponent<Player>();
			if (playerScript != null) {
				StartStage.BuffType buffType = playerScript.GetBuff();
				if (buffType == StartStage.BuffType.FirePower) {
					transform.localScale += new Vector3(playerScript.GetBuffValue(), playerScript.GetBuffValue(), playerScript.GetBuffValue());
				}
			}
		}

		foreach (GameObject childObject in childs) {
			if (childObject) {
				childObject.active = true;
			}
		}

		foreach( ParticleEmitter emitter in cEmitters ) {
			emitter.emit = true;
		}

		if (audio) {
			audio.Play();
		}

		// Clears leftover velocity before the launch force is applied again.
		if ( launcher && rigidbody ) {
			rigidbody.velocity = new Vector3( 0.0f, 0.0f, 0.0f );
			SetLauncher( launcher );
		}
	}

	void OnDisable() {
		foreach (GameObject childObject in childs) {
			if (childObject) {
				// This check runs before the emitters are stopped below. Children whose emitter is
				// still emitting stay active; all other children are deactivated.
				if (childObject.particleEmitter) {
					if (!childObject.particleEmitter.emit)
						childObject.active = false;
				} else {
					childObject.active = false;
				}
			}
		}
		foreach (ParticleEmitter particleEmitter in cEmitters) {
			if (particleEmitter) {
				particleEmitter.emit = false;
			}
		}
	}

}
