/*
 * Holds the inspector-set catalogue of robot parts (bodies, boosters, main and sub weapons, cores)
 * with the achievement and item-mall tables, and tracks which part of each kind the player has
 * picked. Each part keeps a 1-based enabledLevel that indexes its levelUpAttr array, so stats such
 * as slot count and speed come from the level the part is unlocked to. Selections are plain array
 * indices, with -1 meaning empty. SetSelectionId routes a ChooseRobotState to the matching setter,
 * and choosing a booster clears any sub-weapon and core picks its slot count cannot hold. Start
 * builds two lists that pair achievement or mall ids with the part they grant.
 */
using UnityEngine;
using System.Collections.Generic;

public class RobotSelection : MonoBehaviour
{
	// ------------------------ Staitc Members ------------------------ //
	public enum SpecIconType { Bullet, Direction, NA, Slot, Sword , Terrain };
	/// <summary>
	/// ShortSword is numbered 1, so MediumSword is 2 and LongSword is 3, and no member has the
	/// value 0.
	/// </summary>
	public enum SwordType { ShortSword = 1, MediumSword, LongSword };
	
	public enum AchType { KillCount, GameOver , PurchaseItemMall};
	/// <summary>
	/// Count closes each of these enums and equals the number of members before it; for example,
	/// AchMapType.Count is 4.
	/// </summary>
	public enum AchMapType { Any, Jungle, SeaBase, FrontLine, Count };
	public enum AchMethodType { Any, Gun, Sword, Bomb, Count };
	public enum AchTargetType { Any, Mob, Boss, Count };
	
	[System.Serializable]
	public class LevelUpAttr {
		public int power;
		public int armor;
		public int speed;
		/// <summary>
		/// Read through AttrBooster.getSlotCount, where it caps how many of sub weapon A, sub
		/// weapon B and core may stay selected.
		/// </summary>
		public int slot;
		/// <summary>
		/// Returned by AttrMainWeapon.getSwordLevel for the main weapon's current enabled level.
		/// </summary>
		public int swordLevel;
		// Buy requirement
		public int reqMoney;
		public int reqEnegy;
		
		public int weaponCdInc ;
		public int weaponCdUsage;
	}

	[System.Serializable]
	public class UnlockAttr {
		public bool unlocked;
		public Texture unlockTexture;
		public int reqRobotIndex;	// Index only
		public int reqRobotLevel;
	}

	[System.Serializable]
	public class SwordProperty {
		public GameObject sword;
		public int power;
		public float attackRange;
	}

	[System.Serializable]
	public class GunAttrProperty {
		public int power;
		public float freq;
		public float coolDownInc;
		public float coolDownUsage;
		public float angle;
		public int bulletNum;
	}
		
	[System.Serializable]
	public class AttrBody {
		public Texture[] textures;
		public Texture subTitleTexture;
		public GameObject displayBody;
		public GameObject body;
		/// <summary>
		/// This is the 1-based level the part is unlocked to. At 0 or below, getLevelUpAttr returns
		/// null, and the stat getters fall back to 0.
		/// </summary>
		public int enabledLevel;
		public UnlockAttr unlockAttr;
		public LevelUpAttr[] levelUpAttr;
		/// <summary>
		/// -1 means no achievement grants this part. A value of 0 or above puts the part in the
		/// list built by SetSpecialItemList, and itemMallId works the same way.
		/// </summary>
		public int achievementId = -1;
		public int itemMallId = -1;
		
		public GameObject GetDisplay() {
			return displayBody;
		}
		public void SetEnabledLevel(int level) {
			enabledLevel = level;
		}
		/// <summary>
		/// Maps a 1-based level to its array row: with three rows, level 3 returns levelUpAttr[2],
		/// while level 0 or level 4 returns null. Every part class repeats this same lookup.
		/// </summary>
		public LevelUpAttr getLevelUpAttr(int level) {
			if(level > 0 && levelUpAttr.Length >= level) {
				return levelUpAttr[level - 1];
			} else {
				return null;
			}
		}
	}
	
	[System.Serializable]
	public class AttrBooster {
		public Texture[] textures;
		public Texture subTitleTexture;
		public GameObject booster;
		public Booster.BoosterType type;
		public int enabledLevel;
		public LevelUpAttr[] levelUpAttr;
		public int achievementId = -1;
		public int itemMallId = -1;
		
		public GameObject GetDisplay() {
			return booster;
		}
		public void SetEnabledLevel(int level) {
			enabledLevel = level;
		}
		/// <summary>
		/// Uses the booster's own enabledLevel, so a booster at level 0, or at a level beyond its
		/// array, reports 0 slots.
		/// </summary>
		public int getSlotCount() {
			LevelUpAttr tempAttr = getLevelUpAttr(enabledLevel);
			if(tempAttr != null) {
				return tempAttr.slot;
			} else {
				return 0;
			}
		}
		public int getSpeed() {
			LevelUpAttr tempAttr = getLevelUpAttr(enabledLevel);
			if(tempAttr != null) {
				return tempAttr.speed;
			} else {
				return 0;
			}
		}
		public LevelUpAttr getLevelUpAttr(int level) {
			if(level > 0 && levelUpAttr.Length >= level) {
				return levelUpAttr[level - 1];
			} else {
				return null;
			}
		}
	}
	
	[System.Serializable]
	public class AttrMainWeapon {
		public Texture[] textures;
		public Texture subTitleTexture;
		public Texture changeGunBtnTexture;
		public GameObject gun;
		public GunAttrProperty gunProperty;
		public SwordProperty[] swordProperty;
		public Gun.GunType type1;
		public SwordType type2;
		public int enabledLevel;
		public LevelUpAttr[] levelUpAttr;
		public int achievementId = -1;
		public int itemMallId = -1;
		
		public GameObject GetDisplay() {
			return gun;
		}
		public void SetEnabledLevel(int level) {
			enabledLevel = level;
		}
		public int getSwordLevel() {
			LevelUpAttr temp = getLevelUpAttr(enabledLevel);
			if(temp != null) {
				return temp.swordLevel;
			} else {
				return 0;
			}
		}
		/// <summary>
		/// Unlike getLevelUpAttr, an out-of-range enabledLevel does not give null but falls back to
		/// the first entry; for example, enabledLevel 0 returns swordProperty[0], the same as level
		/// 1.
		/// </summary>
		public SwordProperty getSwordProperty() {
			if(enabledLevel > 0 && swordProperty.Length >= enabledLevel) {
				return swordProperty[enabledLevel - 1];
			} else {
				return swordProperty[0];
			}
		}
		public LevelUpAttr getLevelUpAttr(int level) {
			if(level > 0 && levelUpAttr.Length >= level) {
				return levelUpAttr[level - 1];
			} else {
				return null;
			}
		}
	}
	
	[System.Serializable]
	public class AttrSubWeaponA {
		public Texture[] textures;
		public Texture subTitleTexture;
		public GameObject subWeapon;
		public GunAttrProperty gunProperty;
		public Gun.GunType type1;
		public Gun.GunDir type2;
		public int enabledLevel;
		public LevelUpAttr[] levelUpAttr;
		public int achievementId = -1;
		public int itemMallId = -1;
		
		public GameObject GetDisplay() {
			return subWeapon;
		}
		public void SetEnabledLevel(int level) {
			enabledLevel = level;
		}
		public LevelUpAttr getLevelUpAttr(int level) {
			if(level > 0 && levelUpAttr.Length >= level) {
				return levelUpAttr[level - 1];
			} else {
				return null;
			}
		}
	}
	
	[System.Serializable]
	public class AttrSubWeaponB {
		public Texture[] textures;
		public Texture subTitleTexture;
		public GameObject subWeapon;
		public GunAttrProperty gunProperty;
		public Gun.GunType type1;
		public Gun.GunDir type2;
		public int enabledLevel;
		public LevelUpAttr[] levelUpAttr;
		public int achievementId = -1;
		public int itemMallId = -1;
		
		public GameObject GetDisplay() {
			return subWeapon;
		}
		public void SetEnabledLevel(int level) {
			enabledLevel = level;
		}
		public LevelUpAttr getLevelUpAttr(int level) {
			if(level > 0 && levelUpAttr.Length >= level) {
				return levelUpAttr[level - 1];
			} else {
				return null;
			}
		}
	}
	
	[System.Serializable]
	public class AttrCore {
		public Texture[] textures;
		public Texture subTitleTexture;
		public int enabledLevel;
		public LevelUpAttr[] levelUpAttr;
		public int achievementId = -1;
		public int itemMallId = -1;
		
		/// <summary>
		/// A core has no display object, so this returns null, unlike the other part kinds.
		/// </summary>
		public GameObject GetDisplay() {
			return null;
		}
		public void SetEnabledLevel(int level) {
			enabledLevel = level;
		}
		public LevelUpAttr getLevelUpAttr(int level) {
			if(level > 0 && levelUpAttr.Length >= level) {
				return levelUpAttr[level - 1];
			} else {
				return null;
			}
		}
	}
	
	[System.Serializable]
	public class SpecIcon {
		public SpecIconType specIconType;
		public Texture[] textures;
	}
	[System.Serializable]
	public class AchievementProperty {
		public AchType type;
		public AchMapType map;
		public AchMethodType method;
		public AchTargetType target;
		public int counter ;
		public int timer;
		public Texture icon;
		public Texture desc;
		public Texture descPara;
		public int rewardMoney ;
		// 统一管理，由AchievementList管理确切的chievementIdentifier对象
		public string gameCenterAchievementIdentifier ;
	}
	[System.Serializable]
	public class ItemMallProductProperty {
		public string requestProductIdentifier;
		public string requestProductTitle;
		public float requestProductPrice = 0.99f;
		public bool requestProductIsConsumable ;
	}
	
	// ------------------------ Impl ------------------------ //
	#region Public Members
	// Choosable Item
	public bool isTest;
	/// <summary>
	/// Each listed type can be resolved to its textures through GetSpecIcon.
	/// </summary>
	public SpecIconType[] bodySpecIcons;
	public SpecIconType[] boosterSpecIcons;
	public SpecIconType[] mainWeaponSpecIcons;
	public SpecIconType[] subWeaponASpecIcons;
	public SpecIconType[] subWeaponBSpecIcons;
	public SpecIconType[] coreSpecIcons;
	
	// Special icon displyed to indicate paritcular speciality
	public SpecIcon[] specIconArray;
	/// <summary>
	/// The selection fields such as bodyId and boosterId index into these catalogue arrays, and
	/// GetAttr* returns the entry for an id.
	/// </summary>
	public AttrBody[] attrBodyArray;
	public AttrBooster[] attrBoosterArray;
	public AttrMainWeapon[] attrMainWeaponArray;
	public AttrSubWeaponA[] attrSubWeaponAArray;
	public AttrSubWeaponB[] attrSubWeaponBArray;
	public AttrCore[] attrCoreArray;
	// 成就列表
	public AchievementProperty[] achievementArray ;
	public ItemMallProductProperty[] itemmallArray ;
	#endregion
	
	#region Private Members	
	// Choosen Item
	private int bodyId;
	private int boosterId;
	private int mainWeaponId;
	private int subWeaponAId;
	private int subWeaponBId;
	private int coreId;
	
	private bool autoAim = true;	// if auto aim clostest enemy
	// 记录玩家选择的建图Map类型
	private StartFactory.ChooseMapType mapType ;
	// 保存所有的SpecialItem
	private List<SpecialItem> achItemList;
	private List<SpecialItem> mallItemList;
	#endregion
	
	// ------------------------ Unity member function ------------------------ //
	void Awake () {
	}
	
	void Start () {
		// Fills the achievement and mall lists from the inspector arrays, so GetAchItemList and
		// GetMallItemList return null until this has run.
		SetSpecialItemList();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	// ------------------------ Function ------------------------ //
	public AttrBooster[] GetAttrBoosters() {
		return attrBoosterArray;
	}
	
	/// <summary>
	/// Bounds-checked lookup: an id below 0, or at or past the array length, gives null instead of
	/// throwing. SetBoosterId relies on this to treat -1 as no booster.
	/// </summary>
	public AttrBooster GetAttrBooster(int id) {
		if(id >= 0 && attrBoosterArray.Length > id) {
			return attrBoosterArray[id];
		} else {
			return null;
		}
	}
	
	public AttrBody[] GetAttrBodies() {
		return attrBodyArray;
	}
	
	public AttrBody GetAttrBody(int id) {
		if(id >= 0 && attrBodyArray.Length > id) {
			return attrBodyArray[id];
		} else {
			return null;
		}
	}
	
	public AttrMainWeapon[] GetAttrMainWeapons() {
		return attrMainWeaponArray;
	}
	
	public AttrMainWeapon GetAttrMainWeapon(int id) {
		if(id >= 0 && attrMainWeaponArray.Length > id) {
			return attrMainWeaponArray[id];
		} else {
			return null;
		}
	}
	
	public AttrSubWeaponA[] GetAttrSubWeaponAs() {
		return attrSubWeaponAArray;
	}
	
	public AttrSubWeaponA GetAttrSubWeaponA(int id) {
		if(id >= 0 && attrSubWeaponAArray.Length > id) {
			return attrSubWeaponAArray[id];
		} else {
			return null;
		}
	}
	
	public AttrSubWeaponB[] GetAttrSubWeaponBs() {
		return attrSubWeaponBArray;
	}
	
	public AttrSubWeaponB GetAttrSubWeaponB(int id) {
		if(id >= 0 && attrSubWeaponBArray.Length > id) {
			return attrSubWeaponBArray[id];
		} else {
			return null;
		}
	}
	
	public AttrCore[] GetAttrCores() {
		return attrCoreArray;
	}
	
	public AttrCore GetAttrCore(int id) {
		if(id >= 0 && attrCoreArray.Length > id) {
			return attrCoreArray[id];
		} else {
			return null;
		}
	}
	
	public SpecIcon[] GetSpecIcons() {
		return specIconArray;
	}
	
	public int GetBodyId() {
		return bodyId;
	}
	
	public void SetBodyId(int id) {
		bodyId = id;
	}
	
	public int GetBoosterId() {
		return boosterId;
	}
	
	/// <summary>
	/// Changing the booster trims later slots to fit its slot count by setting them to -1: 0 slots
	/// clears sub weapon A, sub weapon B and core; 1 keeps only A; 2 keeps A and B; 3 or more keeps
	/// all three. For example, picking a 2-slot booster while core 4 is selected sets the core to
	/// -1.
	/// </summary>
	public void SetBoosterId(int id) {
		boosterId = id;
		
		AttrBooster temp = GetAttrBooster(boosterId);
		if(temp != null) {
			if(temp.getSlotCount() <= 0) {
				if(GetSubWeaponAId() >= 0) {
					SetSubWeaponAId(-1);
				}
				if(GetSubWeaponBId() >= 0) {
					SetSubWeaponBId(-1);
				}
				if(GetCoreId() >= 0) {
					SetCoreId(-1);
				}
			} else if(temp.getSlotCount() == 1) {
				if(GetSubWeaponBId() >= 0) {
					SetSubWeaponBId(-1);
				}
				if(GetCoreId() >= 0) {
					SetCoreId(-1);
				}
			} else if(temp.getSlotCount() == 2) {
				if(GetCoreId() >= 0) {
					SetCoreId(-1);
				}
			}
		} else {
			// Reached for -1 or any id with no booster entry, so all three dependent slots are
			// cleared.
			SetSubWeaponAId(-1);
			SetSubWeaponBId(-1);
			SetCoreId(-1);
		}
	}
	
	public int GetMainWeaponId() {
		return mainWeaponId;
	}
	
	public void SetMainWeaponId(int id) {
		mainWeaponId = id;
	}
	
	public int GetSubWeaponAId() {
		return subWeaponAId;
	}
	
	public void SetSubWeaponAId(int id) {
		subWeaponAId = id;
	}
	
	public int GetSubWeaponBId() {
		return subWeaponBId;
	}
	
	public void SetSubWeaponBId(int id) {
		subWeaponBId = id;
	}
	
	public int GetCoreId() {
		return coreId;
	}
	
	public void SetCoreId(int id) {
		coreId = id;
	}
	
	/// <summary>
	/// Goes through the setters rather than the fields, so a Booster choice also applies the slot
	/// trimming in SetBoosterId. States without a case are ignored.
	/// </summary>
	public void SetSelectionId(StartFactory.ChooseRobotState chooseRobotState, int id) {		
		switch(chooseRobotState) {
		case StartFactory.ChooseRobotState.Body:
			SetBodyId(id);
			break;
		case StartFactory.ChooseRobotState.Booster:
			SetBoosterId(id);
			break;
		case StartFactory.ChooseRobotState.MainWeapon:
			SetMainWeaponId(id);
			break;
		case StartFactory.ChooseRobotState.SubWeaponA:
			SetSubWeaponAId(id);
			break;
		case StartFactory.ChooseRobotState.SubWeaponB:
			SetSubWeaponBId(id);
			break;
		case StartFactory.ChooseRobotState.Core:
			SetCoreId(id);
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Reads the fields directly and returns -1 for any state without a slot, such as Undefined.
	/// </summary>
	public int GetSelectionId(StartFactory.ChooseRobotState chooseRobotState) {		
		switch(chooseRobotState) {
		case StartFactory.ChooseRobotState.Body:
			return bodyId;
		case StartFactory.ChooseRobotState.Booster:
			return boosterId;
		case StartFactory.ChooseRobotState.MainWeapon:
			return mainWeaponId;
		case StartFactory.ChooseRobotState.SubWeaponA:
			return subWeaponAId;
		case StartFactory.ChooseRobotState.SubWeaponB:
			return subWeaponBId;
		case StartFactory.ChooseRobotState.Core:
			return coreId;
		default:
			return -1;
		}
	}
	
	/// <summary>
	/// Linear search that returns the first entry of the given type, or null if none matches. Any
	/// later entries of the same type are never returned.
	/// </summary>
	public SpecIcon GetSpecIcon(SpecIconType type) {
		foreach(SpecIcon tempSpecIcon in specIconArray) {
			if(tempSpecIcon.specIconType == type) {
				return tempSpecIcon;
			}
		}
		
		return null;
	}
	
	public AchievementProperty GetAchievement(int id) {
		// Returns null when id is at or past the end of achievementArray.
		return achievementArray.Length > id ? achievementArray[id] : null ;
	}
	
	public bool GetAutoAim() {
		return autoAim;
	}
	
	public void SetAutoAim(bool value) {
		autoAim = value;
	}
	
	public StartFactory.ChooseMapType GetMapType() {
		return mapType;
	}
	
	public void SetMapType(StartFactory.ChooseMapType type) {
		mapType = type ;
	}
	
	public AchievementProperty[] GetAchievementArray() {
		return achievementArray ;
	}
	
	// 设置物品可用到指定等级
	public void SetItemEnabled(StartFactory.ChooseRobotState state, int id, int level) {
		if(id >= 0) {
			switch(state) {
			case StartFactory.ChooseRobotState.Body:
				if(id < GetAttrBodies().Length) {
					GetAttrBody(id).SetEnabledLevel(level);
				}
				break;
			case StartFactory.ChooseRobotState.Booster:
				if(id < GetAttrBoosters().Length) {
					GetAttrBooster(id).SetEnabledLevel(level);
				}
				break;
			case StartFactory.ChooseRobotState.MainWeapon:
				if(id < GetAttrMainWeapons().Length) {
					GetAttrMainWeapon(id).SetEnabledLevel(level);
				}
				break;
			case StartFactory.ChooseRobotState.SubWeaponA:
				if(id < GetAttrSubWeaponAs().Length) {
					GetAttrSubWeaponA(id).SetEnabledLevel(level);
				}
				break;
			case StartFactory.ChooseRobotState.SubWeaponB:
				if(id < GetAttrSubWeaponBs().Length) {
					GetAttrSubWeaponB(id).SetEnabledLevel(level);
				}
				break;
			case StartFactory.ChooseRobotState.Core:
				if(id < GetAttrCores().Length) {
					GetAttrCore(id).SetEnabledLevel(level);
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Scans the catalogues in a fixed order (body, booster, main weapon, sub A, sub B, core). It
	/// adds one SpecialItem for each part with achievementId &gt;= 0 and one for each part with
	/// itemMallId &gt;= 0, so a part can appear in both lists. For example, body 2 with
	/// achievementId 5 becomes SpecialItem(5, BodyList, 2). The lists are recreated on each call,
	/// not appended to.
	/// </summary>
	private void SetSpecialItemList() {
		// 初始化
		achItemList = new List<SpecialItem>();
		mallItemList = new List<SpecialItem>();
		// 查询有成就的Item
		for(int i = 0; i < attrBodyArray.Length; ++i) {
			if(attrBodyArray[i].achievementId >= 0) {
				SpecialItem tmp = new SpecialItem(attrBodyArray[i].achievementId, IronSlaysMain.SavedType.BodyList, i);
				achItemList.Add(tmp) ;
			}
			if(attrBodyArray[i].itemMallId >= 0) {
				SpecialItem tmp = new SpecialItem(attrBodyArray[i].itemMallId, IronSlaysMain.SavedType.BodyList, i);
				mallItemList.Add(tmp) ;
			}
		}
		for(int i = 0; i < attrBoosterArray.Length; ++i) {
			if(attrBoosterArray[i].achievementId >= 0) {
				SpecialItem tmp = new SpecialItem(attrBoosterArray[i].achievementId, IronSlaysMain.SavedType.BoosterList, i);
				achItemList.Add(tmp) ;
			}	
			if(attrBoosterArray[i].itemMallId >= 0) {
				SpecialItem tmp = new SpecialItem(attrBoosterArray[i].itemMallId, IronSlaysMain.SavedType.BoosterList, i);
				mallItemList.Add(tmp) ;
			}
		}
		for(int i = 0; i < attrMainWeaponArray.Length; ++i) {
			if(attrMainWeaponArray[i].achievementId >= 0) {
				SpecialItem tmp = new SpecialItem(attrMainWeaponArray[i].achievementId, IronSlaysMain.SavedType.MainWeaponList, i);
				achItemList.Add(tmp) ;
			}	
			if(attrMainWeaponArray[i].itemMallId >= 0) {
				SpecialItem tmp = new SpecialItem(attrMainWeaponArray[i].itemMallId, IronSlaysMain.SavedType.MainWeaponList, i);
				mallItemList.Add(tmp) ;
			}
		}
		for(int i = 0; i < attrSubWeaponAArray.Length; ++i) {
			if(attrSubWeaponAArray[i].achievementId >= 0) {
				SpecialItem tmp = new SpecialItem(attrSubWeaponAArray[i].achievementId, IronSlaysMain.SavedType.SubWeaponAList, i);
				achItemList.Add(tmp) ;
			}	
			if(attrSubWeaponAArray[i].itemMallId >= 0) {
				SpecialItem tmp = new SpecialItem(attrSubWeaponAArray[i].itemMallId, IronSlaysMain.SavedType.SubWeaponAList, i);
				mallItemList.Add(tmp) ;
			}			
		}
		for(int i = 0; i < attrSubWeaponBArray.Length; ++i) {
			if(attrSubWeaponBArray[i].achievementId >= 0) {
				SpecialItem tmp = new SpecialItem(attrSubWeaponBArray[i].achievementId, IronSlaysMain.SavedType.SubWeaponBList, i);
				achItemList.Add(tmp) ;
			}	
			if(attrSubWeaponBArray[i].itemMallId >= 0) {
				SpecialItem tmp = new SpecialItem(attrSubWeaponBArray[i].itemMallId, IronSlaysMain.SavedType.SubWeaponBList, i);
				mallItemList.Add(tmp) ;
			}			
		}
		for(int i = 0; i < attrCoreArray.Length; ++i) {
			if(attrCoreArray[i].achievementId >= 0) {
				SpecialItem tmp = new SpecialItem(attrCoreArray[i].achievementId, IronSlaysMain.SavedType.CoreList, i);
				achItemList.Add(tmp) ;
			}	
			if(attrCoreArray[i].itemMallId >= 0) {
				SpecialItem tmp = new SpecialItem(attrCoreArray[i].itemMallId, IronSlaysMain.SavedType.CoreList, i);
				mallItemList.Add(tmp) ;
			}			
		}
	}
	
	public List<SpecialItem> GetAchItemList() {
		return achItemList ;
	}
	
	public List<SpecialItem> GetMallItemList() {
		return mallItemList ;
	}
	
	// 根据SavedType返回RobotState
	public StartFactory.ChooseRobotState GetRobotState(IronSlaysMain.SavedType type) {
		switch(type) {
		case IronSlaysMain.SavedType.BodyList:
			return StartFactory.ChooseRobotState.Body ;
		case IronSlaysMain.SavedType.BoosterList:
			return StartFactory.ChooseRobotState.Booster ;
		case IronSlaysMain.SavedType.MainWeaponList:
			return StartFactory.ChooseRobotState.MainWeapon ;
		case IronSlaysMain.SavedType.SubWeaponAList:
			return StartFactory.ChooseRobotState.SubWeaponA ;
		case IronSlaysMain.SavedType.SubWeaponBList:
			return StartFactory.ChooseRobotState.SubWeaponB ;
		case IronSlaysMain.SavedType.CoreList:
			return StartFactory.ChooseRobotState.Core ;
		default:
			break ;
		}
		return StartFactory.ChooseRobotState.Undefined ;
	}
	
	/// <summary>
	/// Writes all six ids straight to the fields, so the slot trimming in SetBoosterId does not run
	/// and the saved values are kept as given.
	/// </summary>
	public void LoadSavedEquip(int sBodyId, int sBoosterId, int sMainWeaponId, int sSubWeaponAId, int sSubWeaponBId, int sCoreId) {
		bodyId = sBodyId;
		boosterId = sBoosterId;
		mainWeaponId = sMainWeaponId;
		subWeaponAId = sSubWeaponAId;
		subWeaponBId = sSubWeaponBId;
		coreId = sCoreId;
	}
	
	/// <summary>
	/// Raises every part whose enabledLevel is 0 or below to level 1 and leaves higher levels as
	/// they are.
	/// </summary>
	private void SetAllItemEnabled() {
		foreach(AttrBody tempBody in attrBodyArray) {
			if(tempBody.enabledLevel <= 0) {
				tempBody.enabledLevel = 1;
			}
		}
		foreach(AttrBooster tempBooster in attrBoosterArray) {
			if(tempBooster.enabledLevel <= 0) {
				tempBooster.enabledLevel = 1;
			}
		}
		foreach(AttrMainWeapon tempWeapon in attrMainWeaponArray) {
			if(tempWeapon.enabledLevel <= 0) {
				tempWeapon.enabledLevel = 1;
			}
		}
		foreach(AttrSubWeaponA tempSubWeaponA in attrSubWeaponAArray) {
			if(tempSubWeaponA.enabledLevel <= 0) {
				tempSubWeaponA.enabledLevel = 1;
			}
		}
		foreach(AttrSubWeaponB tempSubWeaponB in attrSubWeaponBArray) {
			if(tempSubWeaponB.enabledLevel <= 0) {
				tempSubWeaponB.enabledLevel = 1;
			}
		}
		foreach(AttrCore tempCore in attrCoreArray) {
			if(tempCore.enabledLevel <= 0) {
				tempCore.enabledLevel = 1;
			}
		}
	}
	
	/// <summary>
	/// Links a part to what grants it: id is the achievement or mall id, depending on which list
	/// holds the item; state names the catalogue; and itemId is the index into that catalogue.
	/// </summary>
	public class SpecialItem {
		public int id ;
		public IronSlaysMain.SavedType state ;
		public int itemId ;
		public SpecialItem(int num, IronSlaysMain.SavedType robotState, int item) {
			id = num ;
			state = robotState ;
			itemId = item ;
		}
	}
	
}
