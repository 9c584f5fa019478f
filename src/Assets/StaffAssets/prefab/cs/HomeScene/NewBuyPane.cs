/*
 * Drives the robot factory's buy/upgrade confirm pane. Update watches StartFactory and opens the
 * pane when the factory is choosing a robot part and its buy state is BuyConfirm. It fills the
 * pane once per opening, with the level-1 buy layout when CanBuy holds and the upgrade layout
 * otherwise. Attribute numbers and costs come from RobotSelection's LevelUpAttr for the part type
 * and selection id the factory reports. OK buys through the factory when CanBuyOrUpgrade allows;
 * OK, Back or a change of factory state closes the pane and resets the buy state to Undefined.
 */
using UnityEngine;

public class NewBuyPane : MonoBehaviour {
	
	/// <summary>
	/// Caption images for the attribute rows, indexed as the setters use them: 0 armor, 1 power, 2
	/// speed, 3 slot, 4 sword level, 5 level. It needs at least six entries.
	/// </summary>
	public Texture[] labelTexture;
	
	private StartFactory factoryScript;
	private RobotSelection selectScript;
	private GUITextureButton buyButton;
	private GUITextureButton backButton;
	
	private GUITexture labelSlot1;
	private GUITexture labelSlot2;
	private GUITexture labelSlot3;
	
	/// <summary>
	/// Markers beside the next-level column, one per row; levelUp1 follows whether a next level
	/// exists, and the others are enabled by each part type's case.
	/// </summary>
	private GUITexture levelUp1;
	private GUITexture levelUp2;
	private GUITexture levelUp3;
	
	/// <summary>
	/// For row n, column 1 holds the current or level-1 value and column 2 the next-level value.
	/// attrNum1_1 is never hidden by these methods, so row 1 always shows.
	/// </summary>
	private DisplayNumbers attrNum1_1;
	private DisplayNumbers attrNum1_2;
	private DisplayNumbers attrNum2_1;
	private DisplayNumbers attrNum2_2;
	private DisplayNumbers attrNum3_1;
	private DisplayNumbers attrNum3_2;
	
	private DisplayNumbers moneyCost;
	private DisplayNumbers enegyCost;
	
	private GameObject buyConfirmLabel;
	private GameObject upgradeConfirmLabel;
	private GameObject levelAttrLabel;
	
	/// <summary>
	/// True while the pane is shown, so Update builds the layout once on opening and not every
	/// frame.
	/// </summary>
	private bool display;	
	
	// Use this for initialization
	void Start () {
		// Requires scene objects named StartFactory and RobotSelection and children with exactly
		// these names.
		GameObject robotsFactory = GameObject.Find("StartFactory");
		factoryScript = robotsFactory.GetComponent("StartFactory") as StartFactory;
		selectScript = GameObject.Find("RobotSelection").GetComponent<RobotSelection>();
		
		buyButton = transform.Find("OKButton").gameObject.GetComponent<GUITextureButton>();
		backButton = transform.Find("BackButton").gameObject.GetComponent<GUITextureButton>();
		
		// Both buttons share one handler, which acts on the button name string.
		buyButton.buttonEventHandler += OnButtonClick;
		backButton.buttonEventHandler += OnButtonClick;
		
		labelSlot1 = transform.Find("LabelSlot1").GetComponent<GUITexture>();
		labelSlot2 = transform.Find("LabelSlot2").GetComponent<GUITexture>();
		labelSlot3 = transform.Find("LabelSlot3").GetComponent<GUITexture>();
		
		levelUp1 = transform.Find("LevelUp1").GetComponent<GUITexture>();
		levelUp2 = transform.Find("LevelUp2").GetComponent<GUITexture>();
		levelUp3 = transform.Find("LevelUp3").GetComponent<GUITexture>();
		
		attrNum1_1 = transform.Find("attrNum1-1").GetComponent<DisplayNumbers>();
		attrNum1_2 = transform.Find("attrNum1-2").GetComponent<DisplayNumbers>();
		
		attrNum2_1 = transform.Find("attrNum2-1").GetComponent<DisplayNumbers>();
		attrNum2_2 = transform.Find("attrNum2-2").GetComponent<DisplayNumbers>();
		
		attrNum3_1 = transform.Find("attrNum3-1").GetComponent<DisplayNumbers>();
		attrNum3_2 = transform.Find("attrNum3-2").GetComponent<DisplayNumbers>();
		
		moneyCost = transform.Find("MoneyCost").GetComponent<DisplayNumbers>();
		enegyCost = transform.Find("EnegyCost").GetComponent<DisplayNumbers>();
		
		buyConfirmLabel = transform.Find("BuyConfirmLabel").gameObject;
		upgradeConfirmLabel = transform.Find("UpgradeConfirmLabel").gameObject;
		levelAttrLabel = transform.Find("LevelAttrLabel").gameObject;
		
		setDisplay(false);
	}
	
	// Update is called once per frame
	void Update () {
		// The pane belongs only to ChooseRobot with a defined part type; outside that, an open
		// pane closes through the Back path, which also resets the factory's buy state.
		if(factoryScript.GetFactoryState() == StartFactory.FactoryState.ChooseRobot 
			&& factoryScript.GetChooseRobotState() != StartFactory.ChooseRobotState.Undefined) {
			// In BuyConfirm, CanBuy picks the buy layout and its absence the upgrade layout. Both
			// are built only on the frame the pane opens, so a change of CanBuy while the pane is
			// open does not rebuild it.
			if(factoryScript.GetBuyState() == StartFactory.BuyState.BuyConfirm && factoryScript.CanBuy()) {
				if(!display) {
					setDisplay(true);
					setBuyState();
				}
			} else if(factoryScript.GetBuyState() == StartFactory.BuyState.BuyConfirm) {
				if(!display) {
					setDisplay(true);
					setUpgradeState();
				}
			} else {
				// Any other buy state closes an open pane.
				if(display) {
					OnButtonClick("Back");
				}
			}
			
		} else {

			if(display) {
				OnButtonClick("Back");
			}		
		}
	}
	
	private void OnButtonClick (string buttonName) {
		// OK buys only if CanBuyOrUpgrade still holds at click time. Setting the buy state to
		// Undefined means the next Update finds no BuyConfirm and leaves the pane closed rather
		// than reopening it.
		if(buttonName == "OK") {
			if(factoryScript.CanBuyOrUpgrade()) {
				factoryScript.BuyItem();
			}
			setDisplay(false);
			factoryScript.SetBuyState(StartFactory.BuyState.Undefined);
		}
		else if(buttonName == "Back") {
			setDisplay(false);
			factoryScript.SetBuyState(StartFactory.BuyState.Undefined);
		}
	}
	
	private void setDisplay(bool display) {
		// SetActiveRecursively toggles the pane and all its children, then the root is switched
		// back on so this script keeps receiving Update and can reopen the pane; only the children
		// actually hide.
		gameObject.SetActiveRecursively(display);
		gameObject.active = true;
		this.display = display;
	}
	
	/// <summary>
	/// Lays out a first purchase: every value comes from level 1 of the selected part, and the rows
	/// and captions the part type does not use stay hidden.
	/// </summary>
	private void setBuyState() {
		
		int attrPow = -1;       //  must be num
		int attrArmor = -1;		//	must be num
		int attrSpeed = -1;     //  must be num
		int attrLevel = -1;   
		int attrSlot = -1;      
		
		int moneyCostNum = 0;
		int enegyCostNum = 0;
		
		RobotSelection.LevelUpAttr levelUpByType = null;
		
		buyButton.Touched(false);
		backButton.Touched(false);
		
		// Starts from the smallest layout (one row, no markers); each case below enables what its
		// part type uses.
		levelUp1.gameObject.active = false;
		levelUp2.gameObject.active = false;
		levelUp3.gameObject.active = false;

		labelSlot2.gameObject.active = false;
		labelSlot3.gameObject.active = false;
		
		attrNum1_2.hide();
		attrNum2_1.hide();
		attrNum2_2.hide();
		attrNum3_1.hide();
		attrNum3_2.hide();
		
		int selectionId = factoryScript.GetCurSelectionId();
		
		//首次购买级别为1
		
		int firstBuyLevel = 1  ;              
		
		// Rows per part type are Body armor/power/speed, Booster speed/slot, MainWeapon
		// power/sword level, SubWeaponA and SubWeaponB power and the level itself (1 here), and
		// Core armor/power. Except for Booster, each case reads only when selectionId is below
		// attrBodyArray's length; otherwise the extra rows stay hidden and the costs show 0.
		switch(factoryScript.GetChooseRobotState()) {
			//处理初始购买数据
			
			case StartFactory.ChooseRobotState.Body:
			if(selectScript.attrBodyArray.Length > selectionId) {
				levelUpByType = selectScript.GetAttrBody(selectionId).getLevelUpAttr(firstBuyLevel);
				attrPow = levelUpByType.power;
				attrArmor = levelUpByType.armor;
				attrSpeed = levelUpByType.speed;
				moneyCostNum = levelUpByType.reqMoney;
				enegyCostNum = levelUpByType.reqEnegy;
				attrNum2_1.show();
				attrNum3_1.show();
				attrNum1_1.UpdateNumber(attrArmor);
				attrNum2_1.UpdateNumber(attrPow);
				attrNum3_1.UpdateNumber(attrSpeed);
				labelSlot1.texture = labelTexture[0];
				labelSlot2.gameObject.active = true;
				labelSlot2.texture = labelTexture[1];
				labelSlot3.gameObject.active = true;
				labelSlot3.texture = labelTexture[2];			
			}
			break;
			case StartFactory.ChooseRobotState.Booster:
				levelUpByType = selectScript.GetAttrBooster(selectionId).getLevelUpAttr(firstBuyLevel);
				moneyCostNum = levelUpByType.reqMoney;
				enegyCostNum = levelUpByType.reqEnegy;
				attrSlot = levelUpByType.slot;
				attrSpeed = levelUpByType.speed;
				attrNum2_1.show();
				attrNum1_1.UpdateNumber(attrSpeed);
				attrNum2_1.UpdateNumber(attrSlot);
				labelSlot1.texture = labelTexture[2];
				labelSlot2.gameObject.active = true;
				labelSlot2.texture = labelTexture[3];
			break;
			case StartFactory.ChooseRobotState.MainWeapon:
			if(selectScript.attrBodyArray.Length > selectionId) {	
				levelUpByType = selectScript.GetAttrMainWeapon(selectionId).getLevelUpAttr(firstBuyLevel);
				attrPow = levelUpByType.power;
				attrLevel = levelUpByType.swordLevel;
				moneyCostNum = levelUpByType.reqMoney;
				enegyCostNum = levelUpByType.reqEnegy;
				attrNum2_1.show();
				attrNum1_1.UpdateNumber(attrPow);
				attrNum2_1.UpdateNumber(attrLevel);
				labelSlot1.texture = labelTexture[1];
				labelSlot2.gameObject.active = true;
				labelSlot2.texture = labelTexture[4];			
			}
			break;
			case StartFactory.ChooseRobotState.SubWeaponA:
			if(selectScript.attrBodyArray.Length > selectionId) {
				levelUpByType = selectScript.GetAttrSubWeaponA(selectionId).getLevelUpAttr(firstBuyLevel);
				attrPow = levelUpByType.power;
				moneyCostNum = levelUpByType.reqMoney;
				enegyCostNum = levelUpByType.reqEnegy;
				attrNum2_1.show();
				attrNum1_1.UpdateNumber(attrPow);
				attrNum2_1.UpdateNumber(firstBuyLevel);
				labelSlot1.texture = labelTexture[1];
				labelSlot2.gameObject.active = true;
				labelSlot2.texture = labelTexture[5];			
			}
			break;
			case StartFactory.ChooseRobotState.SubWeaponB:
			if(selectScript.attrBodyArray.Length > selectionId) {
				levelUpByType = selectScript.GetAttrSubWeaponB(selectionId).getLevelUpAttr(firstBuyLevel);
				attrPow = levelUpByType.power;
				moneyCostNum = levelUpByType.reqMoney;
				enegyCostNum = levelUpByType.reqEnegy;
				attrNum2_1.show();
				attrNum1_1.UpdateNumber(attrPow);
				attrNum2_1.UpdateNumber(firstBuyLevel);
				labelSlot1.texture = labelTexture[1];
				labelSlot2.gameObject.active = true;
				labelSlot2.texture = labelTexture[5];			
			}
			break;
			case StartFactory.ChooseRobotState.Core:
			if(selectScript.attrBodyArray.Length > selectionId) {
				levelUpByType = selectScript.GetAttrCore(selectionId).getLevelUpAttr(firstBuyLevel);
				attrPow = levelUpByType.power;
				attrArmor = levelUpByType.armor;
				moneyCostNum = levelUpByType.reqMoney;
				enegyCostNum = levelUpByType.reqEnegy;
				attrNum2_1.show();
				attrNum1_1.UpdateNumber(attrArmor);
				attrNum2_1.UpdateNumber(attrPow);
				labelSlot1.texture = labelTexture[0];
				labelSlot2.gameObject.active = true;
				labelSlot2.texture = labelTexture[1];
			}
			break;
			default:break;
		}
		
		// Costs of zero or below are displayed as 0, which is also what shows when no case set
		// them.
		moneyCost.UpdateNumber(moneyCostNum > 0 ? moneyCostNum : 0 );
		enegyCost.UpdateNumber(enegyCostNum > 0 ? enegyCostNum : 0 );
		
		// setDisplay(true) enabled every child, so the labels that do not belong to the buy layout
		// are switched off here.
		upgradeConfirmLabel.active = false;
		levelAttrLabel.active = false;
		
	}
	
	/// <summary>
	/// Lays out an upgrade: column 1 shows the item at its current level, and column 2, with its
	/// markers and the costs, shows the level from getBuyItemLevel. At max level, the next-level
	/// column, its marker and the costs are hidden, and levelAttrLabel replaces
	/// upgradeConfirmLabel.
	/// </summary>
	private void setUpgradeState() {
		
		int attrPow = -1;       //  must be num
		int attrArmor = -1;		//	must be num
		int attrSpeed = -1;     //  must be num
		int attrLevel = -1;   
		int attrSlot = -1;      
		
		int moneyCostNum = 0;
		int enegyCostNum = 0;
		
		RobotSelection.LevelUpAttr levelUpByType = null;
		
		buyButton.Touched(false);
		backButton.Touched(false);
		
		levelUp2.gameObject.active = false;
		levelUp3.gameObject.active = false;
		
		labelSlot2.gameObject.active = false;
		labelSlot3.gameObject.active = false;
		
		attrNum2_1.hide();
		attrNum3_1.hide();
		
		attrNum2_2.hide();
		attrNum3_2.hide();
		
		//升级属性展示和按钮状态由是否有下一级别决定
		
		int selectionId = factoryScript.GetCurSelectionId();
		
		int buyLevel = factoryScript.getBuyItemLevel(selectionId);
		
		int currentLevel = factoryScript.getItemLevel(selectionId);
		
		bool hasNextLevel = factoryScript.isItemHasNextLevel(selectionId);
		
		levelAttrLabel.active = hasNextLevel?false:true;
		upgradeConfirmLabel.active = hasNextLevel?true:false;
		levelUp1.gameObject.active = hasNextLevel?true:false;
		//升级属性展示不需要到级别MAX
		if (!hasNextLevel) {
			attrNum1_2.hide();
			moneyCost.hide();
			enegyCost.hide();
		}

		// With a next level, the loop covers currentLevel..buyLevel. For current 2 and buyLevel 3,
		// level 2 fills column 1 and level 3 fills column 2 and the costs; with a wider gap, each
		// level below buyLevel overwrites column 1 and the last one stays. Without a next level,
		// it runs once, at currentLevel. The for has no braces, so its whole body is the switch.
		int showLevelLimit = hasNextLevel?buyLevel:currentLevel;

		//buyLevel为已经购买的最大等级
		for(int level=currentLevel; level<=showLevelLimit;level++)
		switch(factoryScript.GetChooseRobotState()) {
			
			case StartFactory.ChooseRobotState.Body:
			if(selectScript.attrBodyArray.Length > selectionId) {
				levelUpByType = selectScript.GetAttrBody(selectionId).getLevelUpAttr(level);
				attrPow = levelUpByType.power;
				attrArmor = levelUpByType.armor;
				attrSpeed = levelUpByType.speed;
				
				// A level below buyLevel fills the current column and a level equal to it fills
				// the upgrade column; a level past buyLevel matches neither branch.
				if (level < buyLevel) {
					//attributes for current user
					attrNum2_1.show();
					attrNum3_1.show();
					attrNum1_1.UpdateNumber(attrArmor);
					attrNum2_1.UpdateNumber(attrPow);
					attrNum3_1.UpdateNumber(attrSpeed);
					labelSlot1.texture = labelTexture[0];
					labelSlot2.gameObject.active = true;
					labelSlot2.texture = labelTexture[1];
					labelSlot3.gameObject.active = true;
					labelSlot3.texture = labelTexture[2];
				} else if (level == buyLevel) {
					//attributes when user clicks upgrade
					moneyCostNum = levelUpByType.reqMoney;
					enegyCostNum = levelUpByType.reqEnegy;
					levelUp2.gameObject.active = true;
					levelUp3.gameObject.active = true;
					attrNum2_2.show();
					attrNum3_2.show();
					attrNum1_2.UpdateNumber(attrArmor);
					attrNum2_2.UpdateNumber(attrPow);
					attrNum3_2.UpdateNumber(attrSpeed);
				}			
			}
			break;
			case StartFactory.ChooseRobotState.Booster:
				levelUpByType = selectScript.GetAttrBooster(selectionId).getLevelUpAttr(level);
				attrSpeed = levelUpByType.speed;
				attrSlot = levelUpByType.slot;
				
				if (level < buyLevel) {
					//attributes for current user
					attrNum2_1.show();
					attrNum1_1.UpdateNumber(attrSpeed);
					attrNum2_1.UpdateNumber(attrSlot);
					labelSlot1.texture = labelTexture[2];
					labelSlot2.gameObject.active = true;
					labelSlot2.texture = labelTexture[3];
				} else if (level == buyLevel) {
					//attributes when user clicks upgrade
					moneyCostNum = levelUpByType.reqMoney;
					enegyCostNum = levelUpByType.reqEnegy;
					levelUp2.gameObject.active = true;
					attrNum2_2.show();
					attrNum1_2.UpdateNumber(attrSpeed);
					attrNum2_2.UpdateNumber(attrSlot);
				}
				
			break;
			case StartFactory.ChooseRobotState.MainWeapon:
			if(selectScript.attrBodyArray.Length > selectionId) {	
				levelUpByType = selectScript.GetAttrMainWeapon(selectionId).getLevelUpAttr(level);
				attrPow = levelUpByType.power;
				attrLevel = levelUpByType.swordLevel;
				
				if (level < buyLevel) {
					//attributes for current user
					attrNum2_1.show();
					attrNum1_1.UpdateNumber(attrPow);
					attrNum2_1.UpdateNumber(attrLevel);
					labelSlot1.texture = labelTexture[1];
					labelSlot2.gameObject.active = true;
					labelSlot2.texture = labelTexture[4];
				} else if (level == buyLevel) {
					//attributes when user clicks upgrade
					moneyCostNum = levelUpByType.reqMoney;
					enegyCostNum = levelUpByType.reqEnegy;
					levelUp2.gameObject.active = true;
					attrNum2_2.show();
					attrNum1_2.UpdateNumber(attrPow);
					attrNum2_2.UpdateNumber(attrLevel);
				}			
			}
			break;
			case StartFactory.ChooseRobotState.SubWeaponA:
			if(selectScript.attrBodyArray.Length > selectionId) {
				levelUpByType = selectScript.GetAttrSubWeaponA(selectionId).getLevelUpAttr(level);
				attrPow = levelUpByType.power;
				
				if (level < buyLevel) {
					//attributes for current user
					attrNum2_1.show();
					attrNum1_1.UpdateNumber(attrPow);
					// Row 2 shows the loop's level number itself rather than a LevelUpAttr field.
					attrNum2_1.UpdateNumber(level);
					labelSlot1.texture = labelTexture[1];
					labelSlot2.gameObject.active = true;
					labelSlot2.texture = labelTexture[5];
				} else if (level == buyLevel) {
					//attributes when user clicks upgrade
					moneyCostNum = levelUpByType.reqMoney;
					enegyCostNum = levelUpByType.reqEnegy;
					levelUp2.gameObject.active = true;
					attrNum2_2.show();
					attrNum1_2.UpdateNumber(attrPow);
					attrNum2_2.UpdateNumber(level);
				}			
			}
			break;
			case StartFactory.ChooseRobotState.SubWeaponB:
			if(selectScript.attrBodyArray.Length > selectionId) {
				levelUpByType = selectScript.GetAttrSubWeaponB(selectionId).getLevelUpAttr(level);
				attrPow = levelUpByType.power;
				if (level < buyLevel) {
					//attributes for current user
					attrNum2_1.show();
					attrNum1_1.UpdateNumber(attrPow);
					attrNum2_1.UpdateNumber(level);
					labelSlot1.texture = labelTexture[1];
					labelSlot2.gameObject.active = true;
					labelSlot2.texture = labelTexture[5];
				} else if (level == buyLevel) {
					//attributes when user clicks upgrade
					moneyCostNum = levelUpByType.reqMoney;
					enegyCostNum = levelUpByType.reqEnegy;
					levelUp2.gameObject.active = true;
					attrNum2_2.show();
					attrNum1_2.UpdateNumber(attrPow);
					attrNum2_2.UpdateNumber(level);
				}			
			}
			break;
			case StartFactory.ChooseRobotState.Core:
			if(selectScript.attrBodyArray.Length > selectionId) {
				levelUpByType = selectScript.GetAttrCore(selectionId).getLevelUpAttr(level);
				attrPow = levelUpByType.power;
				attrArmor = levelUpByType.armor;
				
				if (level < buyLevel) {
					//attributes for current user
					attrNum2_1.show();
					attrNum1_1.UpdateNumber(attrArmor);
					attrNum2_1.UpdateNumber(attrPow);
					labelSlot1.texture = labelTexture[0];
					labelSlot2.gameObject.active = true;
					labelSlot2.texture = labelTexture[1];
				} else if (level == buyLevel) {
					//attributes when user clicks upgrade
					moneyCostNum = levelUpByType.reqMoney;
					enegyCostNum = levelUpByType.reqEnegy;
					levelUp2.gameObject.active = true;
					attrNum2_2.show();
					attrNum1_2.UpdateNumber(attrArmor);
					attrNum2_2.UpdateNumber(attrPow);
				}			
			}
			break;
			default:break;
		}
		
		// Only the pass where level equals buyLevel sets the costs, so when the loop never reaches
		// buyLevel they show 0.
		moneyCost.UpdateNumber(moneyCostNum > 0 ? moneyCostNum : 0 );
		enegyCost.UpdateNumber(enegyCostNum > 0 ? enegyCostNum : 0 );
		
		// The upgrade layout switches off buyConfirmLabel, which setDisplay(true) had enabled.
		buyConfirmLabel.active = false;
	}
}
