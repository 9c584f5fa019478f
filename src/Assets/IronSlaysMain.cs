/*
 * Keeps one persistent game-wide record in PlayerPrefs: money, energy, per-map stage progress,
 * kill and combo statistics, owned items with their levels, equipped item ids and unlocked
 * achievements. The data is stored as two delimited text records, each paired with a hex HMAC-MD5
 * checksum. Awake either loads both records, when loadData is set, or starts a fresh game and
 * writes both. Update re-saves the main record every 20 seconds while saveData is set. Gameplay
 * code reports kills, combos, game overs, stage clears and purchases through the Update* methods.
 * These feed CheckAchievement, which grants newly met achievements with their reward items and
 * money, and posts scores to Game Center unless isLite is set.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

public class IronSlaysMain : MonoBehaviour {

	/// <summary>
	/// When set, Awake tries LoadGame first and only starts a new game if that returns false.
	/// </summary>
	public bool loadData;
	/// <summary>
	/// Enables the timed save of the main record in Update; the item record is not saved by this
	/// timer.
	/// </summary>
	public bool saveData;

	/// <summary>
	/// Written into the header of both records and passed to generateHmackey; loading accepts
	/// headers from 1 up to this value.
	/// </summary>
	static int SAVE_VERSION = 2;
	/// <summary>
	/// Static, so the lite override in Awake changes the cap for every caller for the rest of the
	/// process. UpdateMoney and UpdateScore clamp to it.
	/// </summary>
	public static int MAX_MONEY = 9999999;
	/// <summary>
	/// Upper bound for the gameOverCount and itemmallCount increments.
	/// </summary>
	public static int MAX_COUNTER = 9999999;
	public static int MAX_ENEGY = 999;
	/// <summary>
	/// money and enegy are static, so every instance and any other class reading them share one
	/// value; only LoadGame and the new-game path in Awake reset them.
	/// </summary>
	public static int money;
	public static int enegy;
	
	/// <summary>
	/// achievements is not read or written by any code in this class.
	/// </summary>
	bool[] achievements = null;
	
	public GameObject displayObject = null;
	/// <summary>
	/// Each saved list maps an item id to its level. SaveItems writes them as id:level pairs, and
	/// LoadItems re-adds only pairs with id &gt;= 0 and level &gt; 0.
	/// </summary>
	Dictionary<int,int> bodySavedList;
	Dictionary<int,int> boosterSavedList;
	Dictionary<int,int> mainWeaponSavedList;
	Dictionary<int,int> subWeaponASavedList;
	Dictionary<int,int> subWeaponBSavedList;
	Dictionary<int,int> coreSavedList;
	/// <summary>
	/// Keys are indexes into RobotSelection's achievement array. Having a key means the achievement
	/// is unlocked, and CheckAchievement skips it from then on.
	/// </summary>
	Dictionary<int,int> achievementSavedList;
	/// <summary>
	/// Keys 0 to 2 are the map type minus 1. Values start at 1 and go up to maxStage through
	/// UpdateGameFinished. They are saved in the main record, not the item record.
	/// </summary>
	Dictionary<int,int> mapStageSavedList;
	/// <summary>
	/// Cap for mapStageSavedList values; UpdateGameFinished stops advancing a map once it reaches
	/// this stage.
	/// </summary>
	public int maxStage = 30;

	// statistics
	int[,,] killCount;
	/// <summary>
	/// Best combo seen per map, indexed by map type minus 1; only UpdateComboHitRecord raises it.
	/// </summary>
	int[] comboHitCount;
	// (lv1)jungle  (lv2)seabase  (lv3)frontline
	// (x1)shoot   (x2)melee    (x3)bomb
	// (y1)mob   (y2)boss
	int gameOverCount = 0;
	int itemmallCount = 0;

	/// <summary>
	/// Stays Empty until Awake loads or creates a game; SaveGame refuses to write while it is
	/// Empty.
	/// </summary>
	Guid gameUid = Guid.Empty;

	/// <summary>
	/// Time of the last timed save; a value of zero also makes Update save on its next frame.
	/// </summary>
	float lastSaveTime = 0.0f;
	bool loaded = false;
	bool loadedItem = false; 

	// display achievement
	float displayStartTime = 0f;
	GameObject displayAchDesc = null;
	GameObject displayAchIcon = null;
	GameObject displayAchBg = null;
		
	// game center 
	string[] leaderboardIdentifiers = { ItemMallManager.productPrefix + "totalscore", // totalScore
		ItemMallManager.productPrefix + "01junglescore",ItemMallManager.productPrefix + "02seabasescore",ItemMallManager.productPrefix + "03frontlinescore", // leaderboard - auto
		ItemMallManager.productPrefix + "01junglescore.manual",ItemMallManager.productPrefix + "02seabasescore.manual",ItemMallManager.productPrefix + "03frontlinescore.manual"}; // leaderboard - manual

	/// <summary>
	/// Stays false in the lite build; otherwise it is set from the Game Center availability check
	/// in Start.
	/// </summary>
	bool gameCenterAvailable = false;
	/// <summary>
	/// gInitTest carries the authenticated state across instances and scene loads, so a later Start
	/// skips authentication once a check has returned true.
	/// </summary>
	bool initTest = false;
	static bool gInitTest = false;
	/// <summary>
	/// Lite mode lowers MAX_MONEY in Awake and turns off Game Center, leaderboard reports and
	/// achievement checks.
	/// </summary>
	public static bool isLite = false;

	public static bool isGameOvered = false;

	// remember saved equip from saved file
	int subWeaponAId = -1;
	/// <summary>
	/// Equipped ids per slot: -1 marks an empty sub weapon or core slot, while body, booster and
	/// main weapon start at 0. They are written as the last field of the item record.
	/// </summary>
	int subWeaponBId = -1;
	int coreId = -1;
	int bodyId;
	int boosterId;
	int mainWeaponId;

	/// <summary>
	/// Throttles achievement checks triggered by kills and combos to at most one every 18 seconds.
	/// </summary>
	float lastCheckAchievementTime = 0f;

	/// <summary>
	/// Selects one of the seven saved lists in GetSavedList and AddToList. Undefined or any other
	/// value gives null from GetSavedList and is ignored by AddToList.
	/// </summary>
	public enum SavedType {
		Undefined = -1,
		BodyList = 0,
		BoosterList,
		MainWeaponList,
		SubWeaponAList,
		SubWeaponBList,
		CoreList,
		AchievementList
	};
	
	/// <summary>
	/// Creates every list before loading because LoadGame writes stage entries and LoadItems adds
	/// into the item lists; reversing this order would hit null dictionaries.
	/// </summary>
	void Awake() {
		// The lite cap must be set before any money is loaded or changed; a loaded value above
		// 20000 is kept until the next clamp in UpdateMoney or UpdateScore.
		if (isLite) {
		  MAX_MONEY = 20000;
		}
		bodySavedList = new Dictionary<int,int>();
		boosterSavedList = new Dictionary<int,int>();
		mainWeaponSavedList = new Dictionary<int,int>();
		subWeaponASavedList = new Dictionary<int,int>();
		subWeaponBSavedList = new Dictionary<int,int>();
		coreSavedList = new Dictionary<int,int>();
		achievementSavedList = new Dictionary<int,int>();
		mapStageSavedList = new Dictionary<int,int>();
		// Pre-seeds all three maps at stage 1 so that SaveGame and getMapSavedStage find every key
		// even when no save exists.
		for (int i = 0, icount = 3; i < icount; i++) {
			mapStageSavedList[i] = 1;
		}

		// Keeps this object across scene loads so the statistics, lists and money persist for the
		// whole session.
		DontDestroyOnLoad(gameObject);

		// statistics
		int jCount = 3;
		int mCount = 3;
		int tCount = 2;
		// Indexed [map, method, target]: 3 maps, 3 kill methods (shoot, melee, bomb) and 2 target
		// kinds (mob, boss), matching the legend above.
		killCount = new int[jCount,mCount,tCount];

		// combo
		comboHitCount = new int[jCount];
		
		// save object
		if (loadData && LoadGame())
		{
			// GetLoaded reports this; it depends only on the main record, since LoadGame does not
			// check the result of LoadItems.
			loaded = true;
		} else
		{
			// A new uid lets SaveGame write. The new game starts with 2000 money and 3 energy,
			// while all statistics stay zero from the arrays just created.
			gameUid = Guid.NewGuid();
			money = 2000;
			enegy = 3;

			// new game
			GameObject gObject = GameObject.FindWithTag("RobotSelection");
			if (gObject) {
				RobotSelection rs = gObject.GetComponent("RobotSelection") as RobotSelection;
				if (rs) {
					// Passes the equip fields at their starting values (0 for body, booster and
					// main weapon, -1 for the sub weapons and core).
					rs.LoadSavedEquip(bodyId, boosterId, mainWeaponId, subWeaponAId, subWeaponBId, coreId);
				}
			}

			// Writes both records now, so the next launch finds a save even if saveData is off.
			SaveGame();
			SaveItems();
		}
	}
	
	void Start () {
		// login game center
		initTest = gInitTest;
 		if (isLite) {
			gameCenterAvailable = false;
			
		} else {
			gameCenterAvailable = GameCenterBinding.isGameCenterAvailable();
			// Only the authentication result read right after the request is stored. If it is
			// still false, the next Start tries again.
			if (gameCenterAvailable && !initTest) {
				GameCenterBinding.authenticateLocalPlayer();
				initTest = GameCenterBinding.isPlayerAuthenticated();
				gInitTest = initTest;
			}
		}

		// Starts both timers from now, so the first timed save and the first throttled achievement
		// check wait their full intervals.
		lastSaveTime = Time.time;
		lastCheckAchievementTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		if (!loadedItem) {
			loadedItem = true;
		}
		
		// save game info
		if (saveData) {
			// With saveData on, saves the main record about every 20 seconds, e.g. last save at
			// 40.0 means the next one happens on the first frame with Time.time >= 60.0.
			if (Time.time >= (lastSaveTime + 20f) || lastSaveTime == 0f) {
				SaveGame();
				lastSaveTime = Time.time;
			}
		}
	}
	
	// SAVE/LOAD FUNCTIONS
	byte[] generateHmackey(int saveVersion) {
		// Builds the 64-byte HMAC key from an 8-byte seed, where each later byte derives from the
		// byte eight positions earlier. SaveGame and the loaders must call this with the same
		// version to get matching checksums.
		byte[] bytes = new byte[64];
		// key seed placeholder
		bytes[0] = 0;
		bytes[1] = 0;
		bytes[2] = 0;
		bytes[3] = 0;
		bytes[4] = 0;
		bytes[5] = 0;
		bytes[6] = 0;
		bytes[7] = 0;
		// Version 1 fills only every eighth byte after the seed; version 2 fills every byte and
		// then mixes each one further.
		if (saveVersion <= 1) {
			for (int i = 8; i < 64; i+=8) {
				// The branch keeps the step inside one byte: smaller values are increased and
				// larger ones are wrapped down by subtraction.
				if (bytes[i - 8] < (255-17)) {
					bytes[i] = (byte)(bytes[i - 8] + (5+12) + 1);
				} else {
					bytes[i] = (byte)(bytes[i - 8] - (255-17));
				}
			}
		} else {
			for (int i = 8; i < 64; i++) {
				if (bytes[i - 8] < (255-17)) {
					bytes[i] = (byte)(bytes[i - 8] + 5 + 12+1);
				} else {
					bytes[i] = (byte)(bytes[i - 8] - (255-17));
				}
				// Version 2 only: XORs each new byte with the byte seven positions back, which is
				// a seed byte for the first few indexes and an already finished byte after that,
				// plus a constant.
				bytes[i] = (byte)(bytes[i] ^ ((bytes[i - 7])) ^ 0x0C);
			}
			bytes[63] |= 0x01;
		}
		return bytes;
	}
	
	/// <summary>
	/// Writes the main record as
	/// "irver,&lt;version&gt;;&lt;uid&gt;;&lt;money&gt;;&lt;enegy&gt;;&lt;stage0&gt;,&lt;stage1&gt;,&lt;stage2&gt;;",
	/// then three kill groups,
	/// "&lt;combo0&gt;,&lt;combo1&gt;,&lt;combo2&gt;;&lt;gameOver&gt;;&lt;itemmall&gt;". That makes
	/// 11 ';'-separated fields, read back in the same order by LoadGame.
	/// </summary>
	bool SaveGame()
	{
		if (gameUid.Equals(Guid.Empty)) {
			Debug.Log("save game ignored on unitialized game");
			return false;
		}
		
		StringBuilder sb = new StringBuilder(512);
		sb.Append("irver,");
		sb.Append(SAVE_VERSION);
		sb.Append(";");
		// The key comes from the same version that goes into the header, so LoadGame can rebuild
		// it from the stored text.
		byte[] bytes = generateHmackey(SAVE_VERSION);
		// game uid
		sb.Append(gameUid);
		
		sb.Append(";");
		// build data
		sb.Append(money);
		sb.Append(";");
		sb.Append(enegy);
		sb.Append(";");
		// map record
		for (int i = 0; i < 3; i++) {
			sb.Append(mapStageSavedList[i]);
			if (i < 2) {
				sb.Append(",");
			}
		}
		sb.Append(";");
		// Each map group holds six counts in method-major order: shoot mob, shoot boss, melee mob,
		// melee boss, bomb mob, bomb boss.
		for (int imap = 0; imap < 3; imap++) {
			//jungle[map,method,target]
			sb.Append(killCount[imap,0,0]);
			sb.Append(",");
			sb.Append(killCount[imap,0,1]);
			sb.Append(",");
			sb.Append(killCount[imap,1,0]);
			sb.Append(",");
			sb.Append(killCount[imap,1,1]);
			sb.Append(",");
			sb.Append(killCount[imap,2,0]);
			sb.Append(",");
			sb.Append(killCount[imap,2,1]);
			sb.Append(";");
		}
		// combo hit
		for (int i = 0; i < 3; i++) {
			sb.Append(comboHitCount[i]);
			if (i < 2) {
				sb.Append(",");
			} else {
				sb.Append(";");
			}
		}
		// gameover
		sb.Append(gameOverCount);
		sb.Append(";");
		sb.Append(itemmallCount);
		
		// The checksum covers the exact stored string, header included, so any change to the
		// stored text no longer matches when loaded.
		string line = sb.ToString();
		PlayerPrefs.SetString("IrMain", line);
		HMACMD5 keyedHashMd5 = new HMACMD5(bytes);
		ASCIIEncoding encode = new ASCIIEncoding();
		byte[] computed_hash = keyedHashMd5.ComputeHash(encode.GetBytes(line));
		// Formats the 16-byte HMAC-MD5 as 32 lowercase hex digits; the loaders compare with
		// case-sensitive Equals, so every formatter must produce the same digits.
		string checksum = string.Format ("{0:x2}{1:x2}{2:x2}{3:x2}{4:x2}{5:x2}{6:x2}{7:x2}{8:x2}{9:x2}{10:x2}{11:x2}{12:x2}{13:x2}{14:x2}{15:x2}", 
		                                 computed_hash[0], computed_hash[1], computed_hash[2], computed_hash[3],
		                                 computed_hash[4], computed_hash[5], computed_hash[6], computed_hash[7],
		                                 computed_hash[8], computed_hash[9], computed_hash[10], computed_hash[11],
		                                 computed_hash[12], computed_hash[13], computed_hash[14], computed_hash[15]);
		
		PlayerPrefs.SetString("IrMainChecksum", checksum);
		return true;
	}
	
	bool SaveShop()
	{
		return false;
	}
	
	/// <summary>
	/// Parses the main record into locals and assigns the fields only after every field has been
	/// read. Map stages are the exception: they go straight into mapStageSavedList while parsing.
	/// Returns false on a missing record, bad header, unknown version, checksum mismatch or
	/// malformed field. Awake then starts a new game and overwrites both stored records.
	/// </summary>
	bool LoadGame()
	{
		string line = PlayerPrefs.GetString("IrMain");
		string checksum = PlayerPrefs.GetString("IrMainChecksum");
		
		// Both the record and its checksum must be present.
		if (string.IsNullOrEmpty(line) || string.IsNullOrEmpty(checksum))
		{
			Debug.Log("no save");
			return false;
		}
		if (!line.StartsWith("irver")) {
			Debug.Log("loadgame fail bad header:" + line);
			return false;
		}
		char[] sepRec = ";".ToCharArray();
		char[] sepNn = ",".ToCharArray();
	
		// Splits on ';' into at most 14 parts, so fields past that count stay joined in the last
		// part.
		string[] recs = line.Split(sepRec,14);
		int curPos = 0;
		string[] nums;
		int saveVersion = 0;
		Guid savedUid = Guid.Empty;
		int savedMoney = 0;
		int savedEnegy = 0;
		int[,,] savedKillCount;
		int[] savedComboHitCount;
		int savedGameOverCount = 0;
		int savedItemmallCount = 0;
		int jCount = 3;
		int mCount = 3;
		int tCount = 2;
		savedKillCount = new int[jCount,mCount,tCount];
		savedComboHitCount = new int[jCount];

		try {
			if (curPos >= recs.Length) throw new IndexOutOfRangeException("missing version");
			nums = recs[curPos].Split(sepNn);
			if (nums.Length < 2) throw new IndexOutOfRangeException("incomplete version");
			// A non-numeric version leaves saveVersion at 0, and the range check then rejects it.
			Int32.TryParse(nums[1], out saveVersion);
			if (saveVersion < 1 || saveVersion > SAVE_VERSION) return false;
			curPos += 1;
			// Rebuilds the key for the stored version, so a version-1 record is checked with the
			// version-1 key while its fields are read in the same layout.
			byte[] bytes = generateHmackey(saveVersion);
			HMACMD5 keyedHashMd5 = new HMACMD5(bytes);
			ASCIIEncoding encode = new ASCIIEncoding();
			byte[] computed_hash = keyedHashMd5.ComputeHash(encode.GetBytes(line));
			string checksum2 = string.Format ("{0:x2}{1:x2}{2:x2}{3:x2}{4:x2}{5:x2}{6:x2}{7:x2}{8:x2}{9:x2}{10:x2}{11:x2}{12:x2}{13:x2}{14:x2}{15:x2}", 
											 computed_hash[0], computed_hash[1], computed_hash[2], computed_hash[3],
											 computed_hash[4], computed_hash[5], computed_hash[6], computed_hash[7],
											 computed_hash[8], computed_hash[9], computed_hash[10], computed_hash[11],
											 computed_hash[12], computed_hash[13], computed_hash[14], computed_hash[15]);
		
			// A mismatch returns false without logging.
			if (!checksum.Equals(checksum2)) {
				return false;
			}

			if (curPos >= recs.Length) throw new IndexOutOfRangeException("missing gameuid");
			// The Guid constructor throws FormatException on malformed text, which the general
			// handler below turns into a false result.
			savedUid = new Guid(recs[curPos]);
			curPos += 1;
			
			if (curPos >= recs.Length) throw new IndexOutOfRangeException("missing money");
			// A field that does not parse leaves the value at 0 without failing the load.
			Int32.TryParse(recs[curPos], out savedMoney);
			curPos += 1;
			
			if (curPos >= recs.Length) throw new IndexOutOfRangeException("missing enegy");
			Int32.TryParse(recs[curPos], out savedEnegy);
			curPos += 1;
			
			if (curPos >= recs.Length) throw new IndexOutOfRangeException("missing map stage record");
			nums = recs[curPos].Split(sepNn);
			if (nums.Length < 3) throw new IndexOutOfRangeException("miss map stage record");
			// Copies every parsed entry, e.g. "3,1,7" sets maps 0, 1 and 2 to stages 3, 1 and 7; a
			// non-numeric entry becomes stage 0.
			for (int i = 0; i < nums.Length; i++) {
				int stageTmp = 0;
				Int32.TryParse(nums[i], out stageTmp);
				mapStageSavedList[i] = stageTmp;
			}
			curPos += 1;

			for (int imap = 0; imap < 3; imap++) {
				// The map index is cast to the map enum only to name the map in the error message.
				if (curPos >= recs.Length) throw new IndexOutOfRangeException("missing " + (RobotSelection.AchMapType)imap + " record");
				nums = recs[curPos].Split(sepNn);
				if (nums.Length < 6) throw new IndexOutOfRangeException("miss " + (RobotSelection.AchMapType)imap + " killing record");
				//jungle[map,method,target]
				int tmpRec = 0;
				Int32.TryParse(nums[0], out tmpRec);
				savedKillCount[imap,0,0] = tmpRec;
				Int32.TryParse(nums[1], out tmpRec);
				savedKillCount[imap,0,1] = tmpRec;
				Int32.TryParse(nums[2], out tmpRec);
				savedKillCount[imap,1,0] = tmpRec;
				Int32.TryParse(nums[3], out tmpRec);
				savedKillCount[imap,1,1] = tmpRec;
				Int32.TryParse(nums[4], out tmpRec);
				savedKillCount[imap,2,0] = tmpRec;
				Int32.TryParse(nums[5], out tmpRec);
				savedKillCount[imap,2,1] = tmpRec;
				curPos += 1;
			}
			
			if (curPos >= recs.Length) throw new IndexOutOfRangeException("missing combo hit record");
			nums = recs[curPos].Split(sepNn);
			int tmp = 0;
			// Reads three combo values in map order, matching the combo field SaveGame writes.
			Int32.TryParse(nums[0], out tmp);
			savedComboHitCount[0] = tmp;
			Int32.TryParse(nums[1], out tmp);
			savedComboHitCount[1] = tmp;
			Int32.TryParse(nums[2], out tmp);
			savedComboHitCount[2] = tmp;
			curPos += 1;
			
			if (curPos >= recs.Length) throw new IndexOutOfRangeException("missing gameOverCount");
			Int32.TryParse(recs[curPos], out savedGameOverCount);
			curPos += 1;
			if (curPos >= recs.Length) throw new IndexOutOfRangeException("missing itemmallCount");
			Int32.TryParse(recs[curPos], out savedItemmallCount);
		} catch (IndexOutOfRangeException e) {
			if (!string.IsNullOrEmpty(e.Message)) {
			  Debug.Log("loadgame fail IndexOutOfRangeException:" + e.Message);
			} else {
			  Debug.Log("loadgame fail IndexOutOfRangeException2:" + e.ToString());
			}
			return false;
		} catch (Exception e) {
			if (!string.IsNullOrEmpty(e.Message)) {
			  Debug.Log("loadgame fail Exception:" + e.Message);
			} else {
			  Debug.Log("loadgame fail Exception2:" + e.ToString());
			}
			return false;
		}
		
		// Items are loaded only after the main record has passed its checksum and been fully
		// parsed, and before the parsed values replace the fields.
		LoadItems();
		gameUid = savedUid;
		money = savedMoney;
		enegy = savedEnegy;
		killCount = savedKillCount;
		comboHitCount = savedComboHitCount;
		gameOverCount = savedGameOverCount;
		itemmallCount = savedItemmallCount;

		return true;
	}
	
	/// <summary>
	/// Parses "itemver,&lt;version&gt;;" followed by seven fields of comma-separated id:level pairs
	/// (body, booster, main weapon, sub weapon A, sub weapon B, core, achievements) and a last
	/// field of six comma-separated equip ids. Entries are added into the existing dictionaries
	/// without clearing them. Returns false for a missing or headerless record or a checksum
	/// mismatch, otherwise true.
	/// </summary>
	bool LoadItems()
	{
		string line = PlayerPrefs.GetString("IrItems");
		string checksum = PlayerPrefs.GetString("IrItemsChecksum");
		
		if (string.IsNullOrEmpty(line)) {
			return false;
		}
		if (!line.StartsWith("itemver")) return false;
		
		char[] sepRec = ";".ToCharArray();
		char[] sepType = ":".ToCharArray();
		char[] sepItem = ",".ToCharArray();
		// Nine fields are expected: the header, seven lists and the equip ids.
		string[] recs = line.Split(sepRec,9);
		int curPos = 0;
		string[] nums, itemPair;
		int saveVersion = 0;

		try {
			if (curPos >= recs.Length) throw new IndexOutOfRangeException("missing version");
			nums = recs[curPos].Split(sepItem);
			if (nums.Length < 2) throw new IndexOutOfRangeException("incomplete version");
			Int32.TryParse(nums[1], out saveVersion);
			if (saveVersion < 1 || saveVersion > SAVE_VERSION) {
				Debug.Log("loadgame fail incompatible version : " + saveVersion);
			}
			curPos += 1;
			byte[] bytes = generateHmackey(saveVersion);
			HMACMD5 keyedHashMd5 = new HMACMD5(bytes);
			ASCIIEncoding encode = new ASCIIEncoding();
			byte[] computed_hash = keyedHashMd5.ComputeHash(encode.GetBytes(line));
			string checksum2 = string.Format ("{0:x2}{1:x2}{2:x2}{3:x2}{4:x2}{5:x2}{6:x2}{7:x2}{8:x2}{9:x2}{10:x2}{11:x2}{12:x2}{13:x2}{14:x2}{15:x2}", 
											 computed_hash[0], computed_hash[1], computed_hash[2], computed_hash[3],
											 computed_hash[4], computed_hash[5], computed_hash[6], computed_hash[7],
											 computed_hash[8], computed_hash[9], computed_hash[10], computed_hash[11],
											 computed_hash[12], computed_hash[13], computed_hash[14], computed_hash[15]);
			if (!checksum.Equals(checksum2)) {
				return false;
			}

			if (curPos >= recs.Length) throw new IndexOutOfRangeException("missing body");
			// An empty field means the list was empty when saved, since SaveItems writes nothing
			// between the separators.
			if (recs[curPos].Length > 0) {
				nums = recs[curPos].Split(sepItem);
				for (int i=0;i<nums.Length;i++) {
					itemPair = nums[i].Split(sepType);
					int itemLevel = -1;
					int itemId = -1;
					Int32.TryParse(itemPair[0], out itemId);
					Int32.TryParse(itemPair[1], out itemLevel);
					// E.g. "12:3" adds id 12 at level 3; a pair with a negative id or a level of 0
					// or less is skipped.
					if (itemId >= 0 && itemLevel > 0) bodySavedList.Add(itemId,itemLevel);
				}
			}
			curPos += 1;
			
			if (curPos >= recs.Length) throw new IndexOutOfRangeException("missing booster");
			if (recs[curPos].Length > 0) {
				nums = recs[curPos].Split(sepItem);
				for (int i=0;i<nums.Length;i++) {
					itemPair = nums[i].Split(sepType);
					int itemLevel = -1;
					int itemId = -1;
					Int32.TryParse(itemPair[0], out itemId);
					Int32.TryParse(itemPair[1], out itemLevel);
					if (itemId >= 0 && itemLevel > 0) boosterSavedList.Add(itemId,itemLevel);
				}
			}
			curPos += 1;
			
			if (curPos >= recs.Length) throw new IndexOutOfRangeException("missing mainWeapon");
			if (recs[curPos].Length > 0) {
				nums = recs[curPos].Split(sepItem);
				for (int i=0;i<nums.Length;i++) {
					itemPair = nums[i].Split(sepType);
					int itemLevel = -1;
					int itemId = -1;
					Int32.TryParse(itemPair[0], out itemId);
					Int32.TryParse(itemPair[1], out itemLevel);
					if (itemId >= 0 && itemLevel > 0) mainWeaponSavedList.Add(itemId,itemLevel);
				}
			}
			curPos += 1;
			
			if (curPos >= recs.Length) throw new IndexOutOfRangeException("missing subWeaponA");
			if (recs[curPos].Length > 0) {
				nums = recs[curPos].Split(sepItem);
				for (int i=0;i<nums.Length;i++) {
					itemPair = nums[i].Split(sepType);
					int itemLevel = -1;
					int itemId = -1;
					Int32.TryParse(itemPair[0], out itemId);
					Int32.TryParse(itemPair[1], out itemLevel);
					if (itemId >= 0 && itemLevel > 0) subWeaponASavedList.Add(itemId,itemLevel);
				}
			}
			curPos += 1;
			
			if (curPos >= recs.Length) throw new IndexOutOfRangeException("missing subWeaponB");
			if (recs[curPos].Length > 0) {
				nums = recs[curPos].Split(sepItem);
				for (int i=0;i<nums.Length;i++) {
					itemPair = nums[i].Split(sepType);
					int itemLevel = -1;
					int itemId = -1;
					Int32.TryParse(itemPair[0], out itemId);
					Int32.TryParse(itemPair[1], out itemLevel);
					if (itemId >= 0 && itemLevel > 0) subWeaponBSavedList.Add(itemId,itemLevel);
				}
			}
			curPos += 1;
			
			if (curPos >= recs.Length) throw new IndexOutOfRangeException("missing core");
			if (recs[curPos].Length > 0) {
				nums = recs[curPos].Split(sepItem);
				for (int i=0;i<nums.Length;i++) {
					itemPair = nums[i].Split(sepType);
					int itemLevel = -1;
					int itemId = -1;
					Int32.TryParse(itemPair[0], out itemId);
					Int32.TryParse(itemPair[1], out itemLevel);
					if (itemId >= 0 && itemLevel > 0) coreSavedList.Add(itemId,itemLevel);
				}
			}
			curPos += 1;
			
			if (curPos >= recs.Length) throw new IndexOutOfRangeException("missing ach");
			if (recs[curPos].Length > 0) {
				nums = recs[curPos].Split(sepItem);
				for (int i=0;i<nums.Length;i++) {
					itemPair = nums[i].Split(sepType);
					int itemLevel = -1;
					int itemId = -1;
					Int32.TryParse(itemPair[0], out itemId);
					Int32.TryParse(itemPair[1], out itemLevel);
					if (itemId >= 0 && itemLevel > 0) achievementSavedList.Add(itemId,itemLevel);
				}
			}
			curPos += 1;
			
			if (curPos >= recs.Length) throw new IndexOutOfRangeException("missing equip");
			if (recs[curPos].Length > 0) {
				nums = recs[curPos].Split(sepItem);
				
				// Equip ids are restored only when a RobotSelection-tagged object is in the scene;
				// otherwise the equip fields keep their current values.
				GameObject gObject = GameObject.FindWithTag("RobotSelection");
				if (gObject) {
					RobotSelection rs = gObject.GetComponent("RobotSelection") as RobotSelection;
					if (rs) {
						// The position in the list picks the slot (0 body through 5 core); a
						// negative id leaves that slot's field unchanged.
						for (int i=0;i<nums.Length;i++) {
							int itemId = -1;
							Int32.TryParse(nums[i], out itemId);
							if (itemId >= 0) {
								if (i == 0) {
									bodyId = itemId;
								} else if (i == 1) {
									boosterId = itemId;
								} else if (i == 2) {
									mainWeaponId = itemId;
								} else if (i == 3) {
									subWeaponAId = itemId;
								} else if (i == 4) {
									subWeaponBId = itemId;
								} else if (i == 5) {
									coreId = itemId;
								}
							}
						}
						
						rs.LoadSavedEquip(bodyId, boosterId, mainWeaponId, subWeaponAId, subWeaponBId, coreId);
					}
				}
				
			}
		} catch (IndexOutOfRangeException e) {
			if (!string.IsNullOrEmpty(e.Message)) {
			  Debug.Log("load items fail IndexOutOfRangeException:" + e.Message);
			} else {
			  Debug.Log("load items fail IndexOutOfRangeException2:" + e.ToString());
			}
		} catch (Exception e) {
			if (!string.IsNullOrEmpty(e.Message)) {
			  Debug.Log("load items fail Exception:" + e.Message);
			} else {
			  Debug.Log("load items fail Exception2:" + e.ToString());
			}
		}

		return true;
	}

	/// <summary>
	/// Writes the item record in the order LoadItems reads it. Each list is written in dictionary
	/// enumeration order, and its checksum is stored separately under its own key.
	/// </summary>
	public bool SaveItems(){
		StringBuilder sb = new StringBuilder(512);
		sb.Append("itemver,");
		sb.Append(SAVE_VERSION);
		sb.Append(";");
		byte[] bytes = generateHmackey(SAVE_VERSION);

		// An empty list writes nothing, so its field appears as ";;" and LoadItems skips it.
		if (bodySavedList.Count > 0) {
			List<int> savedKeyCollection = new List<int>(bodySavedList.Keys);
			for (int i=0;i<savedKeyCollection.Count;i++) {
				sb.Append(savedKeyCollection[i]);
				sb.Append(":");
				sb.Append(bodySavedList[savedKeyCollection[i]]);
				if (i < savedKeyCollection.Count-1) {
					sb.Append(",");
				}
			}
		}
		sb.Append(";");
		
		if (boosterSavedList.Count > 0) {
			List<int> savedKeyCollection = new List<int>(boosterSavedList.Keys);
			for (int i=0;i<savedKeyCollection.Count;i++) {
				sb.Append(savedKeyCollection[i]);
				sb.Append(":");
				sb.Append(boosterSavedList[savedKeyCollection[i]]);
				if (i < savedKeyCollection.Count-1) {
					sb.Append(",");
				}
			}
		}
		sb.Append(";");
		
		if (mainWeaponSavedList.Count > 0) {
			List<int> savedKeyCollection = new List<int>(mainWeaponSavedList.Keys);
			for (int i=0;i<savedKeyCollection.Count;i++) {
				sb.Append(savedKeyCollection[i]);
				sb.Append(":");
				sb.Append(mainWeaponSavedList[savedKeyCollection[i]]);
				if (i < savedKeyCollection.Count-1) {
					sb.Append(",");
				}
			}
		}
		sb.Append(";");
		
		if (subWeaponASavedList.Count > 0) {
			List<int> savedKeyCollection = new List<int>(subWeaponASavedList.Keys);
			for (int i=0;i<savedKeyCollection.Count;i++) {
				sb.Append(savedKeyCollection[i]);
				sb.Append(":");
				sb.Append(subWeaponASavedList[savedKeyCollection[i]]);
				if (i < savedKeyCollection.Count-1) {
					sb.Append(",");
				}
			}
		}
		sb.Append(";");
		
		if (subWeaponBSavedList.Count > 0) {
			List<int> savedKeyCollection = new List<int>(subWeaponBSavedList.Keys);
			for (int i=0;i<savedKeyCollection.Count;i++) {
				sb.Append(savedKeyCollection[i]);
				sb.Append(":");
				sb.Append(subWeaponBSavedList[savedKeyCollection[i]]);
				if (i < savedKeyCollection.Count-1) {
					sb.Append(",");
				}
			}
		}
		sb.Append(";");
		
		if (coreSavedList.Count > 0) {
			List<int> savedKeyCollection = new List<int>(coreSavedList.Keys);
			for (int i=0;i<savedKeyCollection.Count;i++) {
				sb.Append(savedKeyCollection[i]);
				sb.Append(":");
				sb.Append(coreSavedList[savedKeyCollection[i]]);
				if (i < savedKeyCollection.Count-1) {
					sb.Append(",");
				}
			}
		}
		sb.Append(";");
		
		if (achievementSavedList.Count > 0) {
			List<int> savedKeyCollection = new List<int>(achievementSavedList.Keys);
			for (int i=0;i<savedKeyCollection.Count;i++) {
				sb.Append(savedKeyCollection[i]);
				sb.Append(":");
				sb.Append(achievementSavedList[savedKeyCollection[i]]);
				if (i < savedKeyCollection.Count-1) {
					sb.Append(",");
				}
			}
		}
		
		// Equip ids are always written, including -1 for empty sub weapon or core slots.
		sb.Append(";");
		sb.Append(bodyId);
		sb.Append(",");
		sb.Append(boosterId);
		sb.Append(",");
		sb.Append(mainWeaponId);
		sb.Append(",");
		sb.Append(subWeaponAId);
		sb.Append(",");
		sb.Append(subWeaponBId);
		sb.Append(",");
		sb.Append(coreId);
		
		string line = sb.ToString();
		PlayerPrefs.SetString("IrItems", line);
		HMACMD5 keyedHashMd5 = new HMACMD5(bytes);
		ASCIIEncoding encode = new ASCIIEncoding();
		byte[] computed_hash = keyedHashMd5.ComputeHash(encode.GetBytes(line));
		string checksum = string.Format ("{0:x2}{1:x2}{2:x2}{3:x2}{4:x2}{5:x2}{6:x2}{7:x2}{8:x2}{9:x2}{10:x2}{11:x2}{12:x2}{13:x2}{14:x2}{15:x2}", 
		                                 computed_hash[0], computed_hash[1], computed_hash[2], computed_hash[3],
		                                 computed_hash[4], computed_hash[5], computed_hash[6], computed_hash[7],
		                                 computed_hash[8], computed_hash[9], computed_hash[10], computed_hash[11],
		                                 computed_hash[12], computed_hash[13], computed_hash[14], computed_hash[15]);

		PlayerPrefs.SetString("IrItemsChecksum", checksum);
		return true;
	}

	// statistics
	public void UpdateKillRecord(RobotSelection.AchMapType mapType, RobotSelection.AchMethodType methodType, RobotSelection.AchTargetType targetType) {
		// Enum values are used minus 1, so all three enums are expected to start at 1; e.g. values
		// 1, 1, 1 increment killCount[0,0,0]. The count reaches storage only with the next
		// SaveGame.
		killCount[(int)mapType-1,(int)methodType-1,(int)targetType-1]++;
		// At most one achievement check every 18 seconds; kills in between are counted and picked
		// up by a later check.
		if (lastCheckAchievementTime + 18f < Time.time) {
			StartCoroutine (InGameCheckAchievement ());
			lastCheckAchievementTime = Time.time;
		}
	}
	public int UpdateComboHitRecord(RobotSelection.AchMapType mapType, int newComboHitCount) {
		// Returns the record that holds after the call: old 12 and new 9 returns 12 unchanged,
		// while new 15 stores and returns 15.
		int oldCombo = comboHitCount[(int)mapType-1];
		if (oldCombo < newComboHitCount) {
			comboHitCount[(int)mapType-1] = newComboHitCount;
			if (lastCheckAchievementTime + 18f < Time.time) {
				StartCoroutine (InGameCheckAchievement());
				lastCheckAchievementTime = Time.time;
			}
			return newComboHitCount;
		}
		return oldCombo;
	}
	// Statistics
	public void UpdateGameOver() {
		// Counts the game over up to MAX_COUNTER, posts money to the total leaderboard, then runs
		// a full achievement check and saves.
		if (gameOverCount < IronSlaysMain.MAX_COUNTER) {
			gameOverCount++;
		}
		if (!isLite && GameCenterBinding.isPlayerAuthenticated()) {
			GameCenterBinding.reportScore(money, leaderboardIdentifiers[0]);
		}
		CheckAchievement(true);
		SaveGame();
	}
	public void UpdateGameFinished(RobotSelection.AchMapType mapType) {
		// Advances the map's stage up to maxStage. The call to UpdateGameOver then counts a
		// finished game as a game over too.
		if (mapStageSavedList[(int)mapType - 1] < maxStage) {
			mapStageSavedList[(int)mapType - 1]++;
		}
		UpdateGameOver();
	}
	public void UpdateStopGame() {
		// Same as UpdateGameOver except the game-over counter does not change.
		if (!isLite && GameCenterBinding.isPlayerAuthenticated()) {
			GameCenterBinding.reportScore(money, leaderboardIdentifiers[0]);
		}
		CheckAchievement(true);
		SaveGame();
	}
	public void UpdateStageScore(RobotSelection.AchMapType mapType, bool isAuto, int score) {
		if (isLite) return;
		string leaderboardId = string.Empty;
		// Uses leaderboards 1 to 3 for auto play and 4 to 6 for manual play, in jungle, seabase,
		// frontline order. Any other map value leaves the id empty, so nothing is reported.
		switch (mapType) {
		case RobotSelection.AchMapType.Jungle:
			if (isAuto) {
				leaderboardId = leaderboardIdentifiers[1];
			} else {
				leaderboardId = leaderboardIdentifiers[4];
			}
			break;
		case RobotSelection.AchMapType.SeaBase:
			if (isAuto) {
				leaderboardId = leaderboardIdentifiers[2];
			} else {
				leaderboardId = leaderboardIdentifiers[5];
			}
			break;
		case RobotSelection.AchMapType.FrontLine:
			if (isAuto) {
				leaderboardId = leaderboardIdentifiers[3];
			} else {
				leaderboardId = leaderboardIdentifiers[6];
			}
			break;
		}
		if (!string.IsNullOrEmpty(leaderboardId)) {
			Debug.Log ("update stageScore: " + leaderboardId + " [" + score + "]");
			if (GameCenterBinding.isPlayerAuthenticated()) {
				GameCenterBinding.reportScore(score, leaderboardId);
			}
		}
	}
	public void UpdateItemmallCount() {
		if (itemmallCount < IronSlaysMain.MAX_COUNTER) {
			itemmallCount++;
		}
		CheckAchievement(true);
		SaveGame();
	}
	public void UpdateScore(int score) {
		// Same clamp as UpdateMoney but without saving: e.g. money 9999990 plus 50 becomes
		// MAX_MONEY, while a change that would go below zero is dropped.
		if (money + score < 0) return;
		if (money + score > MAX_MONEY) {
			money = MAX_MONEY;
		} else {
			money += score;
		}
	}
	// money and energy
	public int GetMoney() {
		return money;
	}
	public int GetEnegy() {
		return enegy;
	}
	public bool UpdateMoney(int change) {
		// Refuses a change that would go negative, e.g. money 100 with change -150 returns false
		// and leaves money unchanged; otherwise it clamps, saves and returns true.
		if (money + change < 0) return false;
		if (money + change > MAX_MONEY) {
			money = MAX_MONEY;
		} else {
			money += change;
		}
		SaveGame();
		return true;
	}
	public bool UpdateEnegy(int change) {
		// Same rules as UpdateMoney, with MAX_ENEGY as the cap.
		if (enegy + change < 0) return false;
		if (enegy + change > MAX_ENEGY) {
			enegy = MAX_ENEGY;
		} else {
			enegy += change;
		}
		SaveGame();
		return true;
	}

	IEnumerator InGameCheckAchievement() {
		// StartCoroutine runs this up to the first yield immediately, so the check finishes inside
		// the caller's StartCoroutine call.
		CheckAchievement(false);
		yield return null;
	}

	/// <summary>
	/// Checks each achievement not yet in achievementSavedList against the statistics, whether or
	/// not fullCheck is set. fullCheck only controls whether partial progress is reported to Game
	/// Center. Does nothing in lite mode or when no RobotSelection-tagged object is in the scene.
	/// </summary>
	void CheckAchievement(bool fullCheck) {
		if (isLite) return;
		GameObject gObject = GameObject.FindWithTag("RobotSelection");
		if (gObject) {
			RobotSelection rs = gObject.GetComponent("RobotSelection") as RobotSelection;
			if (rs) {
				RobotSelection.AchievementProperty[] arrAchs = rs.GetAchievementArray();
				if (arrAchs.Length > 0) {
					for (int i=0;i<arrAchs.Length;i++) {
						if (!achievementSavedList.ContainsKey(i)) {
							switch (arrAchs[i].type) {
							case RobotSelection.AchType.KillCount:
								int achieved = 0;
								for (int j = 0; j < 3; j++) {
									for (int k = 0; k < 3; k++) {
										for (int l = 0; l < 2; l++) {
											// Sums only the cells the achievement allows, with Any
											// matching every value; e.g. map Jungle, method Any
											// and target Boss add killCount[0,k,1] for all three
											// methods.
											if (arrAchs[i].map == RobotSelection.AchMapType.Any
												|| (arrAchs[i].map == RobotSelection.AchMapType.Jungle 
												&& (j+1) == (int)RobotSelection.AchMapType.Jungle)
												|| (arrAchs[i].map == RobotSelection.AchMapType.SeaBase 
												&& (j+1) == (int)RobotSelection.AchMapType.SeaBase)
												|| (arrAchs[i].map == RobotSelection.AchMapType.FrontLine 
													&& (j+1) == (int)RobotSelection.AchMapType.FrontLine)) {
												if (arrAchs[i].method == RobotSelection.AchMethodType.Any
													|| (arrAchs[i].method == RobotSelection.AchMethodType.Gun
													&& (k+1) == (int)RobotSelection.AchMethodType.Gun)
													|| (arrAchs[i].method == RobotSelection.AchMethodType.Sword
													&& (k+1) == (int)RobotSelection.AchMethodType.Sword)
													|| (arrAchs[i].method == RobotSelection.AchMethodType.Bomb
													&& (k+1) == (int)RobotSelection.AchMethodType.Bomb)) {
													if (arrAchs[i].target == RobotSelection.AchTargetType.Any
														|| (arrAchs[i].target == RobotSelection.AchTargetType.Mob
														&& (l+1) == (int)RobotSelection.AchTargetType.Mob)
														|| (arrAchs[i].target == RobotSelection.AchTargetType.Boss
														&& (l+1) == (int)RobotSelection.AchTargetType.Boss)) {
														achieved+=killCount[j, k, l];
													}
												}
											}
										}
									}
								}
								// Unlocking records the achievement (saving items), grants its
								// items, adds reward money (saving the game), shows the board and
								// reports 100% to Game Center.
								if (arrAchs[i].counter <= achieved) {
									AddToList(SavedType.AchievementList, i, 1);
									UnlockAchievementItem(i);
									if (arrAchs[i].rewardMoney > 0) UpdateMoney(arrAchs[i].rewardMoney);
									DisplayAchievement(arrAchs[i]);
									if (arrAchs[i].gameCenterAchievementIdentifier.Length > 0 && GameCenterBinding.isPlayerAuthenticated()) {
										GameCenterBinding.reportAchievement(ItemMallManager.productPrefix + arrAchs[i].gameCenterAchievementIdentifier, 100f);
									}
								} else {
									if (arrAchs[i].gameCenterAchievementIdentifier.Length > 0 && arrAchs[i].counter > 0 && achieved > 0) {
										// Progress as a percentage, e.g. 30 kills toward a counter
										// of 120 reports 25.
										float percent = achieved * 100f / (float)arrAchs[i].counter;
										if (GameCenterBinding.isPlayerAuthenticated() && fullCheck) {
											GameCenterBinding.reportAchievement(ItemMallManager.productPrefix + arrAchs[i].gameCenterAchievementIdentifier, percent);
										}
									}
								}
								break;
							case RobotSelection.AchType.GameOver:
								// Same unlock and progress steps as the kill count case, measured
								// against gameOverCount.
								if (arrAchs[i].counter <= gameOverCount) {
									AddToList(SavedType.AchievementList, i, 1);
									UnlockAchievementItem(i);
									if (arrAchs[i].rewardMoney > 0) UpdateMoney(arrAchs[i].rewardMoney);
									DisplayAchievement(arrAchs[i]);
									if (arrAchs[i].gameCenterAchievementIdentifier.Length > 0 && GameCenterBinding.isPlayerAuthenticated()) {
										GameCenterBinding.reportAchievement(ItemMallManager.productPrefix + arrAchs[i].gameCenterAchievementIdentifier, 100f);
									}
								} else {
									if (arrAchs[i].gameCenterAchievementIdentifier.Length > 0 && arrAchs[i].counter > 0 && gameOverCount > 0) {
										float percent = gameOverCount * 100f / (float)arrAchs[i].counter;
										if (GameCenterBinding.isPlayerAuthenticated() && fullCheck) {
											GameCenterBinding.reportAchievement(ItemMallManager.productPrefix + arrAchs[i].gameCenterAchievementIdentifier, percent);
										}
									}
								}
								break;
							case RobotSelection.AchType.PurchaseItemMall:
								// Same steps again, measured against itemmallCount.
								if (arrAchs[i].counter <= itemmallCount) {
									AddToList(SavedType.AchievementList, i, 1);
									UnlockAchievementItem(i);
									if (arrAchs[i].rewardMoney > 0) UpdateMoney(arrAchs[i].rewardMoney);
									DisplayAchievement(arrAchs[i]);
									if (arrAchs[i].gameCenterAchievementIdentifier.Length > 0 && GameCenterBinding.isPlayerAuthenticated()) {
										GameCenterBinding.reportAchievement(ItemMallManager.productPrefix + arrAchs[i].gameCenterAchievementIdentifier, 100f);
									}
								} else {
									if (arrAchs[i].gameCenterAchievementIdentifier.Length > 0 && arrAchs[i].counter > 0 && itemmallCount > 0) {
										float percent = itemmallCount * 100f / (float)arrAchs[i].counter;
										if (GameCenterBinding.isPlayerAuthenticated() && fullCheck) {
											GameCenterBinding.reportAchievement(ItemMallManager.productPrefix + arrAchs[i].gameCenterAchievementIdentifier, percent);
										}
									}
								}
								break;
							}
						}
					}
				}
			}
		}
	}
	
	public bool GetLoaded() {
		return loaded;
	}
	
	/// <summary>
	/// Returns the live dictionaries; a caller's edits are saved only when SaveItems runs next.
	/// </summary>
	public Dictionary<int,int> GetSavedList(SavedType type) {
		switch (type)
		{
		case IronSlaysMain.SavedType.BodyList:
			return bodySavedList;
		case IronSlaysMain.SavedType.BoosterList:
			return boosterSavedList;
		case IronSlaysMain.SavedType.MainWeaponList:
			return mainWeaponSavedList;
		case IronSlaysMain.SavedType.SubWeaponAList:
			return subWeaponASavedList;
		case IronSlaysMain.SavedType.SubWeaponBList:
			return subWeaponBSavedList;
		case IronSlaysMain.SavedType.CoreList:
			return coreSavedList;
		case IronSlaysMain.SavedType.AchievementList:
			return achievementSavedList;
		}
		return null;
	}
	
	/// <summary>
	/// Overwrites any existing level for the id and saves the item record after every change; an
	/// unknown type returns without saving.
	/// </summary>
	public void AddToList(SavedType type, int id, int level) {
		switch (type)
		{
		case IronSlaysMain.SavedType.BodyList:
			bodySavedList[id] = level;
			break;
		case IronSlaysMain.SavedType.BoosterList:
			boosterSavedList[id] = level;
			break;
		case IronSlaysMain.SavedType.MainWeaponList:
			mainWeaponSavedList[id] = level;
			break;
		case IronSlaysMain.SavedType.SubWeaponAList:
			subWeaponASavedList[id] = level;
			break;
		case IronSlaysMain.SavedType.SubWeaponBList:
			subWeaponBSavedList[id] = level;
			break;
		case IronSlaysMain.SavedType.CoreList:
			coreSavedList[id] = level;
			break;
		case IronSlaysMain.SavedType.AchievementList:
			achievementSavedList[id] = level;
			break;
		default:
			return;
		}
		SaveItems();
	}

	/// <summary>
	/// Grants, at level 1, every special item whose id equals the achievement index, both in the
	/// saved list and in RobotSelection's enabled items.
	/// </summary>
	void UnlockAchievementItem(int id) {
		GameObject gObject = GameObject.FindWithTag("RobotSelection");
		if (gObject) {
			RobotSelection rs = gObject.GetComponent("RobotSelection") as RobotSelection;
			if (rs) {
				List<RobotSelection.SpecialItem> arrAchItem = rs.GetAchItemList();
				for (int i=0;i<arrAchItem.Count;i++) {
					if (arrAchItem[i].id == id) {
						AddToList(arrAchItem[i].state, arrAchItem[i].itemId, 1);
						rs.SetItemEnabled(rs.GetRobotState(arrAchItem[i].state), arrAchItem[i].itemId, 1);
					}
				}
			}
		}
	}

	public void DisplayAchievement(RobotSelection.AchievementProperty achItem) {
   	  // Does nothing without a displayObject prefab; the instance is placed at the origin and
   	  // needs a DisplayBoard component.
   	  if (displayObject) {
            GameObject displayBoardObject = Instantiate(displayObject, new Vector3(0f,0f,0f), Quaternion.identity) as GameObject;
            if (achItem != null && displayBoardObject) {
                DisplayBoard db = displayBoardObject.GetComponent("DisplayBoard") as DisplayBoard;
                db.SetAchItem(achItem.icon, achItem.desc);
            }
        }
    }

	public int GetSavedBodyId() {
		return bodyId;
	}
	public int GetSavedBoosterId() {
		return boosterId;
	}
	public int GetSavedMainWeaponId() {
		return mainWeaponId;
	}
	public int GetSavedSubWeaponAId() {
		return subWeaponAId;
	}
	public int GetSavedSubWeaponBId() {
		return subWeaponBId;
	}
	public int GetSavedCoreId() {
		return coreId;
	}
	/// <summary>
	/// Stores all six equipped ids and writes the item record at once, so the equipment survives a
	/// restart.
	/// </summary>
	public void SetSavedEquip(int sBodyId, int sBoosterId, int sMainWeaponId, int sSubWeaponAId, int sSubWeaponBId, int sCoreId) {
		bodyId = sBodyId;
		boosterId = sBoosterId;
		mainWeaponId = sMainWeaponId;
		subWeaponAId = sSubWeaponAId;
		subWeaponBId = sSubWeaponBId;
		coreId = sCoreId;
		
		SaveItems();
	}

	public bool GetAchieved(int id) {
		// Any key counts as achieved, whatever level is stored with it.
		if (achievementSavedList.ContainsKey(id)) return true;
		return false;
	}

	public int getMapSavedStage(RobotSelection.AchMapType mapType) {
		// Returns stage 1 for a map with no entry; the map index is the enum value minus 1.
		if (mapStageSavedList.ContainsKey((int)mapType-1)) {
			return mapStageSavedList[(int)mapType-1];
		}
		return 1;
	}
}
