/*
 * Runs the pre-game menu scene as a state machine over FactoryState. The states are logo, camera
 * intro, achievement browser, robot part selection, map selection and auto-aim choice, and the
 * last one loads the chosen game level. During part selection it copies one category of a
 * RobotSelection component into a local SelectionArray and draws a three-slot
 * previous/current/next strip, spec icon highlights and the level, unlock image or price of the
 * highlighted item. It also rebuilds the robot model on the stage from the highlighted and
 * equipped ids. Purchases spend money or enegy through IronSlaysMain, record the level in its
 * saved lists and enable the item in RobotSelection, while item-mall products go through
 * ItemMallManager and return through the Msg callbacks. Start finds every collaborator by name and
 * applies saved levels before the first Display, and Update turns arrow keys and touch swipes in
 * fixed screen regions into list steps and stage rotation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StartFactory : MonoBehaviour {
	
	/// <summary>
	/// Menu stages. SetFactoryState switches the GUI, camera and side effects for each stage, and
	/// Update reads the current stage to choose its input handling.
	/// </summary>
	public enum FactoryState {
		Undefined,
		Open,
		Start,
		Achievement,
		MoveCam,
		ChooseRobot,
		ChooseMap,
		ChooseAutoAim,
		EnterGameLevel
	};
	
	/// <summary>
	/// Part category being browsed. The code tests "&gt; Undefined" to mean a category is active,
	/// so Undefined must stay the first value.
	/// </summary>
	public enum ChooseRobotState {
		Undefined,
		Body,
		Booster,
		MainWeapon,
		SubWeaponA,
		SubWeaponB,
		Core,
	};
	
	/// <summary>
	/// Count is a sentinel that SetNextMapType uses to wrap around; it is not a playable map.
	/// </summary>
	public enum ChooseMapType {
		Jungle,
		SeaBase,
		FrontLine,
		Count
	};
	
	public enum AcquireType {
		Free,
		Money,
		Achievement,
		Itemmall
	};
	
	/// <summary>
	/// While BuyConfirm is set through SetBuyState, arrow keys and swipes no longer step the part
	/// list.
	/// </summary>
	public enum BuyState {
		Undefined,
		BuyConfirm,
	};
	
	public GameObject[] playerPrefabs;	
	public GameObject guiLogo;
	public GameObject guiBgScreen;
	public float camWaitTime;
	/// <summary>
	/// When true, PlayCamera skips its initial wait. It is only set around the Start transition
	/// after a game over.
	/// </summary>
	bool ignoreCamWaitTime;
	public float camPlayTime;
	/// <summary>
	/// Minimum vertical finger travel in screen pixels before a swipe moves the part or map list by
	/// one entry.
	/// </summary>
	public float scrollLength;
	
	public GameObject robotSelection;
	public GUITexture[] selectionSlots;
	public GUITexture selectionSubTitle;
	public GUITexture selectionSpecTitle1;
	public GUITexture[] selectionSpecIcon1;
	
	public GUITexture selectinoSpecTitle2;
	public GUITexture[] selectionSpecIcon2;
	
	/// <summary>
	/// These are written as byte color channels and converted to 0..1 in Awake: 0x33 becomes 51/255
	/// = 0.2 and 0x80 becomes 128/255 ≈ 0.502.
	/// </summary>
	public float dimColor = 0x33;
	public float brightColor = 0x80;
	
	public GUITexture unlockRobot;
	public GameObject levelDisplay;
	
	/// <summary>
	/// Last body prefab used. LoadPlayer keeps it so that a null argument rebuilds the same body.
	/// </summary>
	private GameObject playerPrefab;
	/// <summary>
	/// Body instance on the stage. The attachment fields below hold instances parented under its
	/// bones.
	/// </summary>
	private GameObject player;
	private GameObject booster;
	private GameObject mainWeapon;
	private GameObject sword;
	private GameObject subWeaponA;
	private GameObject subWeaponB;
	
	private FactoryState factoryState;
	private ChooseRobotState chooseRobotState;
	private BuyState buyState;
	
	//for moving camera
	private GameObject mainCamera;
	private GameObject movingStage;
	
	//for swiping
	private Vector2 lastTouchPos;
	/// <summary>
	/// Id of the finger the swipe handlers follow, or -1 when none. Every touch region shares it,
	/// so only one finger is tracked at a time.
	/// </summary>
	private int fingerId = -1;
	
	/// <summary>
	/// Index into selectionArray of the highlighted item. It is -1 right after a category change
	/// until SetChooseRobotState restores a stored choice.
	/// </summary>
	private int curSelectionId;
	
	/// <summary>
	/// One entry per selectable item of the active category. type1 and type2 are 1-based picks of
	/// which of the three icons in spec rows 1 and 2 to brighten, and 0 brightens none.
	/// </summary>
	struct SelectionArray {
		public Texture[] slotTextures;
		public Texture subTitleTexture;
		public GameObject displayObject;
		public int type1;
		public int type2;
	};
	
	/// <summary>
	/// Rebuilt by SetChooseRobotState each time the browsed category changes.
	/// </summary>
	private SelectionArray[] selectionArray;
	
	//RobotSelection script
	private RobotSelection selectScript;
	
	/// <summary>
	/// Map applied on entering ChooseMap. After that, mapType follows the player's choice.
	/// </summary>
	public ChooseMapType tmpMapType;
	private ChooseMapType mapType;
	
	//reference to textures for choosing map
	public Texture[] mapTextures;	
	public GUITexture[] mapSlots;
	public GUITexture earthIcon;
	public GUITexture earthPoint;
	public GUITexture mapLine;
	public Transform factoryStage;
	public float stageRotateAngle;
	/// <summary>
	/// Stage rotation captured in Awake and restored when the category returns to Undefined, which
	/// undoes any rotation the player made.
	/// </summary>
	private Quaternion oriFactoryStageRotation;
	
	//reference to money and enegy display
	private USDLabel usdLabel;
	private DisplayNumbers costScript;
	private DisplayNumbers enegyCostScript;
	private DisplayNumbers moneyScript;
	private DisplayNumbers enegyScript;
	private AchievementCost achCostScript;
	
	//reference to IronSlaysMain script
	private IronSlaysMain mainScript;
	
	//reference to loading screen script
	private bool loadedItem = false;
	/// <summary>
	/// Holds two loading screen parts, title and background. Either entry can stay null if its
	/// object is not found.
	/// </summary>
	private Loading[] loadingScript;
	
	//item mall script
	private ItemMallManager itemMallScript;
	
	//sound effect
	public AudioClip audioMap;
	public AudioClip audioGear;
	public AudioClip audioMovingCam;
	
	//achievement display
	public GameObject[] achDisplaySlots;
	/// <summary>
	/// Center index of the achievement strip. It wraps around the achievement array in both
	/// directions.
	/// </summary>
	private int curAchDisplayId;
	
	//rotate label
	private RotateLabel rotateScript;
	
	//scroll label	
	private ScrollLabel scrollScript;
	
	/// <summary>
	/// Caches the stage and camera found by name, converts the two color constants once and stores
	/// the stage's starting rotation, all before Start runs.
	/// </summary>
	void Awake () {		
		SetChooseRobotState(ChooseRobotState.Undefined);
		movingStage = GameObject.Find("Map_Factory_Stage");
		mainCamera = GameObject.Find("Main Camera");
		dimColor = dimColor / 0xFF;
		brightColor = brightColor / 0xFF;
		
		oriFactoryStageRotation = factoryStage.rotation;
	}
	
	// Use this for initialization
	void Start () {	
		
		// Keeps the RobotSelection object alive across Application.LoadLevel, so the equipment
		// chosen here still exists after the scene changes.
		DontDestroyOnLoad(robotSelection);
		
		selectScript = robotSelection.GetComponent("RobotSelection") as RobotSelection;
		usdLabel = GameObject.Find("USDLabel").GetComponent<USDLabel>();
		usdLabel.setEnable(false);
		moneyScript = GameObject.Find("Money").GetComponent("DisplayNumbers") as DisplayNumbers;
		enegyScript = GameObject.Find("Enegy").GetComponent("DisplayNumbers") as DisplayNumbers;
		GameObject costObj = GameObject.Find("BuyCost");
		costScript = costObj.GetComponent("DisplayNumbers") as DisplayNumbers;
		enegyCostScript = GameObject.Find("EnegyCost").GetComponent("DisplayNumbers") as DisplayNumbers;		
		achCostScript = GameObject.Find("AchievementCost").GetComponent("AchievementCost") as AchievementCost;
		
		// When IronSlaysMain exists, saved item levels are pushed into RobotSelection here, before
		// any state or display code asks IsEnabled.
		GameObject mainObj = GameObject.Find("IronSlaysMain");
		if (mainObj) {
			mainScript = mainObj.GetComponent("IronSlaysMain") as IronSlaysMain;
			if (mainScript && mainScript.GetLoaded()) {
			}
			ProcessSavedList();			
		}	
			
		//retrieve referenced loading screen
		GameObject loadingTitle = GameObject.Find("LoadingTitle");
		// Fixed at two entries. SetFactoryState(EnterGameLevel) skips any entry left null.
		loadingScript = new Loading[2];
		if (loadingTitle) {
			loadingScript[0] = loadingTitle.GetComponent("Loading") as Loading;
		}
		
		GameObject loadingBg = GameObject.Find("LoadingBg");
		if (loadingBg) {
			loadingScript[1] = loadingBg.GetComponent("Loading") as Loading;	
		}	
		
		itemMallScript = GetComponent("ItemMallManager") as ItemMallManager;
		
		GameObject rotateLabel = GameObject.Find("RotateLabel");
		if (rotateLabel) {
			rotateScript = rotateLabel.GetComponent("RotateLabel") as RotateLabel;	
		}
		
		GameObject scrollLabel = GameObject.Find("ScrollLabel");
		if (scrollLabel) {
			scrollScript = scrollLabel.GetComponent("ScrollLabel") as ScrollLabel;	
		}
		
		levelDisplay = GameObject.Find("LevelDisplay");
		
		GameObject unlockRobotObj = GameObject.Find("UnlockRobot");
		if (unlockRobotObj != null) {
			unlockRobot = unlockRobotObj.GetComponent<GUITexture>();
		}
		
		// StartCoroutine runs PlayCamera up to its first yield inside SetFactoryState. The
		// coroutine therefore reads ignoreCamWaitTime as true before the next lines clear it, and
		// the camera move starts at once.
		if (IronSlaysMain.isGameOvered) {			
			//call from game over, directly play from ChooseRobot state
			ignoreCamWaitTime = true;
			SetFactoryState(FactoryState.Start);			
			IronSlaysMain.isGameOvered = false;
			ignoreCamWaitTime = false;
		} else {	
			SetFactoryState(FactoryState.Open);				
		}
		
		// Builds the equipped robot on the stage. No category is active yet, so Display uses the
		// equipped ids from RobotSelection.
		Display();
	}
	
	
	// Update is called once per frame
	void Update () {		
		if (!loadedItem) {
			loadedItem = true;
		}
		
		// Keyboard input for each state. The Open and Start states take no input here.
		if (factoryState == FactoryState.Open) {
		} else if (factoryState == FactoryState.Start) {	
		} else if (factoryState == FactoryState.ChooseRobot || factoryState == FactoryState.ChooseMap) {
			if (factoryState == FactoryState.ChooseRobot) {
				// Holding an arrow rotates the stage by a small fixed step every frame and hides
				// the rotate hint label.
				if (Input.GetKey(KeyCode.LeftArrow)) {
					RotateStage(true, 0.1f, 1);
					if (rotateScript) {
						rotateScript.SetShown(false);	
					}
					
				}
				if (Input.GetKey(KeyCode.RightArrow)) {
					RotateStage(false, 0.1f, 1);
					if (rotateScript) {
						rotateScript.SetShown(false);	
					}					
				}
			}
			
			// Up steps to the next part or map and Down to the previous one. Part stepping needs
			// an active category and no pending buy confirmation, and any press hides the scroll
			// hint.
			if (Input.GetKeyDown(KeyCode.UpArrow)) {
				if (factoryState == FactoryState.ChooseRobot && chooseRobotState > ChooseRobotState.Undefined) {
					if (GetBuyState() != BuyState.BuyConfirm) {
						SetCurSelectionId(true);					
					}
				} else if (factoryState == FactoryState.ChooseMap) {
					SetNextMapType(true);
				}
				if (scrollScript) {
					scrollScript.SetShown(false);	
				}
			}
			if (Input.GetKeyDown(KeyCode.DownArrow)) {
				if (factoryState == FactoryState.ChooseRobot && chooseRobotState > ChooseRobotState.Undefined) {
					if (GetBuyState() != BuyState.BuyConfirm) {
						SetCurSelectionId(false);						
					}
				} else if (factoryState == FactoryState.ChooseMap) {
					SetNextMapType(false);
				}
				if (scrollScript) {
					scrollScript.SetShown(false);	
				}
			}
		} else if (factoryState == FactoryState.Achievement) {
			if (Input.GetKeyDown(KeyCode.LeftArrow)) {
				SetCurAchDisplayId(true);
			}
			if (Input.GetKeyDown(KeyCode.RightArrow)) {
				SetCurAchDisplayId(false);
			}
		}
		
			//handle swiping events
			if (factoryState == FactoryState.ChooseRobot) {
				// Touch handling. A finger claims fingerId when it begins inside the current
				// state's region, and each later move of that finger is measured against
				// lastTouchPos. lastTouchPos resets after every step, so a long drag keeps
				// stepping. Lifting or cancelling the finger frees the id, and so does any frame
				// with no touches.
				if (chooseRobotState > ChooseRobotState.Undefined && GetBuyState() != BuyState.BuyConfirm) {
					int touchCount = Input.touchCount;
					bool touchDone = false;
					if (touchCount > 0) {
						for (int i = 0; i < touchCount && !touchDone; i++) {
							Touch touch = Input.GetTouch(i);
							// List swipe region is everything right of x = 500 GUI units. Moving
							// up by more than scrollLength selects the next item, and moving down
							// selects the previous one.
							if (touch.position.x < 500.0f * AdjustScreen.GetGUIRatio()) continue;
							if (fingerId < 0 && touch.phase == TouchPhase.Began) {
								fingerId = touch.fingerId;
								lastTouchPos = touch.position;
								touchDone = true;
							} else if (fingerId >= 0 && touch.fingerId == fingerId) {
								if (touch.phase == TouchPhase.Moved) {
									if (Mathf.Abs(touch.position.y - lastTouchPos.y) > scrollLength) {
										if ((touch.position.y - lastTouchPos.y) > 0) {
											SetCurSelectionId(true);
										} else {
											SetCurSelectionId(false);	
										}
										lastTouchPos = touch.position;
									}
									if (scrollScript) {
										scrollScript.SetShown(false);	
									}
								} else if (touch.phase == TouchPhase.Ended || 
									touch.phase == TouchPhase.Canceled) {
									fingerId = -1;
								}
								touchDone = true;
							}
						}
					} else {
						fingerId = -1;
					}				
				}
							
				// Stage rotation region is the rectangle x 121..855 and y 41..250 in GUI units. It
				// shares fingerId and lastTouchPos with the list swipe above.
				int stageTouchCount = Input.touchCount;
				bool stageTouchDone = false;
				if (stageTouchCount > 0) {
					for (int i = 0; i < stageTouchCount && !stageTouchDone; i++) {
						Touch touch = Input.GetTouch(i);
						if (touch.position.x < 121.0f * AdjustScreen.GetGUIRatio()) continue;
						if (touch.position.x > 855.0f * AdjustScreen.GetGUIRatio()) continue;
						if (touch.position.y < 41.0f * AdjustScreen.GetGUIRatio()) continue;
						if (touch.position.y > 250.0f * AdjustScreen.GetGUIRatio()) continue;
						if (fingerId < 0 && touch.phase == TouchPhase.Began) {
							fingerId = touch.fingerId;
							lastTouchPos = touch.position;
							stageTouchDone = true;
						} else if (fingerId >= 0 && touch.fingerId == fingerId) {
							if (touch.phase == TouchPhase.Moved) {
								// Every 5 pixels of horizontal travel is one rotation step. A drag
								// of +17 px gives (int)(17/5) = 3 steps with dir false, and the
								// remaining 2 px are dropped because lastTouchPos jumps to the new
								// position.
								float moveCount = 5.0f;
								if (Mathf.Abs(touch.position.x - lastTouchPos.x) >= moveCount) {
									if ((touch.position.x - lastTouchPos.x) > 0) {
										RotateStage(false, stageRotateAngle, (int)(Mathf.Abs(touch.position.x - lastTouchPos.x) / moveCount));
									} else {
										RotateStage(true, stageRotateAngle, (int)(Mathf.Abs(touch.position.x - lastTouchPos.x) / moveCount));
									}
									lastTouchPos = touch.position;
								}
								if (rotateScript) {
									rotateScript.SetShown(false);	
								}								
							} else if (touch.phase == TouchPhase.Ended ||
								touch.phase == TouchPhase.Canceled) {
								fingerId = -1;
							}
							stageTouchDone = true;
						}
					}
				} else {
					fingerId = -1;
				}				
			} else if (factoryState == FactoryState.ChooseMap) {
				// Map list region is x between 100 and 500 GUI units. Vertical swipes step through
				// the maps with wraparound, the same as the arrow keys.
				int touchCount = Input.touchCount;
				bool touchDone = false;
				if (touchCount > 0) {
					for (int i = 0; i < touchCount && !touchDone; i++) {
						Touch touch = Input.GetTouch(i);
						if (touch.position.x < 100.0f * AdjustScreen.GetGUIRatio()) continue;
						if (touch.position.x > 500.0f * AdjustScreen.GetGUIRatio()) continue;
						if (fingerId < 0 && touch.phase == TouchPhase.Began) {
							fingerId = touch.fingerId;
							lastTouchPos = touch.position;
							touchDone = true;
						} else if (fingerId >= 0 && touch.fingerId == fingerId) {
							if (touch.phase == TouchPhase.Moved) {
								if (Mathf.Abs(touch.position.y - lastTouchPos.y) > scrollLength) {
										if ((touch.position.y - lastTouchPos.y) > 0) {
											SetNextMapType(true);
										} else {
											SetNextMapType(false);	
										}
										lastTouchPos = touch.position;
									}
							} else if (touch.phase == TouchPhase.Ended ||
								touch.phase == TouchPhase.Canceled) {
								fingerId = -1;
							}
							touchDone = true;
						}
					}
				} else {
					fingerId = -1;
				}				
			} else if (factoryState == FactoryState.Achievement) {
				// Achievement region is y up to 550 GUI units. A horizontal drag over 100 px steps
				// the strip: dragging right goes back and dragging left goes forward.
				int touchCount = Input.touchCount;
				bool touchDone = false;
				if (touchCount > 0) {
					for (int i = 0; i < touchCount && !touchDone; i++) {
						Touch touch = Input.GetTouch(i);
						if (touch.position.y < 0.0f * AdjustScreen.GetGUIRatio()) continue;
						if (touch.position.y > 550.0f * AdjustScreen.GetGUIRatio()) continue;
						if (fingerId < 0 && touch.phase == TouchPhase.Began) {
							fingerId = touch.fingerId;
							lastTouchPos = touch.position;
							touchDone = true;
						} else if (fingerId >= 0 && touch.fingerId == fingerId) {
							if (touch.phase == TouchPhase.Moved) {
								if (Mathf.Abs(touch.position.x - lastTouchPos.x) > 100.0f) {
									if ((touch.position.x - lastTouchPos.x) > 0) {
										SetCurAchDisplayId(false);
									} else {
										SetCurAchDisplayId(true);	
									}
									lastTouchPos = touch.position;
								}
							} else if (touch.phase == TouchPhase.Ended ||
								touch.phase == TouchPhase.Canceled) {
								fingerId = -1;
							}
							touchDone = true;
						}
					}
				} else {
					fingerId = -1;
				}				
			}
		
	}
	
	/// <summary>
	/// Removes only the body. The attached parts are its children, so Unity destroys them along
	/// with it.
	/// </summary>
	public void RemovePlayer() {
		if (player) {
			Destroy(player);	
		}
	}
	
	/// <summary>
	/// Replaces the body on the stage. A null argument reuses the last prefab, so this can rebuild
	/// the current body. The new body is parented to movingStage so it follows the stage
	/// animations, and nothing spawns if the stage was not found.
	/// </summary>
	public void LoadPlayer(GameObject newPlayerPrefab) {
		if (newPlayerPrefab) {
			playerPrefab = newPlayerPrefab;			
		}
		
		if (playerPrefab) {			
			if (player) {
				Destroy(player);
				player = null;
			}
			
			if (movingStage) {
				player = Instantiate(playerPrefab, movingStage.transform.position, Quaternion.identity) as GameObject;
				player.transform.parent = movingStage.transform;
			}		
		}
	}	
	
	/// <summary>
	/// All attachment loaders follow one pattern. Each destroys its previous instance, then, if a
	/// body exists, spawns the new prefab at a marker bone's pose and parents it to a bone so it
	/// moves with the animated skeleton. They expect these bone paths to exist in the body prefab.
	/// </summary>
	public void LoadBooster(GameObject newBooster) {
		if (newBooster) {
			if (booster) {
				Destroy(booster);
				booster = null;
			}
			
			if (player) {
				Transform boosterParent = player.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine");				
				Transform boosterPartPos = player.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Z Booster");
				// The booster is placed at the booster marker but parented to the spine, one level
				// above the marker.
				booster = Instantiate(newBooster, boosterPartPos.position, boosterPartPos.rotation) as GameObject;
				booster.transform.parent = boosterParent;
			}
		}		
	}
	
	public void LoadMainWeapon(GameObject newMainWeapon) {
		if (newMainWeapon) {
			if (mainWeapon) {
				Destroy(mainWeapon);
				mainWeapon = null;
			}
			
			if (player) {
				Transform mainWeaponParent = player.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand");				
				Transform mainWeaponPartPos = player.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/GunTip01");				
				// Position comes from the hand bone and rotation from the GunTip01 marker.
				mainWeapon = Instantiate(newMainWeapon, mainWeaponParent.position, mainWeaponPartPos.rotation) as GameObject;
				mainWeapon.transform.parent = mainWeaponParent;
				// Turns off the renderer of the weapon's "Fire" child, so the weapon shows on the
				// stage without its firing effect.
				Transform fire = mainWeapon.transform.FindChild("Fire");
				if (fire && fire.gameObject.renderer) {
					fire.gameObject.renderer.enabled = false;	
				}
			}
		}		
	}
	
	public void LoadSword(GameObject newSword) {
		if (newSword) {
			if (sword) {
				Destroy(sword);
				sword = null;
			}
			
			if (player) {
				Transform swordParent = player.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Neck/Bip001 L Clavicle/Bip001 L UpperArm/Bip001 L Forearm");				
				sword = Instantiate(newSword, swordParent.position, swordParent.rotation) as GameObject;
				sword.transform.parent = swordParent;
			}
		}
	}
	
	public void LoadSubWeaponA(GameObject newSubWeaponA) {
		if (newSubWeaponA) {
			if (subWeaponA) {
				Destroy(subWeaponA);
				subWeaponA = null;
			}
			
			if (player) {
				Transform subWeaponParent = player.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine");				
				Transform subWeaponPartPos = player.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/ShouldergunL");
				subWeaponA = Instantiate(newSubWeaponA, subWeaponPartPos.position, subWeaponPartPos.rotation) as GameObject;
				subWeaponA.transform.parent = subWeaponParent;
				
				// Same as the main weapon, but the hidden child here is named "GunFire".
				Transform fire = subWeaponA.transform.FindChild("GunFire");
				if (fire && fire.gameObject.renderer) {
					fire.gameObject.renderer.enabled = false;	
				}
			}
		}		
	}
	
	public void LoadSubWeaponB(GameObject newSubWeaponB) {
		if (newSubWeaponB) {
			if (subWeaponB) {
				Destroy(subWeaponB);
				subWeaponB = null;
			}
			
			if (player) {
				Transform subWeaponParent = player.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine");				
				Transform subWeaponPartPos = player.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/ShouldergunR");				
				subWeaponB = Instantiate(newSubWeaponB, subWeaponPartPos.position, subWeaponPartPos.rotation) as GameObject;
				subWeaponB.transform.parent = subWeaponParent;
				
				Transform fire = subWeaponB.transform.FindChild("GunFire");
				if (fire && fire.gameObject.renderer) {
					fire.gameObject.renderer.enabled = false;	
				}
			}
		}				
	}
	
	/// <summary>
	/// Camera intro. It optionally waits, plays the moving sound and the camera and stage-rise
	/// animations, then switches to ChooseRobot after camPlayTime, however long the animations
	/// actually run.
	/// </summary>
	private IEnumerator PlayCamera(float waitTime) {
		if (!ignoreCamWaitTime) {
			yield return new WaitForSeconds(waitTime);
		}
		PlaySound("MovingCam");
		if (mainCamera) {
			mainCamera.animation.Play("startcam", PlayMode.StopAll);	
		}
		
		if (movingStage) {
			movingStage.animation.Play("map_factory_stage@rise");	
		}
		
		yield return new WaitForSeconds(camPlayTime);
		SetFactoryState(FactoryState.ChooseRobot);
	}
	
	/// <summary>
	/// Central state switch. Each state sets the logo and background GUI and may start its own side
	/// effects.
	/// </summary>
	public void SetFactoryState(FactoryState newState) {
		if (newState == FactoryState.ChooseMap) {
			
		} else if (newState == FactoryState.Open && factoryState == FactoryState.ChooseRobot) {
			// Must run before factoryState changes, because SetChooseRobotState only acts while in
			// ChooseRobot. It also restores the stage rotation.
			SetChooseRobotState(ChooseRobotState.Undefined);
		}
		
		factoryState = newState;
		if (factoryState == FactoryState.Open) {
			mainCamera.animation.Play("startcam_still");
			movingStage.animation.Play("map_factory_stage@bottom");
			guiLogo.guiTexture.enabled = true;
			guiBgScreen.guiTexture.enabled = false;
		} else if (factoryState == FactoryState.Start) {			
			StartCoroutine(PlayCamera(camWaitTime));
			guiLogo.guiTexture.enabled = false;
			guiBgScreen.guiTexture.enabled = false;
		} else if (factoryState == FactoryState.Achievement) {
			guiLogo.guiTexture.enabled = false;
			guiBgScreen.guiTexture.enabled = true;
			// Starts the achievement strip at the first entry.
			SetAchDisplayId(0);
		} else if (factoryState == FactoryState.ChooseRobot) {
			// Refreshes the money and enegy counters from the IronSlaysMain static values.
			moneyScript.UpdateNumber(IronSlaysMain.money);
			enegyScript.UpdateNumber(IronSlaysMain.enegy);			
			guiLogo.guiTexture.enabled = false;
			guiBgScreen.guiTexture.enabled = false;
		} else if (factoryState == FactoryState.ChooseMap) {
			// Saves the six equipped part ids through IronSlaysMain when the player moves on to
			// map choice.
			mainScript.SetSavedEquip(selectScript.GetBodyId(), 
				selectScript.GetBoosterId(), 
				selectScript.GetMainWeaponId(), 
				selectScript.GetSubWeaponAId(), 
				selectScript.GetSubWeaponBId(),
				selectScript.GetCoreId());			
			guiLogo.guiTexture.enabled = false;
			guiBgScreen.guiTexture.enabled = true;
			// Runs after factoryState is assigned, because SetMapType is ignored outside
			// ChooseMap.
			SetMapType(tmpMapType);
		} else if (factoryState == FactoryState.ChooseAutoAim) {
			guiLogo.guiTexture.enabled = false;
			guiBgScreen.guiTexture.enabled = true;
		} else if (factoryState == FactoryState.EnterGameLevel) {
			//show loading screens
			foreach (Loading s in loadingScript) {
				if (s) {
					s.SetDisplay(true);		
				}
			}
			
			guiLogo.guiTexture.enabled = false;
			guiBgScreen.guiTexture.enabled = false;			
			// Maps use scene indices 1 to 3, and any other value falls back to 1. Scene 0 is the
			// one Restart loads.
			switch (GetMapType()) {
			case ChooseMapType.Jungle:
				Application.LoadLevel(1);
				break;
				
			case ChooseMapType.SeaBase:
				Application.LoadLevel(2);
				break;
				
			case ChooseMapType.FrontLine:
				Application.LoadLevel(3);
				break;
			default:
				Application.LoadLevel(1);
				break;					
			}
		}
	}
	
	public FactoryState GetFactoryState() {
		return factoryState;
	}
	
	/// <summary>
	/// Acts only in ChooseRobot, and only when the category actually changes. For a real category
	/// it fills the two spec rows, copies that category's items into selectionArray and restores
	/// its stored choice. Undefined instead resets the stage rotation. In both cases the slot strip
	/// is then redrawn.
	/// </summary>
	public void SetChooseRobotState(ChooseRobotState state) {
		if (factoryState == FactoryState.ChooseRobot && chooseRobotState != state) {
			//reset curSelectionId
			curSelectionId = -1;
			
			chooseRobotState = state;
			if (chooseRobotState == ChooseRobotState.Undefined) {
				factoryStage.rotation = oriFactoryStageRotation;
			}
			if (chooseRobotState > ChooseRobotState.Undefined) {
				//update robotSelection
				RobotSelection.SpecIconType[] specTypes;
				switch (chooseRobotState) {
				case ChooseRobotState.Body:
					specTypes = selectScript.bodySpecIcons;
					break;
					
				case ChooseRobotState.Booster:
					specTypes = selectScript.boosterSpecIcons;
					break;
					
				case ChooseRobotState.MainWeapon:
					specTypes = selectScript.mainWeaponSpecIcons;
					break;
					
				case ChooseRobotState.SubWeaponA:
					specTypes = selectScript.subWeaponASpecIcons;
					break;
					
				case ChooseRobotState.SubWeaponB:
					specTypes = selectScript.subWeaponBSpecIcons;
					break;
					
				case ChooseRobotState.Core:
					specTypes = selectScript.coreSpecIcons;
					break;
					
				default:
					specTypes = null;
					break;
				}
				
				//get spec icon resources and assign it to gui textures
				RobotSelection.SpecIcon[] specIcon = new RobotSelection.SpecIcon[2];
				// Each spec type gives a SpecIcon whose textures hold the row title at index 0 and
				// three icons at 1..3. Two rows are shown, so each category supplies two spec
				// types.
				int i = 0;
				foreach (RobotSelection.SpecIconType type in specTypes) {
					specIcon[i] = selectScript.GetSpecIcon(type);
					i ++;
				}
				
				selectionSpecTitle1.texture = specIcon[0].textures[0];
				selectionSpecIcon1[0].texture = specIcon[0].textures[1];
				selectionSpecIcon1[1].texture = specIcon[0].textures[2];
				selectionSpecIcon1[2].texture = specIcon[0].textures[3];
				
				selectinoSpecTitle2.texture = specIcon[1].textures[0];
				selectionSpecIcon2[0].texture = specIcon[1].textures[1];
				selectionSpecIcon2[1].texture = specIcon[1].textures[2];
				selectionSpecIcon2[2].texture = specIcon[1].textures[3];		
				
				//get attributes from RobotSelection
				switch (chooseRobotState) {
				case ChooseRobotState.Body:
					RobotSelection.AttrBody[] attrBodies = selectScript.GetAttrBodies();
					SelectionArray[] bodies = new SelectionArray[attrBodies.Length];
					int bodyCount = 0;
					foreach (RobotSelection.AttrBody attrBody in attrBodies) {
						bodies[bodyCount].slotTextures = attrBody.textures;
						bodies[bodyCount].subTitleTexture = attrBody.subTitleTexture;
						bodies[bodyCount].displayObject = attrBody.displayBody;
						// Bodies brighten no icon in either spec row.
						bodies[bodyCount].type1 = 0;
						bodies[bodyCount].type2 = 0;
						bodyCount ++;
					}
										
					selectionArray = bodies;
					break;
					
				case ChooseRobotState.Booster:
					RobotSelection.AttrBooster[] attrBoosters = selectScript.GetAttrBoosters();
					SelectionArray[] boosters = new SelectionArray[attrBoosters.Length];
					int boosterCount = 0;
					foreach (RobotSelection.AttrBooster attrBooster in attrBoosters) {
						boosters[boosterCount].slotTextures = attrBooster.textures;
						boosters[boosterCount].subTitleTexture = attrBooster.subTitleTexture;
						boosters[boosterCount].displayObject = attrBooster.booster;
						boosters[boosterCount].type1 = 0;
						// Shifts the booster type up by one, so its first enum value brightens
						// icon 0 instead of meaning none.
						boosters[boosterCount].type2 = (int)attrBooster.type + 1;
						boosterCount ++;
					}
										
					selectionArray = boosters;					
					break;
					
				case ChooseRobotState.MainWeapon:
					RobotSelection.AttrMainWeapon[] attrMainWeapons = selectScript.GetAttrMainWeapons();
					SelectionArray[] mainWeapons = new SelectionArray[attrMainWeapons.Length];
					int mainWeaponCount = 0;
					foreach (RobotSelection.AttrMainWeapon attrData in attrMainWeapons) {
						mainWeapons[mainWeaponCount].slotTextures = attrData.textures;
						mainWeapons[mainWeaponCount].subTitleTexture = attrData.subTitleTexture;
						mainWeapons[mainWeaponCount].displayObject = attrData.gun;
						mainWeapons[mainWeaponCount].type1 = (int)attrData.type1;
						mainWeapons[mainWeaponCount].type2 = (int)attrData.type2;
						mainWeaponCount ++;
					}
					
					selectionArray = mainWeapons;					
					break;
					
				case ChooseRobotState.SubWeaponA:
					RobotSelection.AttrSubWeaponA[] attrSubWeaponAs = selectScript.GetAttrSubWeaponAs();
					SelectionArray[] subWeaponAs = new SelectionArray[attrSubWeaponAs.Length];
					int subWeaponACount = 0;
					foreach (RobotSelection.AttrSubWeaponA attrData in attrSubWeaponAs) {
						subWeaponAs[subWeaponACount].slotTextures = attrData.textures;
						subWeaponAs[subWeaponACount].subTitleTexture = attrData.subTitleTexture;
						subWeaponAs[subWeaponACount].displayObject = attrData.subWeapon;
						subWeaponAs[subWeaponACount].type1 = (int)attrData.type1;
						subWeaponAs[subWeaponACount].type2 = (int)attrData.type2;
						subWeaponACount ++;
					}
					
					selectionArray = subWeaponAs;					
					break;
					
				case ChooseRobotState.SubWeaponB:
					RobotSelection.AttrSubWeaponB[] attrSubWeaponBs = selectScript.GetAttrSubWeaponBs();
					SelectionArray[] subWeaponBs = new SelectionArray[attrSubWeaponBs.Length];
					int subWeaponBCount = 0;
					foreach (RobotSelection.AttrSubWeaponB attrData in attrSubWeaponBs) {
						subWeaponBs[subWeaponBCount].slotTextures = attrData.textures;
						subWeaponBs[subWeaponBCount].subTitleTexture = attrData.subTitleTexture;
						subWeaponBs[subWeaponBCount].displayObject = attrData.subWeapon;
						subWeaponBs[subWeaponBCount].type1 = (int)attrData.type1;
						subWeaponBs[subWeaponBCount].type2 = (int)attrData.type2;
						subWeaponBCount ++;
					}
					
					selectionArray = subWeaponBs;					
					break;
					
				case ChooseRobotState.Core: 
					RobotSelection.AttrCore[] attrCores = selectScript.GetAttrCores();
					SelectionArray[] cores = new SelectionArray[attrCores.Length];
					int coreCount = 0;
					foreach (RobotSelection.AttrCore attrData in attrCores) {
						// Cores get no display object and no highlight types. Display never loads
						// a core model.
						cores[coreCount].slotTextures = attrData.textures;
						cores[coreCount].subTitleTexture = attrData.subTitleTexture;
						coreCount ++;
					}
					selectionArray = cores;
					break;
					
				default:
					break;
				}
				
				//try restore last selected id
				int lastSelectId = selectScript.GetSelectionId(chooseRobotState);
				// Uses the category's stored choice from GetSelectionId; a negative value starts
				// the list at its first item.
				if (lastSelectId >= 0) {
					curSelectionId = lastSelectId;	
				} else {
					curSelectionId = 0;
				}										
			}
			UpdateSelectionSlot();
		}
	}
	
	public ChooseRobotState GetChooseRobotState() {
		return chooseRobotState;
	}
	
	/// <summary>
	/// Reloads scene 0 after the given delay.
	/// </summary>
	private IEnumerator Restart(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		Application.LoadLevel(0);
	}
	
	/// <summary>
	/// Redraws part selection around curSelectionId: previous/current/next slots, spec highlights,
	/// subtitle, and one of level, unlock image or price. It finishes with Display so the stage
	/// model matches the highlighted item.
	/// </summary>
	private void UpdateSelectionSlot() {
		// Hides the unlock image and turns off all level digits while leaving the levelDisplay
		// root active. The branches below re-enable whatever applies.
		unlockRobot.enabled = false;
		levelDisplay.SetActiveRecursively(false);
	    levelDisplay.active = true;
		
		// With no category active nothing more is drawn, and this early return also skips Display.
		if (chooseRobotState == ChooseRobotState.Undefined) return;
		
		if (curSelectionId >= 0 && selectionArray != null && selectionArray.Length > 0) {
			int[] slotId = new int[3];
			if (curSelectionId < 0)
				curSelectionId = 0;
			// Builds the slot window around the current item. Ends become -1 and hide their slot:
			// with 4 items and curSelectionId 0 the ids are -1, 0, 1.
			slotId[1] = curSelectionId;
			if (slotId[1] - 1 < 0) {
				slotId[0] = -1;
			} else {
				slotId[0] = slotId[1] - 1;	
			}
			
			if (slotId[1] + 1 >= selectionArray.Length) {
				slotId[2] = -1;	
			} else {
				slotId[2] = slotId[1] + 1;	
			}
						
			for (int i = 0; i < 3; i ++) {
				if (slotId[i] != -1) {
					selectionSlots[i].gameObject.active = true;
					selectionSlots[i].texture = selectionArray[slotId[i]].slotTextures[0];
				} else {
					selectionSlots[i].gameObject.active = false;					
				}				
			}			
			
			bool enabled = IsEnabled(curSelectionId);
			// For boosters, type1 is replaced by the booster's slot count, so the icon matching
			// that count is brightened.
			if (chooseRobotState == ChooseRobotState.Booster) {
				RobotSelection.AttrBooster attrBooster = selectScript.GetAttrBooster(curSelectionId);
				if (attrBooster != null) {
					selectionArray[curSelectionId].type1 = attrBooster.getSlotCount();
				}
			} else if (chooseRobotState == ChooseRobotState.MainWeapon) {
				RobotSelection.AttrMainWeapon attrMainWeapon = selectScript.GetAttrMainWeapon(curSelectionId);
				if (attrMainWeapon != null) {
					// For main weapons, type2 takes the sword level. If type1 is above 3, the icon
					// at (type1-1)%3 gets Bullet texture number type1 when that texture exists;
					// type1 = 5 puts textures[5] at index 1.
					selectionArray[curSelectionId].type2 = attrMainWeapon.getSwordLevel();

					if (selectionArray[curSelectionId].type1 > 3) {
						int index = (selectionArray[curSelectionId].type1 - 1) % 3;
						RobotSelection.SpecIcon specIcon = selectScript.GetSpecIcon(RobotSelection.SpecIconType.Bullet);
						if (specIcon != null && specIcon.textures.Length > selectionArray[curSelectionId].type1) {
							selectionSpecIcon1[index].texture = specIcon.textures[selectionArray[curSelectionId].type1];
						}
					}
				}
			}
			
			UpdateBar(chooseRobotState, slotId[1]);
						
			SelectionSlot selectionSlot = selectionSubTitle.GetComponent("SelectionSlot") as SelectionSlot;
			if (selectionSlot) {
				if (selectionSlot.GetSelectionType() == SelectionSlot.SelectionType.SubTitle || 
					selectionSlot.GetSelectionType() == SelectionSlot.SelectionType.SpecTitle) {
					selectionSlot.SetSubTitleTexture(selectionArray[slotId[1]].subTitleTexture);					
				}
				
			}
			
			// Brightens the single icon at (type1-1)%3 and dims the others, keeping alpha at
			// brightColor. type1 = 2 brightens index 1, and 0 dims the whole row. Row 2 works the
			// same way from type2.
			if (selectionArray[slotId[1]].type1 > 0) {
				for (int i = 0; i < 3; i ++) {
					if (i == (selectionArray[slotId[1]].type1 - 1) % 3) {
						selectionSpecIcon1[i].color =new Color(brightColor, brightColor, brightColor, brightColor);
					} else {
						selectionSpecIcon1[i].color =new Color(dimColor, dimColor, dimColor, brightColor);
					}					
				}
			} else {
				for (int i = 0; i < 3; i ++) {
					selectionSpecIcon1[i].color = new Color(dimColor, dimColor, dimColor, brightColor);
				}				
			}
			
			if (selectionArray[slotId[1]].type2 > 0) {
				for (int i = 0; i < 3; i ++) {
					if (i == (selectionArray[slotId[1]].type2 - 1) % 3) {
						selectionSpecIcon2[i].color =new Color(brightColor, brightColor, brightColor, brightColor);
					} else {
						selectionSpecIcon2[i].color =new Color(dimColor, dimColor, dimColor, brightColor);
					}					
				}
			} else {
				for (int i = 0; i < 3; i ++) {
					selectionSpecIcon2[i].color = new Color(dimColor, dimColor, dimColor, brightColor);
				}				
			}
			
			//display cost
			enegyCostScript.UpdateNumber(-1);
			// Both prices are reset with -1 and the USD label and achievement icon are hidden, so
			// no info from the previous item stays on screen.
			costScript.UpdateNumber(-1);			
			usdLabel.setEnable(false);
			achCostScript.DisableIcon();
			
			bool displayDone = false;
			// Owned items show their current level instead of a price.
			if (enabled) {
				levelDisplay.SetActiveRecursively(true);
				DisplayNumbers s = levelDisplay.GetComponent<DisplayNumbers>();
				s.UpdateNumber(getItemLevel(curSelectionId));
				
				displayDone = true;
			} 
			
			//check if is unlockable robot body
			if (!displayDone && !enabled && chooseRobotState == ChooseRobotState.Body) {
				// A locked body whose requirement is not met shows its unlock image. getItemLevel
				// reads the saved list of the current category, which is Body here, so
				// reqRobotIndex refers to another body.
				RobotSelection.AttrBody attrBody = selectScript.GetAttrBody(curSelectionId);
				if (attrBody.unlockAttr.unlocked && 
					getItemLevel(attrBody.unlockAttr.reqRobotIndex) < attrBody.unlockAttr.reqRobotLevel) {
					unlockRobot.texture = selectScript.GetAttrBody(curSelectionId).unlockAttr.unlockTexture;
					unlockRobot.enabled = true;		
					displayDone = true;
				}
			}
			
			//display money, enegy and other resource info
			if (!displayDone && !enabled) {					
				// Remaining cases in priority order: the money/enegy price of the next level, then
				// the achievement that grants the item, then the item-mall USD price.
				int achId = IsAchItem(curSelectionId);
				int buyLv = getBuyItemLevel(curSelectionId);
				
				if (IsBuyItem(curSelectionId, buyLv)) {
					int buyMoney = BuyMoney(curSelectionId, buyLv);
					if (costScript) {
						costScript.UpdateNumber(buyMoney);		
					}
					
					int buyEngey = BuyEnegy(curSelectionId, buyLv);
					if (enegyCostScript) {
						enegyCostScript.UpdateNumber(buyEngey);		
					}	
				} else if (achId >= 0) {
					RobotSelection.AchievementProperty achProp = selectScript.GetAchievement(achId);
					achCostScript.UpdateAch(achProp.icon, achProp.desc);	
				} else if (IsItemmallItem(curSelectionId)) {
					int itemMallId = getItemMallId(curSelectionId);
					if (itemMallId != -1) {			
						usdLabel.setLabel(selectScript.itemmallArray[itemMallId].requestProductPrice.ToString());
						usdLabel.setEnable(true);						
					}
				}
			}
		}
		
		Display();
	}
	
	public int GetCurSelectionId() {
		return curSelectionId;	
	}
	
	/// <summary>
	/// Steps without wrapping: next stops at the last item and previous stops at 0. The gear sound
	/// plays even when the index does not change.
	/// </summary>
	private void SetCurSelectionId(bool next) {
		PlaySound("Gear");
		
		if (next) {
			if (selectionArray != null && curSelectionId + 1 < selectionArray.Length) {
				curSelectionId ++;
			}
		} else {
			if (curSelectionId - 1 >=0 ) {
				curSelectionId --;
			}
		}

		UpdateSelectionSlot();
	}
	
	/// <summary>
	/// Ignored outside ChooseMap. Otherwise it redraws the map strip and passes the map to the
	/// MapLine, EarthIcon and EarthPoint components.
	/// </summary>
	public void SetMapType(ChooseMapType newMapType) {
		if (factoryState == FactoryState.ChooseMap) {	
			mapType = newMapType;
			UpdateMapSlot();
			
			MapLine m = mapLine.GetComponent("MapLine") as MapLine;
			m.SetEarthTexture(mapType);
			
			EarthIcon e = earthIcon.GetComponent("EarthIcon") as EarthIcon;
			e.SetEarthTexture(mapType);	
			
			EarthPoint p = earthPoint.GetComponent("EarthPoint") as EarthPoint;
			p.SetPos(mapType);
		}
	}
	
	public ChooseMapType GetMapType() {
		return mapType;		
	}
	
	/// <summary>
	/// Wraps through Count. Next from FrontLine (2) gives 0, and previous from Jungle gives Count -
	/// 1 = 2.
	/// </summary>
	private void SetNextMapType(bool next) {
		PlaySound("Map");
		
		int id = (int)mapType;
		if (next) {
			if (id < (int)ChooseMapType.Count - 1) {
				id ++;
			} else {
				id = 0;	
			}
		} else {
			if (id > 0) {
				id --;	
			} else {
				id = (int)ChooseMapType.Count - 1;	
			}
		}
		
		SetMapType((ChooseMapType)id);
	}

	
	/// <summary>
	/// Fills mapSlots backwards from the last slot with the current map and the maps before it,
	/// wrapping by mapTextures.Length. With 3 slots, 3 textures and map 0, the slots show 1, 2, 0,
	/// so the current map sits in the last slot.
	/// </summary>
	private void UpdateMapSlot() {
		int id = (int)mapType;

		int[] slotId = new int[mapSlots.Length];
		for (int i = slotId.Length - 1; i >= 0; i --) {
			slotId[i] = id;
			if (id <= 0) {
				id = mapTextures.Length - 1;	
			} else {
				id --;	
			}
		}
		
		for (int i = mapSlots.Length - 1; i >= 0; i --) {
			mapSlots[i].texture = mapTextures[slotId[i]];	
		}		
	}
	
	/// <summary>
	/// For each part it picks the highlighted id when that category is being browsed, otherwise the
	/// equipped id from RobotSelection. It then loads each id that lies within its array and has a
	/// display prefab. The body goes first, because the other loaders attach to the current body's
	/// bones.
	/// </summary>
	public void Display() {
		//body
		int bodyId = (curSelectionId >= 0 && chooseRobotState == ChooseRobotState.Body) ? 
			curSelectionId : selectScript.GetBodyId();
		//booster
		int boosterId = (curSelectionId >= 0 && chooseRobotState == ChooseRobotState.Booster) ? 
			curSelectionId : selectScript.GetBoosterId();
		int mainWeaponId = (curSelectionId >= 0 && chooseRobotState == ChooseRobotState.MainWeapon) ?
			curSelectionId : selectScript.GetMainWeaponId();
		int swAId = (curSelectionId >= 0 && chooseRobotState == ChooseRobotState.SubWeaponA) ?
			curSelectionId : selectScript.GetSubWeaponAId();
		int swBId = (curSelectionId >= 0 && chooseRobotState == ChooseRobotState.SubWeaponB) ?
			curSelectionId : selectScript.GetSubWeaponBId();
		
		if (bodyId >= 0 && selectScript.attrBodyArray.Length >= bodyId + 1) {
			GameObject prefab = selectScript.attrBodyArray[bodyId].GetDisplay();
			if (prefab) { 
				LoadPlayer(prefab);
			}
		}
		
		if (boosterId >= 0 && selectScript.attrBoosterArray.Length >= boosterId + 1) {
			GameObject prefab = selectScript.attrBoosterArray[boosterId].GetDisplay();
			if (prefab) {
				LoadBooster(prefab);
			}			
		}			
		
		if (mainWeaponId >= 0 && selectScript.attrMainWeaponArray.Length >= mainWeaponId + 1) {
			GameObject prefab = selectScript.attrMainWeaponArray[mainWeaponId].GetDisplay();
			if (prefab) {
				LoadMainWeapon(prefab);
			}				
			
			// The sword is chosen along with the main weapon entry, not selected separately.
			GameObject swordPrefab = selectScript.attrMainWeaponArray[mainWeaponId].getSwordProperty().sword;
			if (swordPrefab) {
				LoadSword(swordPrefab);
			}
		}
		
		if (swAId >= 0 && selectScript.attrSubWeaponAArray.Length >= swAId + 1) {
			GameObject prefab = selectScript.attrSubWeaponAArray[swAId].GetDisplay();
			if (prefab) {
				LoadSubWeaponA(prefab);	
			}			
		}
		
		if (swBId >= 0 && selectScript.attrSubWeaponBArray.Length >= swBId + 1) {
			GameObject prefab = selectScript.attrSubWeaponBArray[swBId].GetDisplay();
			if (prefab) {
				LoadSubWeaponB(prefab);	
			}
		}
	}
	
	/// <summary>
	/// Equipped id of the current category from RobotSelection, or -1 when no category is active.
	/// </summary>
	public int GetRobotSelectionCurId() {
		int id = -1;
		switch (chooseRobotState) {
		case ChooseRobotState.Body:
			id = selectScript.GetBodyId();
			break;
		
		case ChooseRobotState.Booster:
			id = selectScript.GetBoosterId();
			break;
			
		case ChooseRobotState.MainWeapon:			
			id = selectScript.GetMainWeaponId();
			break;
			
		case ChooseRobotState.SubWeaponA:			
			id = selectScript.GetSubWeaponAId();			
			break;
			
		case ChooseRobotState.SubWeaponB:			
			id = selectScript.GetSubWeaponBId();			
			break;
			
		case ChooseRobotState.Core:
			id = selectScript.GetCoreId();
			break;
		}
		return id;
	}
	
	/// <summary>
	/// True when the highlighted id differs from the equipped one. When they match the result is
	/// false, because IsEnabled rejects -1.
	/// </summary>
	public bool IsDifferentSelection() {		
		if (GetCurSelectionId() == GetRobotSelectionCurId()) {
			if (GetCurSelectionId() == -1 && IsEnabled(GetCurSelectionId())) {
				return true;
			} else {
				return false;
			}
		} else {
			return true;
		}
	}
	
	/// <summary>
	/// True when the item's level-up entry for the given level costs money or enegy. It is false
	/// for a negative id or when no category is active.
	/// </summary>
	public bool IsBuyItem(int id, int level) {
		bool result = false;
		if (id >= 0) {
			RobotSelection.LevelUpAttr attr = null;
			switch (chooseRobotState) {
			case ChooseRobotState.Body:
				attr = selectScript.GetAttrBody(id).getLevelUpAttr(level);				
				break;
			
			case ChooseRobotState.Booster:
				attr = selectScript.GetAttrBooster(id).getLevelUpAttr(level);
				break;
				
			case ChooseRobotState.MainWeapon:
				attr = selectScript.GetAttrMainWeapon(id).getLevelUpAttr(level);
				break;
			
			case ChooseRobotState.SubWeaponA:
				attr = selectScript.GetAttrSubWeaponA(id).getLevelUpAttr(level);
				break;
				
			case ChooseRobotState.SubWeaponB:
				attr = selectScript.GetAttrSubWeaponB(id).getLevelUpAttr(level);
				break;
				
			case ChooseRobotState.Core:
				attr = selectScript.GetAttrCore(id).getLevelUpAttr(level);
				break;		
			}
		
			if (attr != null && (attr.reqMoney > 0 || attr.reqEnegy > 0) ) {
				result = true;			
			}
		}
		return result;
	}
	
	/// <summary>
	/// Money needed to reach the given level in the current category, or 0 for a negative id or no
	/// category. BuyEnegy below does the same for enegy.
	/// </summary>
	public int BuyMoney(int id, int level) {
		int reqMoney = 0;
		if (id >= 0) {
			switch (chooseRobotState) {
			case ChooseRobotState.Body:
				reqMoney = selectScript.GetAttrBody(id).getLevelUpAttr(level).reqMoney;
				break;
			
			case ChooseRobotState.Booster:
				reqMoney = selectScript.GetAttrBooster(id).getLevelUpAttr(level).reqMoney;
				break;
				
			case ChooseRobotState.MainWeapon:
				reqMoney = selectScript.GetAttrMainWeapon(id).getLevelUpAttr(level).reqMoney;
				break;
			
			case ChooseRobotState.SubWeaponA:
				reqMoney = selectScript.GetAttrSubWeaponA(id).getLevelUpAttr(level).reqMoney;
				break;
				
			case ChooseRobotState.SubWeaponB:
				reqMoney = selectScript.GetAttrSubWeaponB(id).getLevelUpAttr(level).reqMoney;
				break;
				
			case ChooseRobotState.Core:
				reqMoney = selectScript.GetAttrCore(id).getLevelUpAttr(level).reqMoney;
				break;			
			}
		}
		return reqMoney;
	}
	
	public int BuyEnegy(int id, int level) {
		int reqEnegy = 0;
		if (id >= 0) {
			switch (chooseRobotState) {
			case ChooseRobotState.Body:
				reqEnegy= selectScript.GetAttrBody(id).getLevelUpAttr(level).reqEnegy;
				break;
			
			case ChooseRobotState.Booster:
				reqEnegy = selectScript.GetAttrBooster(id).getLevelUpAttr(level).reqEnegy;
				break;
				
			case ChooseRobotState.MainWeapon:
				reqEnegy = selectScript.GetAttrMainWeapon(id).getLevelUpAttr(level).reqEnegy;
				break;
			
			case ChooseRobotState.SubWeaponA:
				reqEnegy = selectScript.GetAttrSubWeaponA(id).getLevelUpAttr(level).reqEnegy;
				break;
				
			case ChooseRobotState.SubWeaponB:
				reqEnegy = selectScript.GetAttrSubWeaponB(id).getLevelUpAttr(level).reqEnegy;
				break;
				
			case ChooseRobotState.Core:
				reqEnegy = selectScript.GetAttrCore(id).getLevelUpAttr(level).reqEnegy;
				break;
			}
		}
		return reqEnegy;
	}
	
	/// <summary>
	/// Achievement id that grants the item in the current category, or -1 when there is none.
	/// </summary>
	public int IsAchItem(int id) {
		int achId = -1;
		if (id >= 0) {
			switch (chooseRobotState) {
			case ChooseRobotState.Body:
				if (selectScript.GetAttrBody(id).achievementId >=0) {
					achId = selectScript.GetAttrBody(id).achievementId;
				}
				break;
			
			case ChooseRobotState.Booster:
				if (selectScript.GetAttrBooster(id).achievementId >= 0) {
					achId = selectScript.GetAttrBooster(id).achievementId;
				}
				break;
				
			case ChooseRobotState.MainWeapon:
				if (selectScript.GetAttrMainWeapon(id).achievementId >= 0) {
					achId = selectScript.GetAttrMainWeapon(id).achievementId;
				}
				break;
			
			case ChooseRobotState.SubWeaponA:
				if (selectScript.GetAttrSubWeaponA(id).achievementId >= 0) {
					achId = selectScript.GetAttrSubWeaponA(id).achievementId;
				}
				break;
				
			case ChooseRobotState.SubWeaponB:
				if (selectScript.GetAttrSubWeaponB(id).achievementId >= 0) {
					achId = selectScript.GetAttrSubWeaponB(id).achievementId;
				}
				break;
				
			case ChooseRobotState.Core:
				if (selectScript.GetAttrCore(id).achievementId >= 0) {
					achId = selectScript.GetAttrCore(id).achievementId;
				}
				break;
			}
		}
		return achId;
	}
	
	/// <summary>
	/// True when the item's item-mall id is a valid index into itemmallArray.
	/// </summary>
	public bool IsItemmallItem(int id) {
		bool result = false;
		if (id >= 0) {
			switch (chooseRobotState) {
			case ChooseRobotState.Body:
				if (selectScript.GetAttrBody(id).itemMallId >= 0 &&
					selectScript.GetAttrBody(id).itemMallId < selectScript.itemmallArray.Length) {
					result = true;
				}
				break;
			
			case ChooseRobotState.Booster:
				if (selectScript.GetAttrBooster(id).itemMallId >= 0 &&
					selectScript.GetAttrBooster(id).itemMallId < selectScript.itemmallArray.Length) {
					result = true;
				}
				break;
				
			case ChooseRobotState.MainWeapon:
				if (selectScript.GetAttrMainWeapon(id).itemMallId >= 0 &&
					selectScript.GetAttrMainWeapon(id).itemMallId < selectScript.itemmallArray.Length) {
					result = true;
				}
				break;
			
			case ChooseRobotState.SubWeaponA:
				if (selectScript.GetAttrSubWeaponA(id).itemMallId >= 0 &&
					selectScript.GetAttrSubWeaponA(id).itemMallId < selectScript.itemmallArray.Length) {
					result = true;
				}
				break;
				
			case ChooseRobotState.SubWeaponB:
				if (selectScript.GetAttrSubWeaponB(id).itemMallId >= 0 &&
					selectScript.GetAttrSubWeaponB(id).itemMallId < selectScript.itemmallArray.Length) {
					result = true;
				}
				break;
			
			case ChooseRobotState.Core:
				if (selectScript.GetAttrCore(id).itemMallId >= 0 &&
					selectScript.GetAttrCore(id).itemMallId < selectScript.itemmallArray.Length) {
					result = true;
				}
				break;
			}
		}
		return result;
	}
	
	//return can buy item
	public bool CanBuy() {
		// A buy level of 1 means the item is at level 0, that is not owned yet. That is what
		// separates buying from upgrading (buy level above 1).
		int id = GetCurSelectionId();
		return (getBuyItemLevel(id) == 1) && CanBuyOrUpgrade();
		
	}
	
	//return can upgrade
	public bool CanUpgrade() {
		int id = GetCurSelectionId();
		return (getBuyItemLevel(id) > 1) && CanBuyOrUpgrade();
	}
	
	//return has money
	public bool CanBuyOrUpgrade() {
		// Checks the highlighted item, and locked bodies fail first. For currency items each
		// needed currency sets a bit, money 1 and enegy 2, and the player must cover every set
		// bit. Needing 500 money and 3 enegy gives reqBal 3; with enough money but only 2 enegy,
		// curBal is 1 and the check fails. Item-mall items always pass because payment happens in
		// the store.
		int id = GetCurSelectionId();
		bool result = false;
		if (id >= 0) {
			//when locked, need to beat another robot
			if (chooseRobotState == ChooseRobotState.Body) {
				RobotSelection.AttrBody attrBody = selectScript.GetAttrBody(id);
				if (attrBody.unlockAttr.unlocked && 
					getItemLevel(attrBody.unlockAttr.reqRobotIndex) < attrBody.unlockAttr.reqRobotLevel) {
					return false;
				}
			}
			
			int buyLv = getBuyItemLevel(id);
			if (IsBuyItem(id, buyLv)) {
				int reqMoney = BuyMoney(id, buyLv);
				int reqEnegy = BuyEnegy(id, buyLv);

				int reqBal = reqMoney > 0 ? 0x1 : 0x0;
				reqBal += reqEnegy > 0 ? 0x2 : 0x0;
				
				int curBal = (reqMoney > 0 && mainScript.GetMoney() >= reqMoney) ? 0x1 : 0x0;
				curBal += (reqEnegy > 0 && mainScript.GetEnegy() >= reqEnegy) ? 0x2 : 0x0;
				
				if (reqBal > 0 && reqBal == curBal) {
					result = true;
				}
			} else if (IsItemmallItem(id)) {
				result = true;
			}
		}
		return result;
	}
	
	//return equipped level
	public int getItemLevel(int id) {		
		// Returns 0 for items that are not enabled. Otherwise it returns the saved level, or 1
		// when the item is enabled but missing from the saved list or no list exists.
		if (!IsEnabled(id)) return 0;
		
		Dictionary<int, int> savedList = mainScript.GetSavedList(GetSavedType());
		if (savedList != null) {
			if (savedList.ContainsKey(id)) {
				return savedList[id];	
			} else {            
				return 1;            
			}
		}

		return 1;
	}
	
	//return can buy level
	public int getBuyItemLevel(int id) {
		// Next level to buy: 1 for an item not owned yet, otherwise the current level plus one.
		return getItemLevel(id) + 1;		
	}
	
	/// <summary>
	/// True while the current level is below the number of level-up entries, so at 3 of 3 entries
	/// it is false.
	/// </summary>
	public bool isItemHasNextLevel(int id) {
		bool result = false;
		int curLv = getItemLevel(id);
		if (id >= 0) {
			switch (chooseRobotState) {
			case ChooseRobotState.Body:
				result = (curLv < selectScript.GetAttrBody(id).levelUpAttr.Length);
				break;			
			
			case ChooseRobotState.Booster:
				result = (curLv < selectScript.GetAttrBooster(id).levelUpAttr.Length);
				break;
				
			case ChooseRobotState.MainWeapon:
				result = (curLv < selectScript.GetAttrMainWeapon(id).levelUpAttr.Length);
				break;
			
			case ChooseRobotState.SubWeaponA:
				result = (curLv < selectScript.GetAttrSubWeaponA(id).levelUpAttr.Length);
				break;
				
			case ChooseRobotState.SubWeaponB:
				result = (curLv < selectScript.GetAttrSubWeaponB(id).levelUpAttr.Length);
				break;
				
			case ChooseRobotState.Core:
				result = (curLv < selectScript.GetAttrCore(id).levelUpAttr.Length);
				break;			
			}
		}
		return result;
	}
	
	/// <summary>
	/// An item is enabled when its enabledLevel in RobotSelection is above 0. The result is false
	/// for a negative id or when no category is active.
	/// </summary>
	public bool IsEnabled(int id) {
		bool enabled = false;
		if (id >= 0) {
			switch (chooseRobotState) {
			case ChooseRobotState.Body:
				enabled = selectScript.GetAttrBody(id).enabledLevel > 0;
				break;
			
			case ChooseRobotState.Booster:
				enabled = selectScript.GetAttrBooster(id).enabledLevel > 0;
				break;
				
			case ChooseRobotState.MainWeapon:
				enabled = selectScript.GetAttrMainWeapon(id).enabledLevel > 0;
				break;
			
			case ChooseRobotState.SubWeaponA:
				enabled = selectScript.GetAttrSubWeaponA(id).enabledLevel > 0;
				break;
				
			case ChooseRobotState.SubWeaponB:
				enabled = selectScript.GetAttrSubWeaponB(id).enabledLevel > 0;
				break;
				
			case ChooseRobotState.Core:
				enabled = selectScript.GetAttrCore(id).enabledLevel > 0;
				break;			
			}
		}
		return enabled;
	}
	
	/// <summary>
	/// Commits the highlighted item (0 if none) as the equipped one for the current category and
	/// rebuilds the stage model.
	/// </summary>
	public void SetEquipId() {
		if (curSelectionId < 0) {
			curSelectionId = 0;	
		}
		selectScript.SetSelectionId(chooseRobotState, curSelectionId);
		Display();
	}
	
	/// <summary>
	/// Slot count of the equipped booster, or 0 when no booster is equipped.
	/// </summary>
	public int GetSlotCount() {
		int id = selectScript.GetBoosterId();
		if (id >= 0) {
			RobotSelection.AttrBooster attrBooster = selectScript.GetAttrBooster(id);
			if (attrBooster != null) {
				return attrBooster.getSlotCount();
			}
		}
		return 0;
	}

	/// <summary>
	/// Applies count fixed steps around the world up axis; dir true uses the positive angle.
	/// </summary>
	private void RotateStage(bool dir, float angle, int count) {
		for (int i = 0; i < count; i ++) {
			if (dir) {
				factoryStage.RotateAround(Vector3.up, angle);
			} else {
				factoryStage.RotateAround(Vector3.up, angle * -1);
			}
		}
	}
	
	public void ResetStage() {
		movingStage.animation.Play("map_factory_stage");	
	}
	
	/// <summary>
	/// Copies each saved list (item id to level) into RobotSelection's enabled levels, so IsEnabled
	/// and getItemLevel reflect earlier purchases.
	/// </summary>
	private void ProcessSavedList() {
		Dictionary<int, int> list;
		list = mainScript.GetSavedList(IronSlaysMain.SavedType.BodyList);
		if (list != null && list.Count > 0) {
			foreach (KeyValuePair<int, int> pair in list) {
				selectScript.GetAttrBody(pair.Key).SetEnabledLevel(pair.Value);				
			}
		}
		
		list = mainScript.GetSavedList(IronSlaysMain.SavedType.BoosterList);
		if (list != null && list.Count > 0) {
			foreach (KeyValuePair<int, int> pair in list) {
				selectScript.GetAttrBooster(pair.Key).SetEnabledLevel(pair.Value);
			}
		}
		
		list = mainScript.GetSavedList(IronSlaysMain.SavedType.MainWeaponList);
		if (list != null && list.Count > 0) {
			foreach (KeyValuePair<int, int> pair in list) {
				selectScript.GetAttrMainWeapon(pair.Key).SetEnabledLevel(pair.Value);
			}
		}
		
		list = mainScript.GetSavedList(IronSlaysMain.SavedType.SubWeaponAList);
		if (list != null && list.Count > 0) {
			foreach (KeyValuePair<int, int> pair in list) {
				selectScript.GetAttrSubWeaponA(pair.Key).SetEnabledLevel(pair.Value);
			}
		}
		
		list = mainScript.GetSavedList(IronSlaysMain.SavedType.SubWeaponBList);
		if (list != null && list.Count > 0) {
			foreach (KeyValuePair<int, int> pair in list) {
				selectScript.GetAttrSubWeaponB(pair.Key).SetEnabledLevel(pair.Value);
			}
		}		
		
		list = mainScript.GetSavedList(IronSlaysMain.SavedType.CoreList);
		if (list != null && list.Count > 0) {
			foreach (KeyValuePair<int, int> pair in list) {
				selectScript.GetAttrCore(pair.Key).SetEnabledLevel(pair.Value);
			}
		}
	}
	
	public void SetBuyState(BuyState state) {
		buyState = state;
	}
	
	public BuyState GetBuyState() {
		return buyState;
	}
	
	/// <summary>
	/// Checks CanBuyOrUpgrade again, charges each required currency and records buyLv in the saved
	/// list. It then refreshes the counters, enables the item at its new level in RobotSelection,
	/// clears the prices and redraws. Item-mall items only send a store request; their effect
	/// arrives later through MsgProductPurchased.
	/// </summary>
	public void BuyItem() {
		int id = GetCurSelectionId();
		if (CanBuyOrUpgrade()) {
			int buyLv = getBuyItemLevel(id);
			if (buyLv > 0) {
				if (IsBuyItem(id, buyLv)) {
					//buy with money or enegy
					int reqMoney = BuyMoney(id, buyLv);
					int reqEnegy = BuyEnegy(id, buyLv);					
					if (reqMoney > 0 && mainScript.GetMoney() >= reqMoney) {
						mainScript.UpdateMoney(-reqMoney);
					}
					if (reqEnegy > 0 && mainScript.GetEnegy() >= reqEnegy) {
						mainScript.UpdateEnegy(-reqEnegy);
					}			
					
					//add to item list
					mainScript.AddToList(GetSavedType(), id, buyLv);
					
					//refresh money display
					moneyScript.UpdateNumber(mainScript.GetMoney());
					enegyScript.UpdateNumber(mainScript.GetEnegy());
					
					//update items in RobotSelection					
					selectScript.SetItemEnabled(chooseRobotState, id, buyLv);
					
					//refresh cost numbers
					costScript.UpdateNumber(-1);
					enegyCostScript.UpdateNumber(-1);
					
					//refresh selection slot again
					UpdateSelectionSlot();
				} else if (IsItemmallItem(id)) {
					PurchaseProduct(id);
				} else {
					Debug.Log("BuyItem: IsBuyitem fail");
				}
			} else {
				Debug.Log("BuyItem: wrong level");
			}
		} else {
			Debug.Log("BuyItem:  CanBuy fail");
		}
	}
	
	/// <summary>
	/// Saved list in IronSlaysMain for the current category, or Undefined when none is active.
	/// </summary>
	private IronSlaysMain.SavedType GetSavedType() {
		switch (chooseRobotState) {
		case ChooseRobotState.Body:
			return IronSlaysMain.SavedType.BodyList;
			
		case ChooseRobotState.Booster:
			return IronSlaysMain.SavedType.BoosterList;
			
		case ChooseRobotState.MainWeapon:
			return IronSlaysMain.SavedType.MainWeaponList;
			
		case ChooseRobotState.SubWeaponA:
			return IronSlaysMain.SavedType.SubWeaponAList;
			
		case ChooseRobotState.SubWeaponB:
			return IronSlaysMain.SavedType.SubWeaponBList;
			
		case ChooseRobotState.Core:			
			return IronSlaysMain.SavedType.CoreList;
			
		default:
			return IronSlaysMain.SavedType.Undefined;
		}		
	}
	
	/// <summary>
	/// Same mapping for an explicit state, so callers are not tied to the current category.
	/// </summary>
	public IronSlaysMain.SavedType GetSavedType(StartFactory.ChooseRobotState state) {
		switch (state) {
		case ChooseRobotState.Body:
			return IronSlaysMain.SavedType.BodyList;
			
		case ChooseRobotState.Booster:
			return IronSlaysMain.SavedType.BoosterList;
			
		case ChooseRobotState.MainWeapon:
			return IronSlaysMain.SavedType.MainWeaponList;
			
		case ChooseRobotState.SubWeaponA:	
			return IronSlaysMain.SavedType.SubWeaponAList;
			
		case ChooseRobotState.SubWeaponB:
			return IronSlaysMain.SavedType.SubWeaponBList;
			
		case ChooseRobotState.Core:
			return IronSlaysMain.SavedType.CoreList;
			
		default:
			return IronSlaysMain.SavedType.Undefined;
		}		
	}
	
	private void UpdateBar(ChooseRobotState state, int id) {
		switch (state) {
			case ChooseRobotState.Body:
				break;
			
			case ChooseRobotState.Booster:
				break;
				
			case ChooseRobotState.MainWeapon:
				break;
			
			case ChooseRobotState.SubWeaponA:
				break;
				
			case ChooseRobotState.SubWeaponB:				
				break;
			
			case ChooseRobotState.Core:
				break;			
		}
	}
	
	//set auto aim
	public void SetAutoAim(bool value) {		
		selectScript.SetAutoAim(value);
	}
	
	public bool GetAutoAim() {
		return selectScript.GetAutoAim();
	}
	
	/// <summary>
	/// Returns -1 when this object has no ItemMallManager, the id is negative, or the item-mall id
	/// falls outside itemmallArray.
	/// </summary>
	public int getItemMallId(int selectionId) {
		if (itemMallScript) {
			int itemMallId = -1;
			if (selectionId >= 0) {
				switch (chooseRobotState) {
				case ChooseRobotState.Body:
					itemMallId = selectScript.GetAttrBody(selectionId).itemMallId;
					break;
				
				case ChooseRobotState.Booster:
					itemMallId = selectScript.GetAttrBooster(selectionId).itemMallId;
					break;
					
				case ChooseRobotState.MainWeapon:
					itemMallId = selectScript.GetAttrMainWeapon(selectionId).itemMallId;
					break;
				
				case ChooseRobotState.SubWeaponA:
					itemMallId = selectScript.GetAttrSubWeaponA(selectionId).itemMallId;
					break;
					
				case ChooseRobotState.SubWeaponB:
					itemMallId = selectScript.GetAttrSubWeaponB(selectionId).itemMallId;
					break;
					
				case ChooseRobotState.Core:
					itemMallId = selectScript.GetAttrCore(selectionId).itemMallId;
					break;			
				}
			}
			
			if (itemMallId >= 0 && itemMallId < selectScript.itemmallArray.Length) {
				return itemMallId;
			} else {
				return -1;	
			}
		}
		
		return -1;
	}
	
	/// <summary>
	/// Builds the store identifier from ItemMallManager.productPrefix plus the entry's identifier
	/// and sends the purchase request. It returns true only when a request was actually sent.
	/// </summary>
	public bool PurchaseProduct(int id) {
		if (itemMallScript) {
			int itemMallId = -1;
			if (id >= 0) {
				itemMallId = getItemMallId(id);
				if (itemMallId >= 0 && itemMallId < selectScript.itemmallArray.Length) {					
					string prefix = ItemMallManager.productPrefix;
					RobotSelection.ItemMallProductProperty prop = selectScript.itemmallArray[itemMallId];	
					if (prop.requestProductIdentifier.Length > 0) {
						string productIdentifier = prefix + prop.requestProductIdentifier;
						Debug.Log("productionIdentifier: " + productIdentifier);
						itemMallScript.MsgRequestPurchase(productIdentifier);
						return true;
					} else {
						return false;	
					}
				} else {
					return false;	
				}
			} else {
				return false;	
			}
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// Input has the form "productId,qty". Input without a comma is ignored, and a qty that fails
	/// to parse becomes 0.
	/// </summary>
	public void MsgReceiptValidate(string productIdAndQty) {
		char[] seperator = ",".ToCharArray();
		string[] splitString = productIdAndQty.Split(seperator);
		if (splitString.Length >= 2) {
			int qty;
			int.TryParse(splitString[1], out qty);
			ProcessProductEffect(splitString[0], qty, true);
		}
	}
	
	/// <summary>
	/// Same parsing as the receipt callback, but for a finished purchase; it passes false as the
	/// receipt flag.
	/// </summary>
	public void MsgProductPurchased(string productIdAndQty) {
		char[] seperator = ",".ToCharArray();
		string[] splitString = productIdAndQty.Split(seperator);
		if (splitString.Length >= 2) {
			int qty;
			int.TryParse(splitString[1], out qty);
			ProcessProductEffect(splitString[0], qty, false);
		}
	}
	
	public void MsgProductRefunded(string productIdAndQty) {
	}
	
	/// <summary>
	/// Matches the two consumable products. Each grants a fixed amount whatever qty is, refreshes
	/// its counter and increments the item-mall count. Other identifiers have no effect.
	/// </summary>
	private void ProcessProductEffect(string productIdentifier, int qty, bool isValidateReceipt) {
		if (productIdentifier == (ItemMallManager.productPrefix + "money150000")) {
			mainScript.UpdateMoney(150000);
			moneyScript.UpdateNumber(IronSlaysMain.money);
			mainScript.UpdateItemmallCount();
		}
		if (productIdentifier == (ItemMallManager.productPrefix + "enegy15")) {
			mainScript.UpdateEnegy(15);
			mainScript.UpdateItemmallCount();
			enegyScript.UpdateNumber(IronSlaysMain.enegy);
		}		
	}
	
	/// <summary>
	/// Swaps the clip only when it differs, then Play restarts it from the beginning. An unknown
	/// type plays nothing.
	/// </summary>
	private void PlaySound(string type) {
		if (type == "Map") {
			if (audio) {
				if (audio.clip != audioMap) {
					audio.clip = audioMap;	
				}
				audio.Play();
			}		
		} else if (type == "Gear") {
			if (audio) {
				if (audio.clip != audioGear) {
					audio.clip = audioGear;	
				}
				audio.Play();
			}
		} else if (type == "MovingCam") {
			if (audio) {
				if (audio.clip != audioMovingCam) {
					audio.clip = audioMovingCam;	
				}
				audio.Play();
			}
		}
	}
	
	/// <summary>
	/// Jungle needs a saved stage of at least 1 and SeaBase a threshold of 10. FrontLine and any
	/// other value stay locked.
	/// </summary>
	public bool IsGameLevelUnlocked() {		
		switch (mapType) {
		default:
			return false;
		case ChooseMapType.Jungle:
			int jungleSaved = mainScript.getMapSavedStage(RobotSelection.AchMapType.Jungle);
			return jungleSaved >= 1;			
			
		case ChooseMapType.SeaBase:
			int seaSaved = mainScript.getMapSavedStage(RobotSelection.AchMapType.Jungle);
			return seaSaved >= 10;			
			
		case ChooseMapType.FrontLine:
			return false;
		}
	}
	
	/// <summary>
	/// Blocks entering a level while the item mall is busy.
	/// </summary>
	public bool CanLoadGameLevel() {
		if (!itemMallScript.GetShopIdle()) {
			return false;		
		}		
		return IsGameLevelUnlocked();
	}
	
	private void SetAchDisplayId(int id) {
		if (factoryState == FactoryState.Achievement) {
			curAchDisplayId = id;
			UpdateAchDisplaySlot();
		}
	}
	
	/// <summary>
	/// Wraps both ways: previous from index 0 jumps to the last achievement.
	/// </summary>
	private void SetCurAchDisplayId(bool next) {
		PlaySound("Gear");
		
		if (next) {
			if (curAchDisplayId + 1 < selectScript.GetAchievementArray().Length) {
				curAchDisplayId ++;
			} else {				
				curAchDisplayId = 0;
			}
		} else {
			if (curAchDisplayId - 1 >= 0 ) {
				curAchDisplayId --;
			} else {
				curAchDisplayId = selectScript.GetAchievementArray().Length - 1;
			}
		}

		UpdateAchDisplaySlot();
		
	}
	
	/// <summary>
	/// Builds a three-entry wrapping window; with 5 achievements and index 0 the slots get 4, 0, 1.
	/// It writes indices 0 to 2, so achDisplaySlots needs at least three entries.
	/// </summary>
	private void UpdateAchDisplaySlot() {		
		RobotSelection.AchievementProperty[] achArray = selectScript.GetAchievementArray();
		int[] slot = new int[achDisplaySlots.Length];
		slot[1] = curAchDisplayId;
		if (slot[1] - 1 < 0) {
			slot[0] = achArray.Length - 1;
		} else {
			slot[0] = slot[1] - 1;	
		}
		
		if (slot[1] + 1 >= achArray.Length) {
			slot[2] = 0;
		} else {
			slot[2] = curAchDisplayId + 1;	
		}
		
		for(int i = 0; i < achDisplaySlots.Length; i ++) {
			AchDisplaySlot display = achDisplaySlots[i].GetComponent("AchDisplaySlot") as AchDisplaySlot;
			if (display) {
				display.SetAchDisplay(slot[i]);
			}
		}
	}
	
	/// <summary>
	/// Returns null when the id is past the end of the achievement array.
	/// </summary>
	public RobotSelection.AchievementProperty GetAchievementProperty(int id) {
		RobotSelection.AchievementProperty[] achArray = selectScript.GetAchievementArray();
		if (id < achArray.Length) {
			return achArray[id];	
		} else {
			return null;	
		}
	}
	
	public bool GetAchieved(int id) {
		return mainScript.GetAchieved(id);
	}	
	
	/// <summary>
	/// Both store helpers below forward to ItemMallManager and do nothing when it is absent.
	/// </summary>
	public void restoreCompleteTransaction() {
		if (itemMallScript != null) {
			itemMallScript.MsgRestoreCompleteTransaction();	
		}
	}
	
	public void requestPurchase(string productIdentifier) {
		if (itemMallScript != null) {
			itemMallScript.MsgRequestPurchase(productIdentifier);	
		}
	}
}
