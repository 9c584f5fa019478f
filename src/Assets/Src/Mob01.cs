/*
 * Drives one enemy that chases the tagged player, plays run, idle, hit and die clips, hurts the
 * player on trigger contact and takes damage through HitBy. Its state moves from Spawned to
 * Attacking, from Attacking to BeingHit for 0.2 s after a hit, and to Destroyed at zero lives,
 * after which Update explodes it and removes it through DestroyMob. lastCheckedTime is shared by
 * the 0.1 s re-aim gate, the BeingHit timer and the death delay. Awake backs up the stats so that
 * OnEnable can restore them on reuse and reset state to Unknown, which means SetState(Spawned) is
 * needed before it attacks.
 */
using UnityEngine;

public class Mob01 : MonoBehaviour {

	public enum State {
		/// <summary>
		/// Order matters: Update treats any state strictly between Spawned and Destroyed, meaning
		/// Attacking or BeingHit, as active.
		/// </summary>
		Unknown, Spawning, Spawned, Attacking, BeingHit, Destroyed
	}
	
	[System.Serializable]
	public class MobRobotAttr {
		/// <summary>
		/// Both ranges are compared with plain distance, not squared. Inside the shoot range the
		/// robot stops only if it is grounded, has attacked for over 1 s and FireBullet succeeds.
		/// Inside the stationary range it always stops.
		/// </summary>
		public float _mobRobotShootRange;
		public float _mobRobotStationaryRange;
	}
	
	public bool _mobRobot = false;
	public MobRobotAttr _mobRobotAttr;
	private MobRobotShooting _mobRobotShooting = null;
	/// <summary>
	/// Seconds spent in Attacking; the robot may not fire until this exceeds 1 s.
	/// </summary>
	private float _spawnedTime = 0f;
	
	public float gravity = 0;
	public float speed;
	public float rotationSpeed;
	public GameObject hitEffect;
	public GameObject explodeEffect;
	public int lives;
	public int score;
	public int power;
	public Texture icon;

	private State state;
	/// <summary>
	/// Shared timer: the re-aim gate while Attacking, the hit time while BeingHit, and the moment
	/// of explosion while Destroyed.
	/// </summary>
	private float lastCheckedTime;

	private Vector3 targetPos;
	private GameObject player;
	private CharacterController cont;
	private Player playerScript;
	/// <summary>
	/// Compared with a squared distance, so it acts as a squared range. A value of -1 switches off
	/// the check in Update.
	/// </summary>
	private float playerSwordAttackRange;
	private StartStage stageScript;
	private Collider[] colliders;
	private GameObject[] childs;
	private GameObject mobHandle;
	private int orgLives;
	private int orgScore;
	private int orgPower;
	private float orgSpeed;
	/// <summary>
	/// Latched by OnSpawner(true); until then OnEnable reactivates the whole hierarchy.
	/// </summary>
	private bool firstSpawn = false;
	private Vector3 dir;

	void Awake() {
		//get all childs as init state
		int nChild = transform.GetChildCount();
		childs = new GameObject[nChild];
		for (int i = 0; i < nChild; i++) {
			childs[i] = transform.GetChild(i).gameObject;
		}

		//get all colliders as init state
		colliders = GetComponents<Collider>();
		
		//backup, reset when re-use
		orgLives = lives;
		// Taken before stageUpgradeAttr can scale these values, so each reuse starts from the
		// inspector numbers.
		orgScore = score;
		orgPower = power;
		orgSpeed = speed;
	}

	// Use this for initialization
	void Start () {
		if (lives <= 0) lives = 1;
		state = State.Unknown;
		lastCheckedTime = 0;

		if (_mobRobot) {
			_mobRobotShooting = GetComponent("MobRobotShooting") as MobRobotShooting;
			animation.CrossFade("AttackRunGun_F");
		}
		else
			animation.CrossFade("run");

		//get player game object
		player = GameObject.FindGameObjectWithTag("Player");
		if (player != null) playerScript = player.GetComponent<Player>();
		GetPlayerSwordAttackRange();

		cont = GetComponent("CharacterController") as CharacterController;

		//get stage script
		GameObject obj = GameObject.Find("StartStage");
		if (obj) stageScript = obj.GetComponent("StartStage") as StartStage;

		//get all colliders as init state
		colliders = GetComponents<Collider>();
	}
	
	// Update is called once per frame
	void Update () {
		// Outside the Start stage state nothing moves, changes state or checks for the player.
		if (StartStage.stageState != StartStage.StageState.Start) return;

		//check player scope attack
		if (state == State.Spawned) state = State.Attacking;
		if (player) {
			//get the difference orientation and distance of enemy and player
			if (state > State.Spawned && state < State.Destroyed && playerSwordAttackRange > 0) {
				float sqrDist = Vector3.SqrMagnitude(player.transform.position - transform.position);
				if (sqrDist < playerSwordAttackRange) {
					// The vector points from the mob to the player. An angle of 90 to 180 degrees
					// to the player's forward means the player faces the mob, with 180 meaning it
					// faces the mob head on.
					float angle = Vector3.Angle(player.transform.position - transform.position, player.transform.forward);
					if (angle >= 90 && angle <= 180) {
						Wielding wieldingScript = player.GetComponent<Wielding>();
						wieldingScript.SetCanWield(true);
					}
				}
			}



			// While Attacking this re-aims at most every 0.1 s. In BeingHit, lastCheckedTime keeps
			// the hit time, so the gate opens every frame after 0.1 s while the 0.2 s recovery
			// check still measures from the hit.
			if (Time.time > lastCheckedTime + 0.1f) {
				//only update when we actually move
				targetPos = player.transform.position;

				if (state == State.Attacking) lastCheckedTime = Time.time;	//don't update time when hit, invincible
				dir = MoveTowards(targetPos);
			}
	
			if (state == State.Unknown || state == State.Spawning || state == State.Spawned) {
			}
			else if (state == State.Attacking) {
				_spawnedTime += Time.deltaTime;
				// Starts true, so the mob stands still unless the player is Normal or Invincible.
				// With no playerScript it never walks.
				bool _gunFire = true;
				//check player state
				if (playerScript) {
					if (playerScript.GetState() == Player.State.Normal || playerScript.GetState() == Player.State.Invincible) _gunFire = false;
				}
				
				if (_mobRobot) {
					float targetDist = (targetPos - transform.position).magnitude;
					// Short-circuit order means FireBullet is tried only when in range, grounded
					// and past 1 s. Example: with shoot range 10 and stationary range 5, a failed
					// shot at distance 8 leaves the robot moving.
					if (targetDist <= _mobRobotAttr._mobRobotShootRange && cont.isGrounded && _spawnedTime > 1.0f && _mobRobotShooting != null && _mobRobotShooting.FireBullet()) {
						_gunFire = true;

					}
					else if (targetDist <= _mobRobotAttr._mobRobotStationaryRange) {
						_gunFire = true;
					}
				}
				
				// The robot runs with its gun clip while moving and idles when stopped; the other
				// mob always plays run.
				if (!_gunFire) {
					if (_mobRobot) {
						if (!animation.IsPlaying("AttackRunGun_F")) animation.CrossFade("AttackRunGun_F");
					}
					else {
						if (!animation.IsPlaying("run")) animation.CrossFade("run");
					}
				}
				else {
					if (_mobRobot) {
						if (!animation.IsPlaying("Idle")) animation.CrossFade("Idle");
					}
					else {
						if (!animation.IsPlaying("run")) animation.CrossFade("run");
					}
				}
				if (!_gunFire) {
					// dir.y is 0 because MoveTowards keeps only yaw, so the vertical step is
					// gravity*deltaTime alone. Example: gravity -10 at deltaTime 0.02 moves it 0.2
					// down each frame.
					Vector3 move = new Vector3(dir.x*Time.deltaTime, (dir.y + gravity)*Time.deltaTime, dir.z*Time.deltaTime);
					cont.Move(move);
				}
				else {
					// A stopped mob still receives the gravity step.
					cont.Move(new Vector3(0, gravity*Time.deltaTime, 0));
				}
			}
			else if (state == State.BeingHit && (Time.time > lastCheckedTime + 0.2f)) {
				state = State.Attacking;
				lastCheckedTime = Time.time;
			}
			else if (state == State.Destroyed && Time.time > lastCheckedTime) {
				Spawner.Spawn(explodeEffect, transform.position, transform.rotation);
				DestroyMob();
			}
			
			//failsafe check
			if (transform.position.y < -100) {
				Debug.Log("mob: free-fall");
				DestroyMob();
			}
		}
		else {
			//get player game object
			player = GameObject.FindGameObjectWithTag("Player");
			if (player != null) playerScript = player.GetComponent<Player>();
			GetPlayerSwordAttackRange();
		}
	}
	
	/// <summary>
	/// Turns toward targetPos on the horizontal plane and returns a velocity along the new facing,
	/// scaled by the dot product. At 60 degrees off, dot is 0.5, giving half speed; at 90 degrees
	/// or more it turns in place. Update calls this only when its gate opens, so each call turns by
	/// one frame's Slerp fraction.
	/// </summary>
	Vector3 MoveTowards(Vector3 targetPos) {
		//rotate to v
		Vector3 targetDir = targetPos - transform.position;
		targetDir.y = 0;

		//for safty
		if (targetDir.sqrMagnitude>0) {
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(targetDir), rotationSpeed*Time.deltaTime);
		}

		//make sure that only the y axis rotates
		transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);

		//move forward with speed
		Vector3 dir = transform.TransformDirection(Vector3.forward);		//forward: current orientation
		float dot = Vector3.Dot(dir, targetDir.normalized);
		// Negative alignment is clamped to 0, so the mob never walks backwards.
		dot = Mathf.Clamp01(dot);
		targetDir = dir * speed * dot;
		
		return targetDir;
	}
	
	/// <summary>
	/// Only the non-robot mob damages on contact, and only while Attacking or BeingHit. Damage
	/// always goes to the cached playerScript; source only has to be non-null. GetHit returns true
	/// only for a Normal player, and the mob then removes itself without explosion or score.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		if (!_mobRobot && ((state == State.Attacking) || (state == State.BeingHit))) {
			if (other.tag == "Player" || other.tag == "Booster") {
				GameObject source = null;
				if (other.tag == "Booster") {
					// The Booster collider sits on a child; the owner comes from the Booster on
					// its parent.
					Booster boosterScript = other.transform.parent.gameObject.GetComponent("Booster") as Booster;
					if (boosterScript)
						source = boosterScript.GetOwner();
				}
				else {
					source = other.gameObject;
				}

				bool isHitted = false;
				//check collision
				if ((source != null) && (playerScript != null)) {
					isHitted = playerScript.GetHit(gameObject, power);
				}

				if (isHitted) {
					DestroyMob();
				}
			}
		}
	}
	
	/// <summary>
	/// Repeats the check every physics step, so a mob still touching the player hits again once the
	/// player is Normal.
	/// </summary>
	void OnTriggerStay(Collider other) {
		OnTriggerEnter(other);
	}

	/// <summary>
	/// Accepts damage only while Attacking or BeingHit and returns true; other states return false.
	/// Lives floor at 0, so 3 lives hit for 5 become 0. A non-lethal hit enters BeingHit only from
	/// Attacking, so repeated hits do not extend the 0.2 s window. A lethal hit disables colliders,
	/// schedules the explosion and reports the kill with score.
	/// </summary>
	public bool HitBy(GameObject source, int power, RobotSelection.AchMethodType methodType) {
		if (state == State.Attacking || state == State.BeingHit) {
			//update lives
			if (lives >= power)
				lives -= power;
			else
				lives = 0;

			//play animation
			if (state == State.Attacking) {
				if (_mobRobot)
					animation.Play("Hitted");
				else
					animation.Play("hitted");
			}
			Spawner.Spawn(hitEffect, transform.position, transform.rotation);
			if (stageScript) stageScript.updateMobHitted();

			//update state
			if (lives > 0) {
				if (state == State.Attacking) {
					state = State.BeingHit;
					lastCheckedTime = Time.time;
				}
				if (_mobRobot)
					animation.CrossFade("Idle");
				else
					animation.CrossFade("idle");
			}
			else if (lives <= 0) {
				//play animation
				if (!_mobRobot)
					animation.CrossFade("die");
				
				//disable all colliders to avoid hit this
				foreach (Collider c in colliders) {
					c.enabled = false;
				}

				//update state
				state = State.Destroyed;

				if (_mobRobot) {
					animation.CrossFade("Idle");
					// The robot explodes after a fixed 0.5 s; other mobs wait until the die clip
					// ends.
					lastCheckedTime = Time.time + 0.5f;
				}					
				else
				lastCheckedTime = Time.time + animation["die"].length;

				//give score to player
				if (stageScript) {
					RobotSelection.AchTargetType target;					
					// The object's tag decides whether the kill counts as Boss or Mob.
					if (gameObject.tag == "Boss") {
						target = RobotSelection.AchTargetType.Boss;
					}
					else {
						target = RobotSelection.AchTargetType.Mob;
					}
					stageScript.UpdateKill(methodType, target, score);
				}
			}

			return true;
		}
		return false;
	}

	/**
	 * get enemy status
	 */
	public State GetState() {
		return state;
	}

	/// <summary>
	/// Accepts only Spawning and Spawned and ignores every other value, so the remaining states are
	/// reached only through Update and HitBy.
	/// </summary>
	public void SetState(State newState) {
		if (newState == State.Spawning) {
			state = newState;
		}
		else if (newState == State.Spawned) {
			state = newState;
		}
	}
	
	/// <summary>
	/// Runs the same squared-range and facing test as Update, but takes the range from the caller.
	/// A pass deals power as a Sword hit through HitBy.
	/// </summary>
	public void PlayerWielding(GameObject source, float range, int power) {
		if (state == State.Attacking) {
			float sqrDist = Vector3.SqrMagnitude(player.transform.position - transform.position);
			if (sqrDist < range) {
				float angle = Vector3.Angle(player.transform.position - transform.position, player.transform.forward);
				if (angle >= 90 && angle <= 180) {
					HitBy(source, power, RobotSelection.AchMethodType.Sword);
				}
			}
		}
	}

	public Texture GetIcon() {
		return icon;
	}

	/// <summary>
	/// Setting the handle inactive fires MobHandle.OnDisable, which deactivates its cached
	/// children; clearing the field stops a later call from touching it.
	/// </summary>
	private void DestroyMob() {
		//remove mob out of nearest list
		StartStage.RemoveMob(gameObject);

		//remove mob from container if it is not null
		if (mobHandle) {
			mobHandle.active = false;
			mobHandle = null;
		}

		Spawner.Destroy(gameObject);
	}
	
	public int GetLives() {
		return lives;
	}

	/// <summary>
	/// Runs on every activation, after Awake, so colliders and backups are already filled.
	/// Re-enables the colliders switched off at death, undoes stageUpgradeAttr scaling and returns
	/// to Unknown.
	/// </summary>
	void OnEnable() {
		//re-use, recover all properties
		if (!firstSpawn) gameObject.SetActiveRecursively(true);
		foreach (Collider c in colliders) {
			if (c) c.enabled = true;
		}
		lives = orgLives;
		speed = orgSpeed;
		score = orgScore;
		power = orgPower;
		state = State.Unknown;
		lastCheckedTime = 0;

		animation.wrapMode = WrapMode.Loop;
		if (_mobRobot)
			animation.CrossFade("AttackRunGun_F");
		else
			animation.CrossFade("run");

		//get player game object
		player = GameObject.FindGameObjectWithTag("Player");
		if (player != null) playerScript = player.GetComponent<Player>();
		GetPlayerSwordAttackRange();
	}

	/// <summary>
	/// Parks the object at (0, 500, 0) until it is placed again.
	/// </summary>
	void OnDisable() {
		//re-use, recover all properties
		transform.position = new Vector3(0, 500, 0);
	}

	public void SetMobHandle(GameObject handle) {
		mobHandle = handle;
	}

	/// <summary>
	/// Latches on the first true; a later false never clears it.
	/// </summary>
	void OnSpawner(bool value) {
		if (value && !firstSpawn) firstSpawn = true;
	}

	/// <summary>
	/// When the player has AutoAim the range is -1, which switches off Update's facing check.
	/// Otherwise the player's sword range is used. Without a player the old value stays.
	/// </summary>
	private void GetPlayerSwordAttackRange() {
		if (player) {
			AutoAim autoAimScript = player.GetComponent<AutoAim>();
			if (autoAimScript) {
				playerSwordAttackRange = -1;
			}
			else {
				playerSwordAttackRange = playerScript.GetSwordAttackRange();
			}
		}
	}
	
	public int getPower() {
		return power;
	}
	
	/// <summary>
	/// Stage 1 leaves the stats unchanged. Example: 10 lives at stage 3 with multiplier 0.5 gives
	/// 10 + round(10*2*0.5) = 20. Calls compound on the current values, and OnEnable restores the
	/// backups, so scaling applied before re-enabling is lost.
	/// </summary>
	public void stageUpgradeAttr(int stage, MobUpgradeData mobUpgradeData) {
		lives += Mathf.RoundToInt(lives * (stage-1) * mobUpgradeData._lifeMultiplier);
		power += Mathf.RoundToInt(power * (stage-1) * mobUpgradeData._powerMultiplier);
		score += Mathf.RoundToInt(score * (stage-1) * mobUpgradeData._scoreMultiplier);
		speed += speed * (stage-1) * mobUpgradeData._speedMultiplier;
	}
}
