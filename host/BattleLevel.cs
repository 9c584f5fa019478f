/*
 * Builds one battle level's scene in code. It makes the camera rig, the ground patches for the
 * given map number, the spawn points, a crate and the buff items, the mob prefabs and their stage
 * wave table, the HUD, the pause, revive and result panes, and the intro and loading screens.
 * Build is the only public method. Each private helper makes one kind of object and returns it, so
 * Build can wire the result into a later field. StartStage is added last, after every object it is
 * handed already exists: the score number, both slots and the RobotSelection and IronSlaysMain
 * assets.
 */
using UnityEngine;

// The battle levels (1 Jungle, 2 SeaBase, 3 FrontLine) as their scenes hold them: one layout, only the map's own ground differs.
static class BattleLevel
{
	/// <summary>
	/// Sets the world position rather than the local one, so a child lands on the given coordinates
	/// whatever its parent's position. For GUI objects x and y are viewport fractions.
	/// </summary>
	static GameObject At(string name, Transform parent, float x, float y, float z, string tag = null)
	{
		GameObject go = Scene.Go(name, parent, tag);
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// A square trigger, width on x and z and 1 high, so it senses overlap without blocking
	/// movement.
	/// </summary>
	static void Box(GameObject go, float width)
	{
		BoxCollider c = go.AddComponent<BoxCollider>();
		c.size = new Vector3(width, 1f, width); c.isTrigger = true;
	}

	// A GUI element centred on the viewport point (x, y).
	static GameObject Gui(string name, Transform parent, float x, float y, float w, float h, string texture, bool enabled = true)
	{
		// The inset starts at minus half the size. For 160 x 50 it is (-80, -25, 160, 50), so the
		// texture centres on the transform's viewport point.
		GameObject go = Scene.Gui(name, parent, x, y, new Rect(-w / 2f, -h / 2f, w, h), texture);
		go.guiTexture.enabled = enabled;
		return go;
	}

	// A GUI element that keeps its inset through CustomGUITexture, as the HUD's elements do.
	static GameObject Custom(string name, Transform parent, float x, float y, float w, float h, string texture)
	{
		GameObject go = Gui(name, parent, x, y, w, h, texture);
		go.AddComponent<CustomGUITexture>();
		return go;
	}

	// A button of the pause menus: a CustomButtonTextures script with its normal and pressed textures and its click sound.
	static T Button<T>(string name, Transform parent, float x, float y, string texture) where T : CustomButtonTextures
	{
		// Every pause-menu button is 160 x 50. Its textures are the named one and the same name
		// with "_pressed", e.g. btn_pause and btn_pause_pressed.
		GameObject go = Gui(name, parent, x, y, 160f, 50f, texture);
		go.AddComponent<AudioSource>();
		T b = go.AddComponent<T>();
		b.textures = Scene.Texs(texture, texture + "_pressed");
		return b;
	}

	/// <summary>
	/// Takes the same normal and pressed pair as Button. The event name goes into eventSourceName;
	/// the panes below use names such as "Yes", "No", "Restart", "Next" and "Quit".
	/// </summary>
	static GUITextureButton EventButton(string name, Transform parent, float x, float y, float w, float h, string texture, string eventName)
	{
		GUITextureButton b = Gui(name, parent, x, y, w, h, texture).AddComponent<GUITextureButton>();
		b.textures = Scene.Texs(texture, texture + "_pressed");
		b.eventSourceName = eventName;
		return b;
	}

	// A DisplayNumbers number: digits Digit0 (ones) leftwards, with commas after the thousands and the millions.
	static GameObject Number(string name, Transform parent, float x, float y, int digits)
	{
		GameObject go = At(name, parent, x, y, 0f);
		DisplayNumbers dn = go.AddComponent<DisplayNumbers>();
		dn.digits = Scene.Texs("digit0", "digit1", "digit2", "digit3", "digit4", "digit5", "digit6", "digit7", "digit8", "digit9");
		dn.blankDigit = Scene.Tex("digit_blank");
		dn.commas = Scene.Texs("comma_blank", "comma");
		for (int j = 0; j < digits; j++) {
			// Digit j's inset x is -20(j+1) - 8(j/3), so each group of three leaves 8 px for a
			// comma. Digit2 spans -60..-40, Comma0 spans -68..-60 and Digit3 spans -88..-68.
			GameObject digit = Scene.Gui("Digit" + j, go.transform, x, y, new Rect(-20f * (j + 1) - 8f * (j / 3), -14f, 20f, 28f), "digit_blank");
			digit.tag = "Digit";
			// Only j = 3 and j = 6 pass, giving Comma0 and Comma1 for a 7-digit number and no
			// comma at all for 2 digits.
			if (j % 3 == 0 && j > 0) Scene.Gui("Comma" + (j / 3 - 1), go.transform, x, y, new Rect(-20f * j - 8f * (j / 3), -14f, 8f, 28f), "comma_blank").tag = "Comma";
		}
		return go;
	}

	// A shoulder-gun slot: background, icon, cool-down bar and the over-heat and infinite marks.
	static GameObject Slot(string name, Transform parent, float x, float y)
	{
		GameObject go = At(name, parent, x, y, 0f);
		SlotCD slot = go.AddComponent<SlotCD>();
		slot.refreshDelta = 1f;
		slot.thresholds = new float[] { 60f, 30f };
		// Three bar textures and three background textures go with the two thresholds. The slot's
		// children start on the "_full" ones.
		slot.barTextures = Scene.Texs("slot_bar_full", "slot_bar_half", "slot_bar_low");
		slot.bgTextures = Scene.Texs("slot_bg_full", "slot_bg_half", "slot_bg_low");
		Custom("SlotBg", go.transform, x, y, 120f, 40f, "slot_bg_full");
		Custom("SlotIcon", go.transform, x, y, 40f, 40f, "slot_icon_none").AddComponent<Animation>();
		Custom("SlotBar", go.transform, x, y, 80f, 10f, "slot_bar_full");
		Gui("SlotOverHeatBg", go.transform, x, y, 120f, 40f, "slot_overheat_bg");
		Gui("SlotOverHeat", go.transform, x, y, 80f, 20f, "slot_overheat").AddComponent<Animation>();
		Gui("SlotInfiniteBg", go.transform, x, y, 120f, 40f, "slot_infinite_bg");
		Gui("SlotInfinite", go.transform, x, y, 80f, 20f, "slot_infinite").AddComponent<Animation>();
		return go;
	}

	/// <summary>
	/// Builds an unparented mob with an Animation, a CharacterController of the given radius and a
	/// Mob01 holding the stats. rotationSpeed is 6 for every mob, and the icon is "icon_" plus the
	/// name, e.g. icon_Mob01. The mesh hangs under a MobHandle child.
	/// </summary>
	static GameObject Mob(string name, string tag, int lives, int score, int power, float speed, float radius, GameObject hitFx, GameObject explodeFx)
	{
		GameObject go = Scene.Go(name, null, tag);
		go.AddComponent<Animation>();
		go.AddComponent<CharacterController>().radius = radius;
		Mob01 mob = go.AddComponent<Mob01>();
		mob.lives = lives; mob.score = score; mob.power = power; mob.speed = speed; mob.rotationSpeed = 6f;
		mob.hitEffect = hitFx; mob.explodeEffect = explodeFx; mob.icon = Scene.Tex("icon_" + name);
		// Made for every mob, so MobRobot can write its ranges into it straight away.
		mob._mobRobotAttr = new Mob01.MobRobotAttr();
		GameObject handle = Scene.Go("MobHandle", go.transform);
		handle.AddComponent<MobHandle>();
		Catalog.Mesh("MobMesh", handle.transform);
		return go;
	}

	// A robot mob: a mob with the robot's bones, a gun that shoots at the player and a booster.
	static GameObject MobRobot(string name, int lives, int score, int power, float freq, GameObject hitFx, GameObject explodeFx, GameObject booster)
	{
		// All robots share speed 3, radius 1 and the "Mob" tag. Only lives, score, power and fire
		// frequency differ.
		GameObject go = Mob(name, "Mob", lives, score, power, 3f, 1f, hitFx, explodeFx);
		Mob01 mob = go.GetComponent<Mob01>();
		mob._mobRobot = true;
		mob._mobRobotAttr._mobRobotShootRange = 14f;
		mob._mobRobotAttr._mobRobotStationaryRange = 6f;
		Catalog.Bones(go);
		// The gun and bullet names follow the mob's, e.g. MobRobotLv1Gun and MobRobotLv1Bullet,
		// and the bullet carries the mob's own power.
		GameObject gun = Catalog.Gun(name + "Gun", Gun.GunType.MachineGun, Gun.GunDir.Front,
			Catalog.Bullet(name + "Bullet", Bullet.BulletType.Normal, 20f, 20f, power), null, false);
		// Set after the gun is built, so Lv1 fires at freq 1 and Lv2 at 2 from one Catalog call.
		gun.GetComponent<Gun>().gunProperty.freq = freq;
		go.AddComponent<MobRobotShooting>();
		go.AddComponent<MobRobotEquipGun>().gun = gun;
		go.AddComponent<MobRobotEquipBooster>().booster = booster;
		return go;
	}

	/// <summary>
	/// A fixed wave: the count and type are copied unchanged into WaveData.
	/// </summary>
	static WaveData Wave(int time, int count, WaveSpawnType type)
	{
		WaveData w = new WaveData();
		w._timeToSpawn = time; w._spawnCount = count; w._spawnType = type;
		return w;
	}

	static RandWaveData RandWave(int time, int max, int interval, int count, WaveSpawnType type)
	{
		RandWaveData w = new RandWaveData();
		w._timeToSpawn = time; w._maxSpawnCount = max; w._intervalToSpawn = interval; w._spawnCount = count; w._spawnType = type;
		return w;
	}

	/// <summary>
	/// Every stage gets the same upgrade multipliers: life 0.2, speed 0.05, power 0.2 and score
	/// 0.1. The random waves come in as params, so a stage may list one or several.
	/// </summary>
	static StageWaveData Stage(int begin, int end, int max, int inTime, WaveData[] waves, params RandWaveData[] randWaves)
	{
		StageWaveData s = new StageWaveData();
		s._stageBegin = begin; s._stageEnd = end; s._maxSpawnCount = max; s._maxMobCountInTime = inTime;
		s._mobUpgradeData = new MobUpgradeData();
		s._mobUpgradeData._lifeMultiplier = 0.2f; s._mobUpgradeData._speedMultiplier = 0.05f;
		s._mobUpgradeData._powerMultiplier = 0.2f; s._mobUpgradeData._scoreMultiplier = 0.1f;
		s._waveDataArray = waves; s._randWaveDataArray = randWaves;
		return s;
	}

	static void Item(string name, float x, float z, StartStage.BuffType type, float value, int value2, float time, GameObject effect)
	{
		// Items stand at y 1.7, the spawn points' height, tagged DropDownItem.
		GameObject go = At(name, null, x, 1.7f, z, "DropDownItem");
		Catalog.Sphere(go, 1f);
		Item item = go.AddComponent<Item>();
		item.buffType = type; item.buffValue = value; item.buffValue2 = value2; item.buffTime = time; item.playerBuffEffect = effect;
		Catalog.Mesh("ItemMesh", go.transform);
	}

	static GameObject Terrain(string name, string tag, float x, float z, GameObject footFx)
	{
		// Patches sit at y -3.5 with an 8-wide trigger. A null footFx skips FootEffect, as for
		// WaterSurface and Cliff.
		GameObject go = At(name, null, x, -3.5f, z, tag);
		Box(go, 8f);
		if (footFx) go.AddComponent<FootEffect>().effect = footFx;
		Catalog.Mesh(name + "Mesh", go.transform);
		return go;
	}

	public static void Build(int map)
	{
		// Any value other than Jungle or SeaBase, FrontLine included, takes the final else and
		// gets the Cliff.
		RobotSelection.AchMapType mapType = (RobotSelection.AchMapType)map;

		// prefabs
		GameObject hitFx = Catalog.CachedFx("MobHitEffect", 0.2f);
		GameObject explodeFx = Catalog.CachedFx("MobExplosion", 0.5f);
		GameObject footFx = Catalog.CachedFx("FootDust", 0.3f);
		GameObject mobBooster = Catalog.Booster("MobBooster", Booster.BoosterType.Ground, false);

		// camera rig: the pivot follows the robot, the camera looks down on it
		GameObject pivot = At("CameraPivot", null, 0f, 0f, 0f);
		pivot.AddComponent<FollowTransform>();
		GameObject cam = Scene.Go("Main Camera", pivot.transform, "MainCamera");
		// 14 up and 10 behind the pivot, tilted 50 degrees down, so the pivot stays in view.
		cam.transform.localPosition = new Vector3(0f, 14f, -10f);
		cam.transform.localRotation = Quaternion.Euler(50f, 0f, 0f);
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioListener>();

		// the map: patches of ground under the floor, so only the robot's feet reach them
		Terrain("Ground", "TerrainGround", 0f, -6f, footFx);
		if (mapType == RobotSelection.AchMapType.Jungle) {
			Terrain("RiverBridge", "TerrainBridge", 8f, 0f, footFx);
		} else if (mapType == RobotSelection.AchMapType.SeaBase) {
			Terrain("Sea", "TerrainSea", -8f, 0f, footFx);
			// Terrain placed this patch at y -3.5. Setting the position again lifts it to y 0 over
			// the Sea patch at the same x and z.
			Terrain("WaterSurface", "WaterSurface", -8f, 0f, null).transform.position = new Vector3(-8f, 0f, 0f);
			Terrain("Pier", "TerrainBridge", 8f, 0f, footFx);
		} else {
			Terrain("Cliff", "TerrainAir", 8f, 0f, null);
		}
		// One spawn point 15 units out on each side of the origin along x and z.
		At("SpawnPoint1", null, 15f, 1.7f, 0f, "SpawnPoint");
		At("SpawnPoint2", null, -15f, 1.7f, 0f, "SpawnPoint");
		At("SpawnPoint3", null, 0f, 1.7f, 15f, "SpawnPoint");
		At("SpawnPoint4", null, 0f, 1.7f, -15f, "SpawnPoint");

		// a crate that breaks when hit, and one item of each buff
		GameObject crate = At("Crate", At("Props", null, 6f, 1.7f, -6f).transform, 6f, 1.7f, -6f);
		crate.AddComponent<Animation>();
		crate.AddComponent<Props>().duration = 1f;
		Box(crate, 2f);
		crate.AddComponent<Renderer>();
		// The three items sit on three of the four (±8, ±8) corners.
		Item("ItemCoolDown", 8f, 8f, StartStage.BuffType.CoolDown, 1f, 1, 10f, Catalog.BuffFx("BuffCoolDown"));
		Item("ItemExplode", -8f, 8f, StartStage.BuffType.Explode, 20f, 30, 1f, Catalog.CachedFx("BuffExplode", 0.5f));
		Item("ItemFirePower", -8f, -8f, StartStage.BuffType.FirePower, 0.5f, 2, 10f, Catalog.BuffFx("BuffFirePower"));

		// the waves and their mobs
		GameObject waves = Scene.Go("StageWave");
		SceneWaveData data = waves.AddComponent<SceneWaveData>();
		// Mob01P doubles Mob01's lives and score (3 to 6, 100 to 200), and Boss01P raises Boss01
		// from 30 to 50 lives.
		data._mob = Catalog.Asset(Mob("Mob01", "Mob", 3, 100, 1, 4f, 0.8f, hitFx, explodeFx));
		data._mobP = Catalog.Asset(Mob("Mob01P", "Mob", 6, 200, 2, 4.5f, 0.8f, hitFx, explodeFx));
		data._mobBoss = Catalog.Asset(Mob("Boss01", "Boss", 30, 1000, 2, 2.5f, 1.5f, hitFx, explodeFx));
		data._mobBossP = Catalog.Asset(Mob("Boss01P", "Boss", 50, 2000, 3, 3f, 1.5f, hitFx, explodeFx));
		data._mobRobotLv1 = Catalog.Asset(MobRobot("MobRobotLv1", 10, 500, 1, 1f, hitFx, explodeFx, mobBooster));
		data._mobRobotLv2 = Catalog.Asset(MobRobot("MobRobotLv2", 20, 1000, 2, 2f, hitFx, explodeFx, mobBooster));
		// Three stages cover stage numbers 1-2, 3-5 and 6-30. The first is begin 1, end 2, max 5
		// and inTime 3. It opens with a wave at time 0 of 2 MOB_NORMAL, plus a random wave at time
		// 2 with max 3, interval 3 and count 1 of MOB_NORMAL_P. Only the last stage has two random
		// waves, one of them robots Lv2.
		data._stageWaveDataArray = new StageWaveData[] {
			Stage(1, 2, 5, 3, new WaveData[] { Wave(0, 2, WaveSpawnType.MOB_NORMAL) },
				RandWave(2, 3, 3, 1, WaveSpawnType.MOB_NORMAL_P)),
			Stage(3, 5, 6, 4, new WaveData[] { Wave(0, 2, WaveSpawnType.MOB_NORMAL_P), Wave(6, 1, WaveSpawnType.MOB_BOSS) },
				RandWave(3, 3, 4, 1, WaveSpawnType.MOB_ROBOT_LV1)),
			Stage(6, 30, 8, 5, new WaveData[] { Wave(0, 2, WaveSpawnType.MOB_NORMAL), Wave(5, 1, WaveSpawnType.MOB_BOSS_P) },
				RandWave(2, 3, 3, 4, WaveSpawnType.MOB_RANDOM_EXCEPT_ROBOT), RandWave(4, 2, 5, 1, WaveSpawnType.MOB_ROBOT_LV2)),
		};
		// The label starts empty at the top centre (0.5, 0.88), and StageWave holds its
		// ChangeLabel.
		waves.AddComponent<StageWave>()._changeLabel = Scene.Text("ChangeLabel", null, 0.5f, 0.88f, "").AddComponent<ChangeLabel>();
		waves.AddComponent<SpawnCtrl>();

		// HUD: sticks, hit points, score, combo, shoulder-gun slots and buttons
		GameObject sticks = Scene.Go("DualJoysticks");
		Gui("LeftJoystick", sticks.transform, 0.12f, 0.2f, 140f, 140f, "joystick_move").AddComponent<Joystick>();
		Gui("RightJoystick", sticks.transform, 0.88f, 0.2f, 140f, 140f, "joystick_fire").AddComponent<Joystick>();

		// Unlike Gui, this inset starts at x 0, so the frame grows rightwards from (0.02, 0.95).
		GameObject hp = Scene.Gui("HP", null, 0.02f, 0.95f, new Rect(0f, -20f, 220f, 20f), "hp_frame");
		// The bar's inset lies inside the frame's 220 x 20 with 10 px at each side and 4 px top
		// and bottom.
		Scene.Gui("HpBar", hp.transform, 0.02f, 0.95f, new Rect(10f, -16f, 200f, 12f), "hp_bar").AddComponent<NewHPBar>();

		// 7 digits hold up to 9,999,999, with both commas.
		GameObject score = Number("Score", null, 0.6f, 0.95f, 7);
		Scene.Go("PlayerScores", score.transform, "PlayerScores").AddComponent<PlayerScores>();
		Gui("ScoreLabel", null, 0.42f, 0.95f, 80f, 28f, "label_score");

		GameObject combo = At("ComboHitCount", null, 0.85f, 0.75f, 0f);
		TextureNum comboNum = combo.AddComponent<TextureNum>();
		comboNum.numTexture = new Texture2D[10];
		comboNum.digitTexture = new GUITexture[4];
		for (int i = 0; i < 10; i++) comboNum.numTexture[i] = Scene.Tex("combo" + i);
		// All four combo digits get the same inset, which is also kept as defaultPixelInset.
		for (int i = 0; i < 4; i++) comboNum.digitTexture[i] = Scene.Gui("ComboDigit" + i, combo.transform, 0.85f, 0.75f, new Rect(0f, 0f, 24f, 32f), "combo0").guiTexture;
		comboNum.defaultPixelInset = new Rect(0f, 0f, 24f, 32f);
		Gui("ComboLabel", null, 0.8f, 0.78f, 80f, 24f, "label_combo");

		// The two slots stack 0.08 apart and differ only by their label script, ShoulderGunCDLabel
		// or ShoulderGunRCDLabel.
		GameObject slot1 = Slot("SlotCD1", null, 0.08f, 0.82f);
		slot1.AddComponent<ShoulderGunCDLabel>();
		GameObject slot2 = Slot("SlotCD2", null, 0.08f, 0.74f);
		slot2.AddComponent<ShoulderGunRCDLabel>();
		SlotTextures slotTex = Scene.Go("SlotTextures").AddComponent<SlotTextures>();
		// Each gun type has front and side icon sets in the order full, half, low.
		slotTex.machineGunFrontTextures = Scene.Texs("icon_mg_front", "icon_mg_front_half", "icon_mg_front_low");
		slotTex.machineGunSideTextures = Scene.Texs("icon_mg_side", "icon_mg_side_half", "icon_mg_side_low");
		slotTex.shotGunFrontTextures = Scene.Texs("icon_shotgun_front", "icon_shotgun_front_half", "icon_shotgun_front_low");
		slotTex.shotGunSideTextures = Scene.Texs("icon_shotgun_side", "icon_shotgun_side_half", "icon_shotgun_side_low");
		slotTex.laserGunFrontTextures = Scene.Texs("icon_laser_front", "icon_laser_front_half", "icon_laser_front_low");
		slotTex.laserGunSideTextures = Scene.Texs("icon_laser_side", "icon_laser_side_half", "icon_laser_side_low");
		slotTex.launcherFrontTextures = Scene.Texs("icon_launcher_front", "icon_launcher_front_half", "icon_launcher_front_low");
		slotTex.launcherSideTextures = Scene.Texs("icon_launcher_side", "icon_launcher_side_half", "icon_launcher_side_low");

		GUITextureButton useShoulderGun = EventButton("ButtonUseShoulderGun", null, 0.75f, 0.45f, 80f, 80f, "btn_shouldergun", "useShoulderGun");
		useShoulderGun.gameObject.AddComponent<CustomGUITexture>();
		// the change-gun button shows the equipped weapon's own texture, so it has no pressed textures of its own
		GUITextureButton changeGun = EventButton("ButtonChangeGun", null, 0.88f, 0.45f, 80f, 80f, "btn_changegun", "changeGun");
		changeGun.textures = new Texture[0];
		changeGun.gameObject.AddComponent<CustomGUITexture>();
		changeGun.gameObject.AddComponent<ButtonChangeGun>();

		// pause menu and its confirmation
		Button<PauseButton>("PauseButton", null, 0.95f, 0.93f, "btn_pause").guiTexture.pixelInset = new Rect(-30f, -30f, 60f, 60f);
		Gui("PauseLabel", null, 0.5f, 0.65f, 200f, 50f, "label_pause", false).AddComponent<PauseLabel>();
		// Resume, Restart and Quit start hidden, so the pause button is the only pause control on
		// screen at first.
		Button<ResumeButton>("ResumeButton", null, 0.5f, 0.5f, "btn_resume").guiTexture.enabled = false;
		Button<RestartButton>("PauseRestartButton", null, 0.5f, 0.4f, "btn_restart").guiTexture.enabled = false;
		Button<QuitButton>("PauseQuitButton", null, 0.5f, 0.3f, "btn_quit").guiTexture.enabled = false;
		GameObject confirm = Scene.Go("QuitGamePane");
		Pause2Label sure = Custom("Pause2Label", confirm.transform, 0.5f, 0.6f, 300f, 50f, "label_sure_restart").AddComponent<Pause2Label>();
		sure.guiTexture.enabled = false;
		// Index 0 is the restart question and index 1 the quit question. Each has a centred rect
		// of its own width, 300 and 260.
		sure.textures = Scene.Texs("label_sure_restart", "label_sure_quit");
		sure.rects = new Rect[] { new Rect(-150f, -25f, 300f, 50f), new Rect(-130f, -25f, 260f, 50f) };
		Button<StageYesButton>("StageYesButton", confirm.transform, 0.4f, 0.45f, "btn_yes").guiTexture.enabled = false;
		Button<StageNoButton>("StageNoButton", confirm.transform, 0.6f, 0.45f, "btn_no").guiTexture.enabled = false;

		// revive, game over and result panes
		GameObject revive = Gui("RevivePane", null, 0.5f, 0.5f, 400f, 240f, "pane_revive", false);
		revive.AddComponent<RevivePane>();
		Gui("ReviveLabel", revive.transform, 0.5f, 0.55f, 360f, 60f, "label_revive_1_energy", false);
		EventButton("RevivePaneYesButton", revive.transform, 0.4f, 0.4f, 120f, 50f, "btn_yes", "Yes");
		EventButton("RevivePaneNoButton", revive.transform, 0.6f, 0.4f, 120f, 50f, "btn_no", "No");
		GameObject gameOver = Gui("GameOverLabel", null, 0.5f, 0.85f, 300f, 60f, "label_gameover", false);
		gameOver.AddComponent<AudioSource>();
		gameOver.AddComponent<GameOverPane>();
		GameObject result = Gui("ResultPane", null, 0.5f, 0.5f, 500f, 360f, "pane_result", false);
		result.AddComponent<ResultPane>();
		Gui("StageClear", result.transform, 0.5f, 0.72f, 300f, 60f, "label_stage_clear", false);
		Gui("StageFail", result.transform, 0.5f, 0.72f, 300f, 60f, "label_stage_fail", false);
		// Three 7-digit numbers stacked 0.08 apart in the result pane.
		Number("original Money", result.transform, 0.6f, 0.6f, 7);
		Number("earn Money", result.transform, 0.6f, 0.52f, 7);
		Number("final Money", result.transform, 0.6f, 0.44f, 7);
		EventButton("RestartButton", result.transform, 0.35f, 0.3f, 120f, 50f, "btn_restart", "Restart");
		EventButton("NextButton", result.transform, 0.5f, 0.3f, 120f, 50f, "btn_next", "Next");
		EventButton("QuitButton", result.transform, 0.65f, 0.3f, 120f, 50f, "btn_quit", "Quit");

		// the intro ("stage N") and the loading screen
		GameObject intro = Scene.Go("BattleStartScene");
		Gui("BattleStartBg", intro.transform, 0.5f, 0.5f, 960f, 120f, "battle_start_bg", false).AddComponent<BattleStartPane>().bg = true;
		Gui("BattleStartTitle", intro.transform, 0.45f, 0.5f, 160f, 50f, "label_stage", false);
		// Two digits for the stage number beside the title.
		Number("LevelDisplay", intro.transform, 0.6f, 0.5f, 2);
		// Unlike every other loading object, this one carries bg = true.
		Gui("LoadingBg", null, 0f, 1f, 960f, 640f, "loading_bg", false).AddComponent<Loading>().bg = true;
		Gui("LoadingTitle", null, 0.5f, 0.5f, 300f, 60f, "label_loading", false).AddComponent<Loading>();

		// the stage: it starts on its own from the prefabs when the factory did not leave its live objects
		GameObject stage = Scene.Go("StartStage");
		StartStage ss = stage.AddComponent<StartStage>();
		ss.mapType = mapType;
		ss.slot1 = slot1;
		ss.slot2 = slot2;
		ss.displayScore = score;
		// Both objects are made fresh from Catalog and handed over through Catalog.Asset, like the
		// mob prefabs.
		ss.robotSelection = Catalog.Asset(Catalog.RobotSelection());
		ss.ironSlaysMain = Catalog.Asset(Catalog.IronSlaysMain());
		ss.stage = 1;
		ss.subWeaponAId = -1;
		ss.subWeaponBId = -1;
		ss.coreId = -1;
		// maxMobCount is 6 here, while each stage's own max is 5, 6 or 8.
		ss.maxMobCount = 6;
	}
}
