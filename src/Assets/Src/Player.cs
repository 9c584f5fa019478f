/*
 * Holds the player's stats, health and buffs and runs its state machine. GetHit takes damage only
 * in Normal and moves to Hit; Update then turns Hit into Invincible, blinks the model every 0.1 s
 * and returns to Normal after invincibleTime. At zero lives it spawns an explosion, and after 0.2
 * s it either hides and asks StartStage for a revive when IronSlaysMain has energy, or ends the
 * game. Pickups set a timed buff that Update clears on expiry.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player : MonoBehaviour {
	public enum State {
		Normal, Hit, Invincible, Destroyed, Vanished, Finished
	}
	
	public static int score;
	/// <summary>
	/// Static, so every Player shares one value. SetArmor, AddArmor and revive refill it, and
	/// GetHit can push it below zero.
	/// </summary>
	public static int lives = 5;
	
	public GameObject hitEffect;
	public GameObject DestroyEffect;

	private int power;
	private int armor;
	private int speed;
	private int swordPower;
	/// <summary>
	/// Mob01 compares this with a squared distance.
	/// </summary>
	private float swordAttackRange;

	private StartStage.BuffType buff;
	private float buffStartTime;
	private GameObject curBuffObject;
	/// <summary>
	/// Duration of the active buff; Update clears the buff once buffStartTime + curBuffTime has
	/// passed.
	/// </summary>
	private float curBuffTime;
	private float curBuffValue;
	/// <summary>
	/// Boss damage for Explode, and the value GetFirePowerBuffValue returns during FirePower.
	/// </summary>
	private int curBuffValue2;

	private State state;
	/// <summary>
	/// Stamped by SetState; it times the 0.2 s destroyed delay and invincibility.
	/// </summary>
	private float stateStartTime;
	public float  invincibleTime = 3.0f;
	private GameObject leftJ;
	private GameObject rightJ;

	private StartStage stageScript;
	private GameObject sword;

	private AnimationController animController;

	public static string attack_anim = "Attack_Sword";
	private List<Renderer> charRenderers;
	private Projector[] projectors;
	private float lastMaskTime;
	/// <summary>
	/// hitObject is reused for each hit; explodeObject is the template GetDestroyed clones.
	/// </summary>
	private GameObject hitObject;
	private GameObject explodeObject;
	private NewHPBar hpBarScript;
	/// <summary>
	/// Full health recorded by SetArmor and AddArmor, used for the HP bar and for revive.
	/// </summary>
	private int maxLives;
	
	void Awake() {
		charRenderers = new List<Renderer>();

		//add attack animations
		animation["Attack_Sword"].layer = 1;

		buff = StartStage.BuffType.Undefined;
		buffStartTime = 0;

		FindHpBar();

		//find component dependent
		CameraRelativeControl ctrl = (CameraRelativeControl)gameObject.GetComponent("CameraRelativeControl");
		
		//find left joystick, config to player's controller inputs
		leftJ = GameObject.Find("LeftJoystick");
		if (leftJ) {
			Joystick joystick = (Joystick)leftJ.GetComponent("Joystick");
			ctrl.SetMovJoystick(joystick);
		}
		//find right joystick, config to player's rotation
		rightJ = GameObject.Find("RightJoystick");
		if (rightJ) {
			Joystick joystick = (Joystick)rightJ.GetComponent("Joystick");
			ctrl.SetRotJoystick(joystick);
		}		

		//find camera pivot
		GameObject camPivot = GameObject.Find("CameraPivot");
		if (camPivot) {
			ctrl.SetCamPivot(camPivot.transform);
			FollowTransform objScript = (FollowTransform)camPivot.GetComponent("FollowTransform");
			objScript.SetTarget(transform);
		}

		//find camera
		Transform cam = GameObject.Find("Main Camera").transform;
		if (cam)
			ctrl.SetCamTransform(cam);
			
		//create collide object
		if (hitEffect) {
			// Created once and parented to the player, so hits reuse this instance.
			hitObject = Instantiate(hitEffect, transform.position, transform.rotation) as GameObject;
			hitObject.transform.parent = transform;
		}
		if (DestroyEffect) {
			explodeObject = Instantiate(DestroyEffect, transform.position, transform.rotation) as GameObject;
			explodeObject.transform.parent = transform;
		}
		
		lives = armor;
	}

	// Use this for initialization
	void Start () {
		//get other components
		animController = (AnimationController)gameObject.GetComponent("AnimationController");
		
		//get stage script
		GameObject obj = GameObject.Find("StartStage");
		stageScript = (StartStage)obj.GetComponent("StartStage");
		

		//close collider
		CharacterController cont = (CharacterController)GetComponent("CharacterController");
		// Makes the controller's collider a trigger, so contacts arrive as trigger events.
		cont.collider.isTrigger = true;
		
		LoadRenderer();
		
		projectors = gameObject.GetComponentsInChildren<Projector>();

		lastMaskTime = Time.time;
	}

	private void FindHpBar() {
		GameObject obj = GameObject.Find("HP/HpBar");
		if (obj) {
			hpBarScript = obj.GetComponent<NewHPBar>();
		}
	}
	
	// Update is called once per frame
	void Update () {
		//update state
		if (lives <= 0) {
			//not moving, destroyed
			if (state == State.Normal || state == State.Hit) {
				GetDestroyed();
				SetState(State.Destroyed);
			}
			else if (state == State.Destroyed && Time.time > stateStartTime + 0.2f) {
				GameObject obj = GameObject.FindGameObjectWithTag("IronSlaysMain");
				
				if (obj != null && obj.GetComponent<IronSlaysMain>().GetEnegy() > 0) {
					SetState(State.Vanished);
					setDisplayRenderer(false);
					stageScript.SetStageState(StartStage.StageState.PendingRevive);
				}
				else {
					// Destroy takes effect at the end of the frame, so the calls after it still
					// run.
					StartStage.stageState = StartStage.StageState.End;
					//gameover
					Destroy(gameObject);
					SetState(State.Vanished);
					
					stageScript.SetStageState(StartStage.StageState.GameOver);
				}
			}
			else if (state == State.Vanished && StartStage.stageState == StartStage.StageState.Start) {
				lives = maxLives;
				UpdateHp();
				SetState(State.Invincible);
			}
		}
		else if (state == State.Hit) {
			SetState(State.Invincible);
		}
		else if (state == State.Invincible && Time.time > stateStartTime+invincibleTime) {
			SetState(State.Normal);
		}
		
		// Toggles every renderer and projector each 0.1 s, about 30 toggles over 3 s. Since the
		// count can end odd, SetState(Normal) forces them back on.
		if (state == State.Invincible && Time.time > lastMaskTime + 0.1f) {
			lastMaskTime = Time.time;
			foreach(Renderer cr in charRenderers) {
				cr.enabled = !cr.enabled;
			}
			foreach(Projector p in projectors) {
				p.enabled = !p.enabled;
			}
		}

		//update buff state
		if (buff > StartStage.BuffType.Undefined && Time.time > buffStartTime + curBuffTime) {
			SetBuff(StartStage.BuffType.Undefined, 0, 0, null, 0);
		}
	}

	private void setDisplayRenderer(bool display) {
		foreach(Renderer cr in charRenderers) {
			cr.enabled = display;
		}
		
		foreach(Projector p in projectors) {
			p.enabled = display;
		}				
	}
	

	/// <summary>
	/// The item is destroyed even when its buff is rejected. A buff applies only with a defined
	/// type, a non-zero value and an effect prefab, and it replaces the current buff.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		if (other.tag == "DropDownItem") {
			Item itemScript = other.gameObject.GetComponent("Item") as Item;
			StartStage.BuffType buffType = itemScript.GetBuffType();
			float buffValue = itemScript.GetBuffValue();
			float buffTime = itemScript.GetBuffTime();
			GameObject buffEffect = itemScript.GetPlayerBuffEffect();
			int buffValue2 = itemScript.GetBuffValue2();
			GameObject.Destroy(other.gameObject);
						
			if (buffType > StartStage.BuffType.Undefined && buffValue != 0 && buffEffect) {
				SetBuff(buffType, buffValue, buffTime, buffEffect, buffValue2);
			}
		}
	}
	
	/// <summary>
	/// Same pickup for items the CharacterController bumps while moving.
	/// </summary>
	void OnControllerColliderHit(ControllerColliderHit hit) {
		if (hit.transform.tag == "DropDownItem") {
			Item itemScript = hit.gameObject.GetComponent("Item") as Item;
			StartStage.BuffType buffType = itemScript.GetBuffType();
			float buffValue = itemScript.GetBuffValue();
			float buffTime = itemScript.GetBuffTime();
			GameObject buffEffect = itemScript.GetPlayerBuffEffect();
			int buffValue2 = itemScript.GetBuffValue2();
			GameObject.Destroy(hit.gameObject);
						
			if (buffType > StartStage.BuffType.Undefined && buffValue != 0 && buffEffect) {
				SetBuff(buffType, buffValue, buffTime, buffEffect, buffValue2);
			}
		}
	}
	
	
	/// <summary>
	/// First tears down the current buff: CoolDown puts both shoulder guns back in Active mode and
	/// any tracked effect is destroyed. A defined type restarts the timer; CoolDown sets Full mode,
	/// and Explode hits Mob-tagged objects within buffValue for 2000 and Bosses in range for
	/// buffValue2. Undefined stores the values passed in, so after expiry GetBuffValue returns 0.
	/// </summary>
	public void SetBuff(StartStage.BuffType type, float buffValue, float buffTime, GameObject buffEffect, int buffValue2) {
		//disable active buff
		if (buff == StartStage.BuffType.CoolDown) {
			ShoulderGunRShooting shooting1 = (ShoulderGunRShooting)gameObject.GetComponent("ShoulderGunRShooting");
			if (shooting1)
				shooting1.SetCoolDownMode(ShoulderGunShooting.CoolDownMode.Active);
			ShoulderGunShooting shooting2 = (ShoulderGunShooting)gameObject.GetComponent("ShoulderGunShooting");
			if (shooting2)
				shooting2.SetCoolDownMode(ShoulderGunShooting.CoolDownMode.Active);
		}
		if (curBuffObject) {
			GameObject.Destroy(curBuffObject);
			curBuffObject = null;
		}

		buff = type;

		if (buff > StartStage.BuffType.Undefined) {
			buffStartTime = Time.time;
			
			if (buff == StartStage.BuffType.CoolDown) {
				ShoulderGunRShooting shooting1 = (ShoulderGunRShooting)gameObject.GetComponent("ShoulderGunRShooting");
				if (shooting1)
					shooting1.SetCoolDownMode(ShoulderGunShooting.CoolDownMode.Full);
				ShoulderGunShooting shooting2 = (ShoulderGunShooting)gameObject.GetComponent("ShoulderGunShooting");
				if (shooting2)
					shooting2.SetCoolDownMode(ShoulderGunShooting.CoolDownMode.Full);
			}
			else if (buff == StartStage.BuffType.Explode) {
				//destroy all enemies in scenario
				GameObject[] mobs = GameObject.FindGameObjectsWithTag("Mob");
				foreach(GameObject mob in mobs) {
					// HitBy floors lives at 0, so 2000 kills any mob with up to 2000 lives, but
					// only while it is Attacking or BeingHit.
					if (Vector3.Distance(transform.position, mob.transform.position) <= buffValue) {
						Mob01 mobScript = mob.GetComponent("Mob01") as Mob01;						
						mobScript.HitBy(gameObject, 2000, RobotSelection.AchMethodType.Bomb);
					}
				}
				GameObject[] boss = GameObject.FindGameObjectsWithTag("Boss");
				foreach(GameObject bos in boss) {
					if (Vector3.Distance(transform.position, bos.transform.position) <= buffValue) {
						Mob01 mobScript = bos.GetComponent("Mob01") as Mob01;
						mobScript.HitBy(gameObject, buffValue2, RobotSelection.AchMethodType.Bomb);
					}
				}
			}
			
			//create buff effect object

			if (buff == StartStage.BuffType.Explode) {
				//launch particle system, no need to track and destroy
				Instantiate(buffEffect, transform.position, transform.rotation);
			}
			else {
				// Parented and tracked, so it follows the player and the next SetBuff destroys it.
				curBuffObject = Instantiate(buffEffect, transform.position, transform.rotation) as GameObject;
				curBuffObject.transform.parent = transform;
			}
			
			curBuffTime = buffTime;
			curBuffValue = buffValue;
			curBuffValue2 = buffValue2;
		}
		else {
			buffStartTime = 0;
			
			//important, reset every settings!!
			curBuffTime = buffTime;	//for buff value=0
			curBuffValue = buffValue;
			curBuffValue2 = buffValue2;
		}
	}
	
	public StartStage.BuffType GetBuff() {
		return buff;
	}
	
	public float GetBuffValue() {
		return curBuffValue;
	}
	
	public int GetFirePowerBuffValue() {
		// Returns 1 whenever FirePower is not the active buff.
		if (buff == StartStage.BuffType.FirePower)
			return curBuffValue2;
		else
			return 1;
	}

	public State GetState() {
		return state;
	}
	
	/// <summary>
	/// Every call stamps stateStartTime, even when re-entering the same state. Entering Normal
	/// re-enables all renderers and projectors, ending any blink or hidden state.
	/// </summary>
	public void SetState(State nextState) {
		state = nextState;
		stateStartTime = Time.time;
		if (state == State.Normal) {
			foreach(Renderer cr in charRenderers) {
				cr.enabled = true;
			}
			foreach(Projector p in projectors) {
				p.enabled = true;
			}
		}
	}

	/// <summary>
	/// Only Normal takes damage; other states return false, and Mob01 removes itself only on true.
	/// lives is not floored here, and Update treats any value at or below 0 as dead.
	/// </summary>
	public bool GetHit(GameObject source, int power) {
		//not dead, damage protection
		if (state == State.Normal) {
			animController.SetAnimState(AnimationController.AnimState.Hit);
			
			stageScript.updatePlayerHitted();

			hitObject.active = true;
			lives -= power;
			
			UpdateHp();

			SetState(State.Hit);
			return true;
		}
		return false;
	}
	
	/**
	 * called when die
	 */
	public void GetDestroyed() {
		// Clones explodeObject and activates the clone at the player's position.
		GameObject obj = Instantiate(explodeObject, explodeObject.transform.position, explodeObject.transform.rotation) as GameObject;
		obj.transform.parent = null;	// the game object didn't destroy with original
		obj.transform.position = transform.position;
		obj.active = true;
	}

	public int GetPower() {
		return power;
	}

	public void SetPower(int calPower) {
		power = calPower;
	}

	public void AddPower(int calPower) {
		power += calPower;
	}

	public int GetSpeed() {
		return speed;
	}

	public void SetSpeed(int calSpeed) {
		speed = calSpeed;
		UpdateControlSpeed();
	}

	public void AddSpeed(int calSpeed) {
		speed += calSpeed;
		UpdateControlSpeed();
	}
	
	public int GetArmor() {
		return armor;
	}
	
	/// <summary>
	/// Armor is full health: it resets lives and maxLives and refreshes the bar.
	/// </summary>
	public void SetArmor(int calArmor) {
		armor = calArmor;
		lives = armor;
		
		//backup
		maxLives = lives;
		UpdateHp();
	}

	public void AddArmor(int calArmor) {
		armor += calArmor;
		lives = armor;
		
		Debug.Log("player lives: "+lives);

		//backup
		maxLives = lives;
		UpdateHp();
	}

	void OnCollisionEnter(Collision collision) {
		Debug.Log("Player Collision Enter msg: " + collision.gameObject.name);
	}
	
	private void UpdateHp() {
		if (hpBarScript != null) {
			// The bar gets the percent of health lost: maxLives 10 and lives 7 give (10-7)*100/10
			// = 30.
			hpBarScript.SetBar((maxLives - lives) * 100.0f / maxLives);
		}
	}
	
	private void UpdateControlSpeed() {
		CameraRelativeControl ctrl = (CameraRelativeControl)gameObject.GetComponent("CameraRelativeControl");
		ctrl.SetSpeed(speed);
	}
	
	public GameObject GetRStick() {
		return rightJ;
	}

	public GameObject GetLStick() {
		return leftJ;
	}
	
	/*
	 * sword
	 */
	public float GetSwordAttackRange() {
		return swordAttackRange;
	}
	
	public void SetSwordAttackRange(float range) {
		swordAttackRange = range;
	}
	
	public int GetSwordPower() {
		return swordPower;
	}
	
	public void SetSwordPower(int power) {
		swordPower = power;
	}
	
	public void SetSword(GameObject newSword) {
		sword = newSword;	
	}
	
	public GameObject GetSword() {
		return sword;
	}

	/// <summary>
	/// Collects the renderers that blink and hide, skipping the named effect parts and the
	/// Sword-tagged renderer. Clear prevents duplicates on reload.
	/// </summary>
	private void LoadRenderer() {
		Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
		charRenderers.Clear();
		foreach(Renderer r in renderers) {
			if (r.name == "GunFire" || r.name == "Sphere00" || r.tag == "Sword" || r.name == "TrailRender" || r.name == "Fire" || r.name == "GunTip01") {
				continue;
			}
			charRenderers.Add(r);
		}
	}
	
	/// <summary>
	/// Call after equipment changes so that new renderers join the blink and hide list.
	/// </summary>
	public void EquipChanged() {
		LoadRenderer();
	}
}
