/*
 * Sets up and runs one battle stage. Awake resets the shared mob counters and hides the start
 * banner and joysticks. Start finds or creates the RobotSelection and IronSlaysMain objects,
 * applies saved unlock levels, spawns the chosen body and attaches booster, weapons and core, with
 * the booster's slot count deciding how many extras fit. Update shows the banner for three
 * seconds, then moves to Start. SetStageState and the static mob methods carry the rest of the
 * stage: pausing, scoring, game over and leaving the scene.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Stage state, timing and mob bookkeeping are static, so all instances share them and the Awake of
/// any instance resets them.
/// </summary>
public class StartStage: MonoBehaviour {
	/// <summary>
	/// Awake sets Loading and Update moves it to Start. SetStageState sets everything else, and it
	/// accepts Pause only while the state is Start.
	/// </summary>
	public enum StageState {
		Undefined = 0,
		Loading = 1,
		Start = 2,
		Pause = 3,
		Restart = 4,
		Quit = 5,
		GameOver = 6,
		End = 7,
		LoadFactory = 8,
		PendingRevive = 9,
		GameFinished = 10
	};
	public static StageState stageState;
	/// <summary>
	/// Time.time when the current state began; Update compares it with Time.time to time the
	/// three-second start banner.
	/// </summary>
	public static float stageTime;
	/// <summary>
	/// Running totals since Awake; RemoveMob counts every removal of a tracked mob as a kill.
	/// </summary>
	public static int totalMobSpawnedCount;
	public static int totalMobKilledCount;
	/// <summary>
	/// Number of mobs currently tracked in activeMobs; Awake and OnEnable set it back to zero.
	/// </summary>
	public static int mobCount;
	/// <summary>
	/// Copied from maxMobCount in Awake and compared with mobCount by CanSpawnMob.
	/// </summary>
	public static int maxCount;
	/// <summary>
	/// Keys are mob GameObjects and values are always true, as written by AddMob; initial capacity
	/// is maxMobCount plus two.
	/// </summary>
	public static Hashtable activeMobs;
	
	/// <summary>
	/// When true, the inspector ids below replace RobotSelection's choices, items without an
	/// enabled level fall back to level 1, and stage is not read from saved progress.
	/// </summary>
	public bool useLocalInput = false;
	/// <summary>
	/// Key for score, kill and combo records, and the scene index Restart loads when it lies
	/// strictly between Any and Count.
	/// </summary>
	public RobotSelection.AchMapType mapType;
	/// <summary>
	/// slot1 and slot2 are handed to the left and right shoulder gun shooting components in
	/// LoadShooting.
	/// </summary>
	public GameObject slot1; 
	public GameObject slot2;
	public GameObject displayScore;
	/// <summary>
	/// Instances currently attached to curPlayer; LoadShooting passes any that are set to the
	/// firing components.
	/// </summary>
	private GameObject booster, gun, shoulderGun, shoulderGun_R, sword;
	
	//default item
	public GameObject robotSelection;
	public GameObject ironSlaysMain;

	/// <summary>
	/// Shown on the start banner; Start overwrites it from saved map progress unless useLocalInput
	/// is set.
	/// </summary>
	public int stage;
	/// <summary>
	/// With useLocalInput, -1 in any of these ids except coreId means the RobotSelection value is
	/// used instead.
	/// </summary>
	public int bodyId;
	public int boosterId;
	public int mainWeaponId;
	public int subWeaponAId;
	public int subWeaponBId;
	/// <summary>
	/// Used as-is under useLocalInput, so a negative value simply skips the core.
	/// </summary>
	public int coreId;
	/// <summary>
	/// Id of the equipped main weapon, set by updateMainWeapon; the change-gun button searches
	/// onward from it.
	/// </summary>
	private int _curMainWeaponId;
	
	public int maxMobCount;
	
	private GameObject curPlayer;
	RobotSelection robotScript;
	IronSlaysMain ironSlaysMainScript;
	GUITexture[] battleStartScene;
	DisplayNumbers battleStartSceneStage;
	GUITexture[] stickTextures;
	GUITexture btnChangeGunTexture;
	PlayerScores playerScoresScript;
	/// <summary>
	/// Two entries, title then background; an entry stays null when its object is missing, so every
	/// loop checks it.
	/// </summary>
	Loading[] loadingScript;
	
	/// <summary>
	/// Enemy hits since the player was last hit; updatePlayerHitted clears it.
	/// </summary>
	private int mobComboHittedCount = 0;
	private TextureNum mobComboHittedCountScript;
	
	public enum BuffType {
		Undefined = -1,
		CoolDown = 0,
		Explode = 1,
		FirePower = 2
	};
	
	/// <summary>
	/// Time.timeScale saved by PauseGame and restored by ResumeGame.
	/// </summary>
	static public float curTimeScale = 0f;

	void Awake() {
		// Counters are reset here rather than in Start so that they are clean before any other
		// script's Start runs in the new scene.
		maxCount = maxMobCount;
		totalMobSpawnedCount = 0;
		totalMobKilledCount = 0;
		mobCount = 0;
		activeMobs = new Hashtable(maxMobCount+2);
		
		stageState = StageState.Loading;
		// Starts the banner countdown that Update checks.
		stageTime = Time.time;
		GameObject tmp = GameObject.Find("BattleStartScene");
		if(tmp) {
			// GetComponentsInChildren includes the root object itself, so every GUITexture on the
			// banner is toggled together.
			battleStartScene = tmp.transform.GetComponentsInChildren<GUITexture>();
			battleStartSceneStage = tmp.transform.GetComponentInChildren<DisplayNumbers>();
		}
		tmp = GameObject.Find("DualJoysticks");
		if(tmp) {
			stickTextures = tmp.transform.GetComponentsInChildren<GUITexture>();
		}
		// The joysticks stay hidden during Loading; Update shows them again when the state turns
		// to Start.
		if(stickTextures.Length > 0) {
			foreach(GUITexture gt in stickTextures) {
				gt.enabled = false;
			}
		}
	}
	
	// Use this for initialization
	void Start() {
		// Reuses a RobotSelection that survived from the previous scene if one is tagged, and only
		// instantiates the prefab otherwise.
		GameObject robotSelectionObj = GameObject.FindWithTag("RobotSelection");
		if(!robotSelectionObj) {
			GameObject obj = Instantiate (robotSelection) as GameObject;
			robotScript = obj.GetComponent("RobotSelection") as RobotSelection;
		}
		else {
			robotScript = robotSelectionObj.GetComponent("RobotSelection") as RobotSelection;
		}
		
		// Same reuse-or-create rule for IronSlaysMain, which supplies saved lists, stage progress
		// and the score records.
		GameObject ironSlaysMainObj = GameObject.FindGameObjectWithTag("IronSlaysMain");
		if(!ironSlaysMainObj) {
			GameObject obj = Instantiate (ironSlaysMain) as GameObject;
			ironSlaysMainScript = obj.GetComponent("IronSlaysMain") as IronSlaysMain;
		}
		else {
			ironSlaysMainScript = ironSlaysMainObj.GetComponent("IronSlaysMain") as IronSlaysMain;
		}
		
		// Must run after both script references are set and before any equipment loads, because
		// the enabled levels it writes decide which LevelUpAttr each item uses.
		ProcessSavedList();
		
		// The change-gun button calls inGameChangeGun, which cycles main weapons while playing.
		GameObject btnChangeGunObj = GameObject.Find("ButtonChangeGun");
		if(btnChangeGunObj != null) {
			btnChangeGunTexture = btnChangeGunObj.GetComponent<GUITexture>();
			GUITextureButton btnChangeGunBtn = btnChangeGunObj.GetComponent<GUITextureButton>();
			if(btnChangeGunBtn != null) {
				btnChangeGunBtn.buttonEventHandler += inGameChangeGun;
			}
		}

        //destroy default character spawned in scene
        GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
        // The player placed in the scene is removed so that only the body built from the selection
        // below remains.
        if (playerObject) {
            GameObject.Destroy(playerObject);
        }

        //spawn character
        int targetBodyId = -1;
		
		if (useLocalInput && this.bodyId != -1) {
			targetBodyId = this.bodyId;
		}
		else {
			targetBodyId = robotScript.GetBodyId();
		}
		
		// A negative id leaves curPlayer null, which skips all equipment, shooting and auto-aim
		// setup.
		if (targetBodyId >= 0) {
			RobotSelection.AttrBody attrBody = robotScript.GetAttrBody(targetBodyId);
			if (attrBody != null && attrBody.body) {
				// Each spawned body starts at this fixed position.
				curPlayer = Instantiate(attrBody.body, new Vector3(0f, 1.716798f, 0f), Quaternion.identity) as GameObject;
			}
		}
		
		if (curPlayer) {
			Player curPlayerScript = curPlayer.GetComponent("Player") as Player;

            //add equipment from selection config
			if (targetBodyId >= 0) {
				RobotSelection.AttrBody attrRobot = robotScript.GetAttrBody(targetBodyId);
				if (attrRobot != null) {
					//load LevelUpAttr						
					RobotSelection.LevelUpAttr levelUpAttr = attrRobot.getLevelUpAttr(attrRobot.enabledLevel);
					// Without useLocalInput an item with no attribute set for its enabled level is
					// skipped and logged; with it, level 1 is used instead.
					if (useLocalInput && levelUpAttr == null) {
						levelUpAttr = attrRobot.getLevelUpAttr(1);
					}
					if (levelUpAttr != null) {
						if (curPlayerScript != null) {
							// Body stats go into Player first; booster and core values are added
							// on top of them later.
							curPlayerScript.AddArmor(levelUpAttr.armor);
							curPlayerScript.AddSpeed(levelUpAttr.speed);
							curPlayerScript.AddPower(levelUpAttr.power);
						}				
					}
					else {
						Debug.Log("Cannot found levelUpAttr");
					}
				}
			}
			
			// Set from the booster's level and used to gate extras: at least 1 for sub weapon A, 2
			// for sub weapon B, 3 for the core. For example, slot 2 loads both shoulder guns but
			// no core.
			int slotCount = 0;
            int targetBoosterId = -1;
			if (useLocalInput && this.boosterId != -1) {
				targetBoosterId = this.boosterId;
			}
			else {
				targetBoosterId = robotScript.GetBoosterId();
			}
			if (targetBoosterId >= 0) {
				RobotSelection.AttrBooster attrBooster = robotScript.GetAttrBooster(targetBoosterId);
				if (attrBooster != null) {
					//load LevelUpAttr						
					RobotSelection.LevelUpAttr levelUpAttr = attrBooster.getLevelUpAttr(attrBooster.enabledLevel);
					if (useLocalInput && levelUpAttr == null) {
						levelUpAttr = attrBooster.getLevelUpAttr(1);
					}
					if (levelUpAttr != null) {
						// The booster is attached only when its level data exists, so without a
						// booster slotCount stays 0 and no extras load.
						LoadBooster(attrBooster.booster);
						
						slotCount = levelUpAttr.slot;
						
						//store for later load effect
						if (curPlayerScript) {
							curPlayerScript.AddSpeed(levelUpAttr.speed);
						}
					}
					else {
						Debug.Log("Cannot found levelUpAttr");
					}
				}
			}
			
            int targetMainWeaponId = -1;
			
			if (useLocalInput && this.mainWeaponId != -1) {
				targetMainWeaponId = this.mainWeaponId;
			}
			else {
				targetMainWeaponId = robotScript.GetMainWeaponId();
			}
			
			if (targetMainWeaponId >= 0) {
				RobotSelection.AttrMainWeapon attrMainWeapon = robotScript.GetAttrMainWeapon(targetMainWeaponId);
				if (attrMainWeapon != null) {
					//load LevelUpAttr						
					RobotSelection.LevelUpAttr levelUpAttr = attrMainWeapon.getLevelUpAttr(attrMainWeapon.enabledLevel);
					if (useLocalInput && levelUpAttr == null) {
						levelUpAttr = attrMainWeapon.getLevelUpAttr(1);
					}
					if (levelUpAttr != null) {
						// updateMainWeapon reads the level again from enabledLevel, so the level-1
						// fallback here only decides whether the weapon loads, not the power it
						// gets.
						updateMainWeapon(targetMainWeaponId);
					}
					else {
						Debug.Log("Cannot found levelUpAttr");
					}
				}
			}
			
            int targetSecondaryWeaponAId = -1;
            if (useLocalInput && this.subWeaponAId != -1) {
                targetSecondaryWeaponAId = this.subWeaponAId;
            }
            else {
                targetSecondaryWeaponAId = robotScript.GetSubWeaponAId();
            }
			// A sub weapon is chosen only when the booster gives at least one slot.
			if (slotCount>=1 && targetSecondaryWeaponAId >= 0) {
				RobotSelection.AttrSubWeaponA attrSubWeaponA = robotScript.GetAttrSubWeaponA(targetSecondaryWeaponAId);
				if (attrSubWeaponA != null) {
					//load LevelUpAttr						
					RobotSelection.LevelUpAttr levelUpAttr = attrSubWeaponA.getLevelUpAttr(attrSubWeaponA.enabledLevel);
					if (useLocalInput && levelUpAttr == null) {
						levelUpAttr = attrSubWeaponA.getLevelUpAttr(1);
					}
					if (levelUpAttr != null) {
						// Power and cooldown values from the level are written into the gun
						// property before it is passed to the newly created shoulder gun.
						RobotSelection.GunAttrProperty gunProperty = attrSubWeaponA.gunProperty;
						gunProperty.power = levelUpAttr.power;
						gunProperty.coolDownInc = levelUpAttr.weaponCdInc;
						gunProperty.coolDownUsage = levelUpAttr.weaponCdUsage;
						LoadSubWeaponA(attrSubWeaponA.subWeapon, gunProperty);
					}
					else {
						Debug.Log("Cannot found levelUpAttr");
					}
				}
			}
			
            int targetSecondaryWeaponBId = -1;
            if (useLocalInput && this.subWeaponBId != -1) {
                targetSecondaryWeaponBId = this.subWeaponBId;
            }
            else {
                targetSecondaryWeaponBId = robotScript.GetSubWeaponBId();
            }
			// The second shoulder gun needs at least two slots.
			if (slotCount>=2 && targetSecondaryWeaponBId >= 0) {
				RobotSelection.AttrSubWeaponB attrSubWeaponB = robotScript.GetAttrSubWeaponB(targetSecondaryWeaponBId);
				if (attrSubWeaponB != null) {
					//load LevelUpAttr						
					RobotSelection.LevelUpAttr levelUpAttr = attrSubWeaponB.getLevelUpAttr(attrSubWeaponB.enabledLevel);
					if (useLocalInput && levelUpAttr == null) {
						levelUpAttr = attrSubWeaponB.getLevelUpAttr(1);
					}
					if (levelUpAttr != null) {
						RobotSelection.GunAttrProperty gunProperty = attrSubWeaponB.gunProperty;
						gunProperty.power = levelUpAttr.power;
						gunProperty.coolDownInc = levelUpAttr.weaponCdInc;
						gunProperty.coolDownUsage = levelUpAttr.weaponCdUsage;
						LoadSubWeaponB(attrSubWeaponB.subWeapon, gunProperty);
					}
					else {
						Debug.Log("Cannot found levelUpAttr");
					}
				}
			}
			
			
			//load core after weapon as may affect weapon statistics
            int targetCoreId = -1;
            if (useLocalInput) {
                targetCoreId = this.coreId;
            }
            else {
                targetCoreId = robotScript.GetCoreId();
            }
			// The core needs three slots and adds speed, power and armor on top of body and
			// booster.
			if (slotCount>=3 && targetCoreId >= 0) {
				RobotSelection.AttrCore attrCore = robotScript.GetAttrCore(targetCoreId);
				if (attrCore != null) {
					//load LevelUpAttr						
					RobotSelection.LevelUpAttr levelUpAttr = attrCore.getLevelUpAttr(attrCore.enabledLevel);
					if (useLocalInput && levelUpAttr == null) {
						levelUpAttr = attrCore.getLevelUpAttr(1);
					}
					if (levelUpAttr != null) {
						if (curPlayerScript) {
							curPlayerScript.AddSpeed(levelUpAttr.speed);
							curPlayerScript.AddPower(levelUpAttr.power);
							curPlayerScript.AddArmor(levelUpAttr.armor);
						}
					}
					else {
						Debug.Log("Cannot found levelUpAttr");
					}
				}
			}
			
			//sets component to fire gun
			LoadShooting();
			
			// Auto-aim is enabled only from the RobotSelection flag, even when useLocalInput is
			// set.
			if (robotScript.GetAutoAim() == true) {
				LoadAutoAim();
			}
		}
		else {
			Debug.Log("player spawned");
		}
		
		// The score starts at zero for every stage, and the display is refreshed to match.
		Player.score = 0;
		if (displayScore) {
			DisplayNumbers displayScript = displayScore.GetComponent("DisplayNumbers") as DisplayNumbers;
			if (displayScript) {
				displayScript.UpdateNumber(Player.score);
			}
		}
		
		GameObject playerScoresObj = GameObject.FindGameObjectWithTag("PlayerScores");
		if (playerScoresObj) {
			playerScoresScript = playerScoresObj.GetComponent("PlayerScores") as PlayerScores;
			playerScoresScript.UpdateScore();
		}
		
		// Filled here and used by End, Restart and Quit to show the loading screen before changing
		// scene.
		loadingScript = new Loading[2];
		GameObject loadingTitleObj = GameObject.Find("LoadingTitle");
		if (loadingTitleObj) {
			loadingScript[0] = loadingTitleObj.GetComponent("Loading") as Loading;
		}
		GameObject loadingBgObj = GameObject.Find("LoadingBg");
		if (loadingBgObj) {
			loadingScript[1] = loadingBgObj.GetComponent("Loading") as Loading;
		}
		
		//add button event handler
		GameObject btnShoulderGunObj = GameObject.Find("ButtonUseShoulderGun");
		if(btnShoulderGunObj != null) {
			GUITextureButton btnShoulderGunBtn = btnShoulderGunObj.GetComponent<GUITextureButton>();
			if(btnShoulderGunBtn != null) {
				btnShoulderGunBtn.buttonEventHandler += inGameUseShoulderGun;
			}
		}
		
		if(!useLocalInput) {
			// The stage number comes from saved progress for this map.
			stage = ironSlaysMainScript.getMapSavedStage(mapType);
			Debug.Log("stage: " + stage);
		}
		
		if(battleStartSceneStage != null) {
			battleStartSceneStage.UpdateNumber(stage);
		}
		
		//add mob combo hit count
		GameObject mobComboHittedCountObj = GameObject.Find("ComboHitCount");
		if(mobComboHittedCountObj != null) {
			mobComboHittedCountScript = mobComboHittedCountObj.GetComponent<TextureNum>();
		}
	}
	
	void OnDestroy() {
		// Clears the shared score so it does not carry into the next scene.
		Player.score = 0;
	}
	
	// Update is called once per frame
	void Update() {
		// Only the Loading state does work here. For example, with stageTime 10 the banner shows
		// from the first frame after 10, and on a frame after 13 it hides, the joysticks show and
		// the state becomes Start.
		if (stageState == StageState.Loading) {
			if(Time.time > stageTime && battleStartScene.Length>0) {
				foreach(GUITexture t in battleStartScene) {
					t.enabled = true;
				}
			}
			if (Time.time > stageTime+3) {
				if (battleStartScene.Length>0) {
					foreach(GUITexture t in battleStartScene) {
						t.enabled = false;
					}
				}
				if(stickTextures.Length > 0) {
					foreach(GUITexture gt in stickTextures) {
						gt.enabled = true;
					}
				}
				stageState = StageState.Start;
				// Restarts the clock so stageTime now marks when play began.
				stageTime = Time.time;
				
				if(curPlayer) {
					// The camera control on the player is told that play has started and that it
					// has no target yet.
					CameraRelativeControl crc = (CameraRelativeControl) curPlayer.GetComponent("CameraRelativeControl");
					crc.SetStageState("Start");
					crc.SetHasTarget(false);
				}
			}
		}
	}
	
	public void PauseGame() {
		// Call once per pause: a second call before ResumeGame would store 0 as the scale to
		// restore.
		curTimeScale = Time.timeScale;
		Time.timeScale = 0f;
	}
	
	public void ResumeGame() {
		Time.timeScale = curTimeScale;
	}
	
	/// <summary>
	/// Places the booster at the Z Booster bone's pose but parents it to the spine, then gives it
	/// the player as owner.
	/// </summary>
	public void LoadBooster(GameObject newBooster) {
		if (newBooster) {
			if (booster) {
				booster = null;
			}
			
			if (curPlayer) {
				Transform modelSpine = curPlayer.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine");
		    	Transform boosterTransform = curPlayer.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Z Booster");
				
				booster = Instantiate(newBooster, boosterTransform.position, boosterTransform.rotation) as GameObject;
				Booster boosterScript = booster.GetComponent("Booster") as Booster;
				boosterScript.SetOwner(curPlayer);
		    	booster.transform.parent = modelSpine;
			}
		}
	}
	
	/// <summary>
	/// The gun is placed at the right hand with GunTip01's rotation and parented to the hand. Its
	/// Fire child's renderer is hidden, then the gun property is applied to its Gun script.
	/// </summary>
	public void LoadMainWeapon(GameObject newMainWeapon, RobotSelection.GunAttrProperty gunProperty) {
		if (newMainWeapon) {
			if (gun) {
				gun = null;
			}

			if (curPlayer) {
				Transform modelHand = curPlayer.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand");
				Transform gunTransform = curPlayer.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/GunTip01");
				
				gun = Instantiate(newMainWeapon, modelHand.position, gunTransform.rotation) as GameObject;
		    	gun.transform.parent = modelHand;
				
				Transform fire = gun.transform.FindChild("Fire");
				if (fire && fire.gameObject.renderer) {
					fire.gameObject.renderer.enabled = false;
				}
			}
			Gun gunScript = gun.GetComponent("Gun") as Gun;
			if (gunScript) {
				gunScript.SetGunAttrProperty(gunProperty);
			}
		}
	}
	
	/// <summary>
	/// Finds the first Gun under the right hand and detaches it before Destroy. Destroy only takes
	/// effect at frame end, so detaching removes it from the hierarchy at once and child searches
	/// stop finding it.
	/// </summary>
	public void UnloadMainWeapon() {
		if (curPlayer) {
			Transform modelHand = curPlayer.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand");
			gun = null;
			Gun gunComponent = modelHand.GetComponentInChildren<Gun>();
			if (gunComponent != null) {
				gunComponent.transform.parent = null;
				Destroy(gunComponent.gameObject);
			}
		}
	}
	
	/// <summary>
	/// Attaches the sword to the left forearm, registers it with Player and makes the player its
	/// owner.
	/// </summary>
	public void LoadSword(GameObject newSword) {
		if (newSword) {
			if (sword) {
				sword = null;
			}
			
			if (curPlayer) {
				Transform modelHand = curPlayer.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Neck/Bip001 L Clavicle/Bip001 L UpperArm/Bip001 L Forearm");
		    	
		    	sword = Instantiate(newSword, modelHand.position, modelHand.rotation) as GameObject;
				sword.transform.parent = modelHand;
				
				Player playerScript = curPlayer.GetComponent("Player") as Player;
				playerScript.SetSword(sword);
				Sword swordScript = sword.GetComponent("Sword") as Sword;
				if (swordScript) {
					swordScript.SetOwner(curPlayer);
				}
			}
		}
	}
	
	/// <summary>
	/// Clears the sword from Player, then detaches and destroys the first Sword under the left
	/// forearm, the same way UnloadMainWeapon does.
	/// </summary>
	public void UnloadSword() {
		if (curPlayer) {
			Transform modelHand = curPlayer.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Neck/Bip001 L Clavicle/Bip001 L UpperArm/Bip001 L Forearm");
			Player playerScript = curPlayer.GetComponent("Player") as Player;
				
			sword = null;
			playerScript.SetSword(null);
			Sword swordComponent = modelHand.GetComponentInChildren<Sword>();
			if (swordComponent != null) {
				swordComponent.transform.parent = null;
				Destroy(swordComponent.gameObject);
			}
		}
	}
	
	/// <summary>
	/// Left shoulder gun: created at the ShouldergunL bone, parented to the spine, with its GunFire
	/// renderer hidden before the gun property is applied.
	/// </summary>
	public void LoadSubWeaponA(GameObject newSubWeaponA, RobotSelection.GunAttrProperty gunProperty) {
		if (newSubWeaponA) {
			if (shoulderGun) {
				shoulderGun = null;
			}
			
			if (curPlayer) {
				Transform modelSpine = curPlayer.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine");
				Transform shoulderGLTransform = curPlayer.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/ShouldergunL");
				
				shoulderGun = Instantiate(newSubWeaponA, shoulderGLTransform.position, shoulderGLTransform.rotation) as GameObject;
		    	shoulderGun.transform.parent = modelSpine;
				
				Transform shoulderFire = shoulderGun.transform.FindChild("GunFire");
				if (shoulderFire && shoulderFire.gameObject.renderer) {
					shoulderFire.gameObject.renderer.enabled = false;
				}
			}
			Gun shoulderGunScript = shoulderGun.GetComponent("Gun") as Gun;
			if (shoulderGunScript) {
				shoulderGunScript.SetGunAttrProperty(gunProperty);
			}
		}
	}

	/// <summary>
	/// Right shoulder gun: same steps as LoadSubWeaponA, using the ShouldergunR bone and
	/// shoulderGun_R.
	/// </summary>
	public void LoadSubWeaponB(GameObject newSubWeaponB, RobotSelection.GunAttrProperty gunProperty) {
		if (newSubWeaponB) {
			if (shoulderGun_R) {
				shoulderGun_R = null;
			}
			
			if (curPlayer) {
				Transform modelSpine = curPlayer.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine");
				Transform shoulderGRTransform = curPlayer.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/ShouldergunR");
				
				shoulderGun_R = Instantiate(newSubWeaponB, shoulderGRTransform.position, shoulderGRTransform.rotation) as GameObject;
		    	shoulderGun_R.transform.parent = modelSpine;
				
				Transform shoulderFire = shoulderGun_R.transform.FindChild("GunFire");
				if (shoulderFire && shoulderFire.gameObject.renderer) {
					shoulderFire.gameObject.renderer.enabled = false;
				}
			}
			Gun shoulderGunScript = shoulderGun_R.GetComponent("Gun") as Gun;
			if (shoulderGunScript) {
				shoulderGunScript.SetGunAttrProperty(gunProperty);
			}
		}
	}

	
	/// <summary>
	/// Gets each firing component or adds it if missing. Start and every gun change call this, so
	/// the components are reused and not added again each time.
	/// </summary>
	void LoadShooting() {
		if (curPlayer) {
			ShoulderGunShooting shoulderGunShooting = curPlayer.GetComponent<ShoulderGunShooting>();
			ShoulderGunRShooting shoulderGunRShooting = curPlayer.GetComponent<ShoulderGunRShooting>();
			Wielding wielding = curPlayer.GetComponent<Wielding>();
			Shooting gunFiring = curPlayer.GetComponent<Shooting>();
			shoulderGunShooting = (shoulderGunShooting != null) ? shoulderGunShooting : curPlayer.AddComponent<ShoulderGunShooting>();
			shoulderGunRShooting = (shoulderGunRShooting != null) ? shoulderGunRShooting : curPlayer.AddComponent<ShoulderGunRShooting>();
			wielding = (wielding != null) ? wielding : curPlayer.AddComponent<Wielding>();
			gunFiring = (gunFiring != null) ? gunFiring : curPlayer.AddComponent<Shooting>();
			
			Player playerScript = curPlayer.GetComponent("Player") as Player;
			// The gun is fired with the right stick that Player provides.
			gunFiring.SetFiringStick(playerScript.GetRStick());
			
			// Sword power and range come from Player, so updateMainWeapon must set them before
			// calling here.
			wielding.SetPower(playerScript.GetSwordPower());
			wielding.SetAttackRange(playerScript.GetSwordAttackRange());
        	
			shoulderGunShooting.SetSlot(slot1);
			shoulderGunRShooting.SetSlot(slot2);
        	
			// Only the equipment that is currently attached is passed on; missing pieces leave the
			// components as they were.
			if (gun) {
				gunFiring.ChangeGun(gun);
			}
			if (shoulderGun) {
				shoulderGunShooting.ChangeShoulderGun(shoulderGun);
			}
			if (shoulderGun_R) {
				shoulderGunRShooting.ChangeShoulderGun(shoulderGun_R);
			}
			if (sword) {
				wielding.SetSword(sword);
			}
		}
	}
	
	/// <summary>
	/// Acts in three steps: actions that depend on the old state, the state change itself, then
	/// actions for the new state. For example, Start while in Pause resumes time first.
	/// </summary>
	public void SetStageState(StageState newState) {
		//handle actions before next stage only
		if (newState == StageState.Start) {
			if (stageState == StageState.Pause || stageState == StageState.Restart || stageState == StageState.Quit) {
				ResumeGame();
			}
		} else if (newState == StageState.Pause) {
			// Any Pause request outside Start is dropped and the state is left unchanged.
			if (stageState != StageState.Start) {
				//only pause from start
				return;
			}
			PauseGame();
		}
		
		stageState = newState;
		
		//handle actions after next stage only
		if (stageState == StageState.PendingRevive) {
			// Waiting for a revive freezes time just like a pause.
			PauseGame();
		}
		else if (stageState == StageState.GameOver) {
			PauseGame();

			bool bAutoAim = robotScript.GetAutoAim();
			// Scores are recorded only when positive, and the game-over record is updated in every
			// case.
			if(Player.score > 0) {
				ironSlaysMainScript.UpdateScore(Player.score);
				ironSlaysMainScript.UpdateStageScore(mapType, bAutoAim, Player.score);
			}
			ironSlaysMainScript.UpdateGameOver();
		}
		else if (stageState == StageState.GameFinished) {
			PauseGame();

			bool bAutoAim = robotScript.GetAutoAim();
			if(Player.score > 0) {
				ironSlaysMainScript.UpdateScore(Player.score);
				ironSlaysMainScript.UpdateStageScore(mapType, bAutoAim, Player.score);
			}
			// Like GameOver, except that the finished map is recorded instead of a game over.
			ironSlaysMainScript.UpdateGameFinished(mapType);
		}
		else if (stageState == StageState.End) {
			// Time is resumed first so that the next scene does not start frozen. The loading
			// screen is shown, scene 0 is loaded, and this object and the persistent selection and
			// main objects are destroyed so that the next run creates fresh ones.
			ResumeGame();
			foreach(Loading l in loadingScript) {
				if(l) {
					l.SetDisplay(true);
				}
			}
			IronSlaysMain.isGameOvered = true;
			Application.LoadLevel(0);
			GameObject.Destroy(this.gameObject);
			
			GameObject ironSlaysMainObj = GameObject.FindGameObjectWithTag("IronSlaysMain");
			if(ironSlaysMainObj) {
				GameObject.Destroy(ironSlaysMainObj);
			}
			
			GameObject robotSelectionObj = GameObject.FindGameObjectWithTag("RobotSelection");
			if(robotSelectionObj) {
				GameObject.Destroy(robotSelectionObj);
			}
		}
	}
	
	/// <summary>
	/// Does nothing unless SetStageState has already set Restart. It saves a positive score, stops
	/// the game record, shows loading and reloads this map's scene, or scene 0 with the game-over
	/// flag when mapType is out of range.
	/// </summary>
	public void Restart() {
		if (stageState == StageState.Restart) {
			if(ironSlaysMainScript) {
				if(Player.score > 0) {
					ironSlaysMainScript.UpdateScore(Player.score);
				}
				ironSlaysMainScript.UpdateStopGame();
			}
			
			foreach(Loading l in loadingScript) {
				if(l) {
					l.SetDisplay(true);
				}
			}
			DontDestroyOnLoad(robotSelection);
			if(mapType > RobotSelection.AchMapType.Any && mapType < RobotSelection.AchMapType.Count) {
				Application.LoadLevel((int) mapType);
			}
			else {
				IronSlaysMain.isGameOvered = true;
				Application.LoadLevel(0);
			}
			// Restores the time scale saved when the stage was paused.
			ResumeGame();
		}
	}
	
	/// <summary>
	/// Runs only in the Quit state. Unlike End, it keeps the stop-game record path and does not set
	/// isGameOvered before returning to scene 0.
	/// </summary>
	public void Quit() {
		if (stageState == StageState.Quit) {
			if(ironSlaysMainScript) {
				if(Player.score > 0) {
					ironSlaysMainScript.UpdateScore(Player.score);
				}
				ironSlaysMainScript.UpdateStopGame();
			}
			foreach(Loading l in loadingScript) {
				if(l) {
					l.SetDisplay(true);
				}
			}
			Application.LoadLevel(0);
			ResumeGame();
			GameObject.Destroy(this.gameObject);
			
			GameObject ironSlaysMainObj = GameObject.FindGameObjectWithTag("IronSlaysMain");
			if(ironSlaysMainObj) {
				GameObject.Destroy(ironSlaysMainObj);
			}
			
			GameObject robotSelectionObj = GameObject.FindGameObjectWithTag("RobotSelection");
			if(robotSelectionObj) {
				GameObject.Destroy(robotSelectionObj);
			}
		}
	}
	
	public StageState GetStageState() {
		return stageState;
	}
	
	/// <summary>
	/// Records the kill for this map, then adds score capped at MAX_MONEY. For example, with the
	/// score 5 below the cap and a 20-point kill, the score becomes exactly MAX_MONEY.
	/// </summary>
	public void UpdateKill(RobotSelection.AchMethodType methodType, RobotSelection.AchTargetType targetType, int score) {
		if(ironSlaysMainScript) {
			ironSlaysMainScript.UpdateKillRecord(mapType, methodType, targetType);
		}
		if(Player.score + score > IronSlaysMain.MAX_MONEY) {
			Player.score = IronSlaysMain.MAX_MONEY;
		}
		else {
			Player.score += score;
		}
		if(displayScore) {
			DisplayNumbers displayScript = displayScore.GetComponent("DisplayNumbers") as DisplayNumbers;
			if (displayScript) {
				displayScript.UpdateNumber(Player.score);
			}
		}
	}
	
	/// <summary>
	/// Adds an AutoAim component and switches the camera control into auto-aim with no target;
	/// Start calls it only once.
	/// </summary>
	void LoadAutoAim() {
		if (curPlayer) {
			curPlayer.AddComponent<AutoAim>();
			CameraRelativeControl crc = (CameraRelativeControl) curPlayer.GetComponent("CameraRelativeControl");
			crc.SetAutoAim(true);
			crc.SetHasTarget(false);
			Debug.Log("LoadAutoAim: true");
		}
	}
	
//mob manipulation functions
	
	public static bool CanSpawnMob() {
		// True while tracked mobs are fewer than the cap; with maxCount 10 and mobCount 10 it
		// returns false.
		if(maxCount > mobCount) {
			return true;
		}
		return false;
	}
	
	public static int getCanSpawnMobCount() {
		// Remaining room before the cap, counted from the same two fields as CanSpawnMob.
		return (maxCount - mobCount);
	}
	
	public static int getCurSpawnedMobCount() {
		return mobCount;
	}
	public static int getTotalSpawnedMobCount() {
		return totalMobSpawnedCount;
	}
	
	public static int getTotalKilledMobCount() {
		return totalMobKilledCount;
	}
	
	public static void AddMob(GameObject mob) {
		// Hashtable.Add throws on a duplicate key, so adding a mob twice throws before the
		// counters change.
		activeMobs.Add(mob, true);
		mobCount++;
		totalMobSpawnedCount++;
	}
	
	public static void RemoveMob(GameObject mob) {
		// An unknown or already removed mob is ignored, so it cannot be counted twice or lower
		// mobCount twice.
		if(activeMobs.ContainsKey(mob)) {
			activeMobs.Remove(mob);
			mobCount--;
			totalMobKilledCount++;
		}
	}
	
	/// <summary>
	/// Hits every tracked mob whose distance from pos is strictly less than range, using squared
	/// lengths. For example, range 5 gives 25, so a mob 4 away (16) is hit. Destroyed objects fail
	/// the go test and are skipped, and power is cut down to an int.
	/// </summary>
	public static void EffectMob(GameObject sourceChar, Vector3 pos, float range, float power) {
		foreach(DictionaryEntry entry in activeMobs) {
			if((bool) entry.Value == true) {
				
				//check alive?
				GameObject go = (GameObject) entry.Key;
				if(go && (Vector3.SqrMagnitude(pos - go.transform.position) < range*range) ) {
					Mob01 mobScript = go.GetComponent<Mob01>();
					if(mobScript) {
						mobScript.HitBy(sourceChar, (int) power, RobotSelection.AchMethodType.Gun);
					}
				}
			}
				
		}
	}
	
	// Called after resume script cycle here
	// May need to reload game state after empty cache by OS
	void OnEnable() {
		//temp fix for ANE manager additional instance issue
		mobCount = 0;
		// OnEnable also runs right after Awake, so this reset happens on the first enable as well
		// as later ones.
		Debug.Log("reset mobCount: " + mobCount);
	}
	
	/// <summary>
	/// Backgrounding the app goes through SetStageState, so it pauses only when the stage is in
	/// Start.
	/// </summary>
	void OnApplicationPause(bool bPause) {
		if(bPause) {
			SetStageState(StageState.Pause);
		}
	}
	
	/// <summary>
	/// Needs curPlayer to be set. It swaps the gun and then the sword, each removed before the new
	/// one is added, writes the sword stats into Player, and then calls LoadShooting so the firing
	/// components use the new pieces.
	/// </summary>
	void updateMainWeapon(int mainWeaponId) {
						Player curPlayerScript = curPlayer.GetComponent("Player") as Player;
						RobotSelection.AttrMainWeapon attrMainWeapon = robotScript.GetAttrMainWeapon(mainWeaponId);
						if (attrMainWeapon != null) {
							//load unload MainWeapon
							UnloadMainWeapon();
							RobotSelection.GunAttrProperty gunProperty = attrMainWeapon.gunProperty;
							//load LevelUpAttr						
							RobotSelection.LevelUpAttr levelUpAttr = attrMainWeapon.getLevelUpAttr(attrMainWeapon.enabledLevel);
							if (levelUpAttr != null) {
								// Only the power comes from the level here; the cooldown values
								// stay as they are in the gun property.
								gunProperty.power = levelUpAttr.power;
							}
							LoadMainWeapon(attrMainWeapon.gun, gunProperty);
							
							//load unload Sword
							UnloadSword();
							RobotSelection.SwordProperty swordProperty = attrMainWeapon.getSwordProperty();
							LoadSword(swordProperty.sword);
							curPlayerScript.SetSwordAttackRange(swordProperty.attackRange);
							curPlayerScript.SetSwordPower(swordProperty.power);
							curPlayerScript.EquipChanged();
							
							_curMainWeaponId = mainWeaponId;		
							LoadShooting();
							Debug.Log("====Changed Gun====");
							
							//update changeGunBtn texture
							if(btnChangeGunTexture != null) {
								// The change-gun button shows the texture of the weapon now
								// equipped.
								btnChangeGunTexture.texture = attrMainWeapon.changeGunBtnTexture;
							}
						}
	
	}
	
	/// <summary>
	/// Searches in a circle, first the ids after the current one and then those before it, skipping
	/// the current id, and returns the first with enabledLevel above 0. For example, with four
	/// weapons, current id 2 and only ids 0 and 2 enabled, it returns 0; if only the current id is
	/// enabled it returns -1.
	/// </summary>
	int getNextMainWeaponIdCanChange(int mainWeaponId) {
		//search to the end first
		for(int i=mainWeaponId+1; i<robotScript.attrMainWeaponArray.Length; i++) {
			RobotSelection.AttrMainWeapon aW = robotScript.GetAttrMainWeapon(i);
			if(aW != null) {
				if(aW.enabledLevel > 0) {
					return i;
				}
			}
		}
		
		for(int i=0; i<mainWeaponId; i++) {
			RobotSelection.AttrMainWeapon aW = robotScript.GetAttrMainWeapon(i);
			if(aW != null) {
				if(aW.enabledLevel > 0) {
					return i;
				}
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Each hit on an enemy raises the combo, shows it and sends the new count to the combo record
	/// for this map.
	/// </summary>
	public void updateMobHitted() {
		mobComboHittedCount++;
		mobComboHittedCountScript.setValue(mobComboHittedCount);
		if(ironSlaysMainScript) {
			ironSlaysMainScript.UpdateComboHitRecord(mapType, mobComboHittedCount);
		}
	}
	
	/// <summary>
	/// Being hit resets the combo counter and its display to zero.
	/// </summary>
	public void updatePlayerHitted() {
		mobComboHittedCount = 0;
		mobComboHittedCountScript.setValue(0);
	}
	
	/// <summary>
	/// Reacts only to the changeGun source. When no other weapon is enabled, the search returns -1
	/// and the gun stays the same.
	/// </summary>
	void inGameChangeGun(string eventSourceName) {
		if(eventSourceName == "changeGun") {
			int nextMainWeaponId = getNextMainWeaponIdCanChange(_curMainWeaponId);
			if(nextMainWeaponId >= 0) {
				updateMainWeapon(nextMainWeaponId);
			}
		}
	}
	
	void inGameUseShoulderGun(string eventSourceName) {
		if(eventSourceName == "useShoulderGun") {
		}
	}
	
	/// <summary>
	/// Copies saved unlock levels into RobotSelection, each entry mapping an item id to its level.
	/// The levels decide which LevelUpAttr Start uses and which weapons the change-gun cycle can
	/// pick.
	/// </summary>
	void ProcessSavedList() {
		//bodyList 
		System.Collections.Generic.Dictionary<int, int> bodyList = ironSlaysMainScript.GetSavedList(IronSlaysMain.SavedType.BodyList);
		if(bodyList != null && bodyList.Count > 0) {
			foreach(System.Collections.Generic.KeyValuePair<int, int> entry in bodyList) {
				robotScript.GetAttrBody(entry.Key).SetEnabledLevel(entry.Value);
			}
		}
		
		//boosterList
		System.Collections.Generic.Dictionary<int, int> boosterList = ironSlaysMainScript.GetSavedList(IronSlaysMain.SavedType.BoosterList);
		if(boosterList != null && boosterList.Count > 0) {
			foreach(System.Collections.Generic.KeyValuePair<int, int> entry in boosterList) {
				robotScript.GetAttrBooster(entry.Key).SetEnabledLevel(entry.Value);
			}
		}

		//mainWeaponList
		System.Collections.Generic.Dictionary<int, int> mainWeaponList = ironSlaysMainScript.GetSavedList(IronSlaysMain.SavedType.MainWeaponList);
		if(mainWeaponList != null && mainWeaponList.Count > 0) {
			foreach(System.Collections.Generic.KeyValuePair<int, int> entry in mainWeaponList) {
				robotScript.GetAttrMainWeapon(entry.Key).SetEnabledLevel(entry.Value);
			}
		}
		
		//subWeaponAList
		System.Collections.Generic.Dictionary<int, int> subWeaponAList = ironSlaysMainScript.GetSavedList(IronSlaysMain.SavedType.SubWeaponAList);
		if(subWeaponAList != null && subWeaponAList.Count > 0) {
			foreach(System.Collections.Generic.KeyValuePair<int, int> entry in subWeaponAList) {
				robotScript.GetAttrSubWeaponA(entry.Key).SetEnabledLevel(entry.Value);
			}
		}
		
		//subWeaponBList
		System.Collections.Generic.Dictionary<int, int> subWeaponBList = ironSlaysMainScript.GetSavedList(IronSlaysMain.SavedType.SubWeaponBList);
		if(subWeaponBList != null && subWeaponBList.Count > 0) {
			foreach(System.Collections.Generic.KeyValuePair<int, int> entry in subWeaponBList) {
				robotScript.GetAttrSubWeaponB(entry.Key).SetEnabledLevel(entry.Value);
			}
		}
		
		//coreList
		System.Collections.Generic.Dictionary<int, int> coreList = ironSlaysMainScript.GetSavedList(IronSlaysMain.SavedType.CoreList);
		if(coreList != null && coreList.Count > 0) {
			foreach(System.Collections.Generic.KeyValuePair<int, int> entry in coreList) {
				robotScript.GetAttrCore(entry.Key).SetEnabledLevel(entry.Value);
			}
		}
	}
}
