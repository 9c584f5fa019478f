/*
 * Builds the factory level's scene in code. It makes the camera and stage, the factory and its
 * Escape handlers, the title, the robot-choosing buttons, the money and cost numbers, the part
 * list, the buy pane, the achievement, map and auto-aim screens, and the loading screens, then
 * fills StartFactory's fields with them. Build loads the shared digits array first, because
 * Numbers reads it on every call. RobotSelection and IronSlaysMain are made only when no object
 * with their tag exists yet. Px places insets in absolute pixels from the bottom left; Label,
 * Button, Slide, Spec, Numbers, UnlockMap and AutoAim all build on it.
 */
using UnityEngine;

// Level 0, the factory, as its scene holds it: the title, the robot factory and its panes, the achievements,
// map and auto-aim screens, with the names, tags, children and inspector values the factory scripts look up.
// GUI rectangles are in pixels of the 960 x 640 screen (origin bottom left).
static class FactoryLevel
{
	/// <summary>
	/// Set at the start of each Build; every DisplayNumbers made by Numbers shares this one array.
	/// </summary>
	static Texture[] digits;

	public static void Build()
	{
		digits = Scene.Texs("digit0", "digit1", "digit2", "digit3", "digit4", "digit5", "digit6", "digit7", "digit8", "digit9");

		// kept across levels once made (DontDestroyOnLoad); IronSlaysMain's Awake finds RobotSelection by tag
		GameObject robotSelection = GameObject.FindWithTag("RobotSelection");
		if (robotSelection == null) robotSelection = Catalog.RobotSelection();
		if (GameObject.FindWithTag("IronSlaysMain") == null) Catalog.IronSlaysMain();

		GameObject cam = Scene.Go("Main Camera", null, "MainCamera");
		cam.AddComponent<Camera>();
		cam.AddComponent<Animation>();
		cam.transform.position = new Vector3(0f, 3f, -10f);
		GameObject stage = Scene.Go("Map_Factory_Stage");
		stage.AddComponent<Animation>();

		// the factory: its Start sets the USD label up (made before it); its Update comes before the buttons' that read its state
		USDLabel usd = Label<USDLabel>("USDLabel", null, 600, 160, 100, 40, "usd_0.99");
		usd.textureArray = Scene.Texs("usd_0.99", "usd_1.99");
		usd.gameObject.AddComponent<Money>().isCost = true;
		GameObject factory = Scene.Go("StartFactory");
		factory.AddComponent<AudioSource>();
		StartFactory f = factory.AddComponent<StartFactory>();
		factory.AddComponent<ItemMallManager>();

		// Escape's two handlers (the quit pane's first: Escape that brings Back to the title does not also open it),
		// their Update too before the buttons that show the state they change
		Transform quit = Label<QuitGamePane>("QuitGamePane", null, 280, 220, 400, 200, "quit_pane").transform;
		// Yes and No are told apart only by their eventSourceName.
		Button<GUITextureButton>("QuitYesButton", quit, 320, 240, 140, 60, "yes_button").eventSourceName = "Yes";
		Button<GUITextureButton>("QuitNoButton", quit, 500, 240, 140, 60, "no_button").eventSourceName = "No";
		Button<BackButton>("BackButton", null, 20, 570, 120, 60, "back_button");

		// title
		GameObject bgScreen = Px("BgScreen", null, 0, 0, 960, 640, "bg_screen");
		GameObject logo = Px("Logo", null, 240, 380, 480, 200, "logo");
		Label<logoChineseName>("logochinesename", null, 330, 330, 300, 50, "logo_chinese_name");
		Button<StartButton>("StartButton", null, 380, 180, 200, 80, "start_button");
		Button<AchievementButton>("AchievementButton", null, 380, 90, 200, 70, "achievement_button");
		Button<RestoreButton>("RestoreButton", null, 20, 20, 150, 50, "restore_button");
		Button<BuyFullVerButton>("BuyFullVerButton", null, 790, 20, 150, 50, "full_version_button");
		Button<DicussButton>("DicussButton", null, 790, 80, 150, 50, "review_button");
		Button<LeaderboardButton>("LeaderboardButton", null, 790, 140, 150, 50, "leaderboard_button");
		Button<GCShowAchievementButton>("GCShowAchievementButton", null, 790, 200, 150, 50, "gc_achievements_button");

		// choosing the robot: part categories (they slide in), item mall products, hints
		Label<NewChooseRobotTitle>("ChooseRobotTitle", null, 20, -60, 400, 60, "choose_robot_title").isTitle = true;
		Label<NewChooseRobotTitle>("SelectionBg", null, 520, -300, 420, 290, "selection_bg");
		// The six categories pair up by height: body and main weapon at 0.80, booster and sub
		// weapon A at 0.68, sub weapon B and core at 0.56. All start at viewport x -0.2.
		Slide<NewChooseBodyButton>("BodyButton", 0.80f, "body_button");
		Slide<NewChooseBoosterButton>("BoosterButton", 0.68f, "booster_button");
		// the slot-gated categories light (textures[1]) while the booster has the slots, else stay locked (textures[0])
		Slide<NewChooseSubBButton>("SubWeaponBButton", 0.56f, "sub_weapon_b_button").textures = Scene.Texs("sub_weapon_b_button_locked", "sub_weapon_b_button");
		Slide<NewChooseMainButton>("MainWeaponButton", 0.80f, "main_weapon_button");
		Slide<NewChooseSubAButton>("SubWeaponAButton", 0.68f, "sub_weapon_a_button").textures = Scene.Texs("sub_weapon_a_button_locked", "sub_weapon_a_button");
		Slide<NewChooseCoreButton>("CoreButton", 0.56f, "core_button").textures = Scene.Texs("core_button_locked", "core_button");
		// The two buy buttons differ only in height, texture and product identifier. Both set
		// robotUndefinedState.
		NewChooseBuyButton buy = Slide<NewChooseBuyButton>("BuyMoneyButton", 0.30f, "buy_money150000_button");
		buy.robotUndefinedState = true;
		buy.buyProductIdentifier = "money150000";
		buy = Slide<NewChooseBuyButton>("BuyEnegyButton", 0.20f, "buy_enegy15_button");
		buy.robotUndefinedState = true;
		buy.buyProductIdentifier = "enegy15";
		Label<RotateLabel>("RotateLabel", null, 380, 60, 200, 40, "rotate_label");
		Label<ScrollLabel>("ScrollLabel", null, 600, 210, 200, 30, "scroll_label");

		// money and energy (shown while choosing the robot), costs (shown by StartFactory while choosing parts)
		Numbers("Money", null, 560, 590, 7, null, "money_icon").gameObject.AddComponent<Money>();
		Numbers("Enegy", null, 800, 590, 3, null, "enegy_icon").gameObject.AddComponent<Money>();
		Numbers("BuyCost", null, 600, 160, 7, "money_sign", null).gameObject.AddComponent<Money>().isCost = true;
		Numbers("EnegyCost", null, 600, 120, 3, "enegy_sign", null).gameObject.AddComponent<Money>().isCost = true;
		// A plain holder with no texture; its icon and description children start hidden.
		Transform achCost = Scene.Go("AchievementCost").transform;
		achCost.gameObject.AddComponent<AchievementCost>();
		achCost.gameObject.AddComponent<Money>().isCost = true;
		Px("AchCostIcon", achCost, 600, 120, 60, 60, null).guiTexture.enabled = false;
		Px("AchCostDesc", achCost, 670, 120, 250, 60, null).guiTexture.enabled = false;

		// the part list: three slots, subtitle, two spec rows, level, unlock hint, buttons
		GUITexture[] slots = new GUITexture[3];
		for (int i = 0; i < 3; i++) {
			// The slots stand 110 px apart at y 470, 360 and 250. Only the middle one (i = 1) is a
			// SelectLabel; the others are Buttons.
			slots[i] = Label<SelectionSlot>("SelectionSlot" + i, null, 600, 470 - 110 * i, 300, 100, null).guiTexture;
			slots[i].GetComponent<SelectionSlot>().selectionType = i == 1 ? SelectionSlot.SelectionType.SelectLabel : SelectionSlot.SelectionType.Button;
		}
		SelectionSlot subTitle = Label<SelectionSlot>("SelectionSubTitle", null, 560, 590, 300, 40, null);
		subTitle.selectionType = SelectionSlot.SelectionType.SubTitle;
		subTitle.gameObject.AddComponent<CustomGUITexture>();
		// The two spec rows sit 90 px apart, each with three 40 px icons spaced 45 px from x 150.
		GUITexture specTitle1 = Spec("SpecTitle1", 150, 450, 130, SelectionSlot.SelectionType.SpecTitle);
		GUITexture specTitle2 = Spec("SpecTitle2", 150, 360, 130, SelectionSlot.SelectionType.SpecTitle);
		GUITexture[] specIcons1 = new GUITexture[3], specIcons2 = new GUITexture[3];
		for (int i = 0; i < 3; i++) {
			specIcons1[i] = Spec("SpecIcon1_" + i, 150 + 45 * i, 410, 40, SelectionSlot.SelectionType.SpecIcon);
			specIcons2[i] = Spec("SpecIcon2_" + i, 150 + 45 * i, 320, 40, SelectionSlot.SelectionType.SpecIcon);
		}
		DisplayNumbers levelDisplay = Numbers("LevelDisplay", null, 860, 420, 2, null, null);
		levelDisplay.gameObject.AddComponent<LevelDisplay>();
		Px("LevelLabel", levelDisplay.transform, 820, 420, 40, 30, "level_label");
		GameObject unlockRobot = Px("UnlockRobot", null, 600, 100, 300, 60, null);
		unlockRobot.guiTexture.enabled = false;
		// BuyButton and LevelButton share the rect (640, 5, 140, 30).
		Button<BuyButton>("BuyButton", null, 640, 5, 140, 30, "buy_button").cantBuyTexture = Scene.Tex("cant_buy_button");
		Button<LevelButton>("LevelButton", null, 640, 5, 140, 30, "level_up_button").cantLevelUpTexture = Scene.Tex("cant_level_up_button");
		Button<EquipButton>("EquipButton", null, 800, 5, 140, 30, "equip_button").equippedTexture = Scene.Tex("equipped_button");
		GameObject levelUpInfo = Scene.Go("LevelUpInfo");
		levelUpInfo.AddComponent<EnegyCost>();
		// The label starts inactive under an EnegyCost holder.
		Px("LevelUpLabel", levelUpInfo.transform, 640, 40, 140, 30, "level_up_label").active = false;

		// the buy / upgrade pane
		Transform pane = Scene.Go("BuyPane").transform;
		pane.gameObject.AddComponent<NewBuyPane>().labelTexture = Scene.Texs("label_armor", "label_power", "label_speed", "label_slot", "label_sword", "label_level");
		Px("BuyPaneBg", pane, 280, 180, 400, 280, "buy_pane");
		Button<GUITextureButton>("OKButton", pane, 300, 190, 140, 50, "buy_ok_button").eventSourceName = "OK";
		Button<GUITextureButton>("BackButton", pane, 520, 190, 140, 50, "buy_back_button").eventSourceName = "Back";
		// Rows 1 to 3 sit at y 380, 340 and 300, each with an arrow and two 3-digit numbers named
		// like attrNum1-1 and attrNum1-2.
		for (int i = 1; i <= 3; i++) {
			Px("LabelSlot" + i, pane, 300, 420 - 40 * i, 100, 30, "label_slot" + i);
			Px("LevelUp" + i, pane, 540, 420 - 40 * i, 30, 30, "level_up_arrow");
			Numbers("attrNum" + i + "-1", pane, 420, 420 - 40 * i, 3, null, null);
			Numbers("attrNum" + i + "-2", pane, 580, 420 - 40 * i, 3, null, null);
		}
		Numbers("MoneyCost", pane, 320, 250, 7, "money_sign", null);
		Numbers("EnegyCost", pane, 540, 250, 3, "enegy_sign", null);
		// The three labels share one rect over the rows.
		Px("BuyConfirmLabel", pane, 300, 420, 360, 30, "buy_confirm_label");
		Px("UpgradeConfirmLabel", pane, 300, 420, 360, 30, "upgrade_confirm_label");
		Px("LevelAttrLabel", pane, 300, 420, 360, 30, "level_max_label");

		// achievements
		Label<AchievementTitle>("AchievementTitle", null, 280, 560, 400, 60, "achievement_title");
		GameObject[] achSlots = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			// Slots stand 310 px apart at x 20, 330 and 640. Their children take the same 310 * i
			// shift, and id is the slot's index.
			AchDisplaySlot slot = Label<AchDisplaySlot>("AchDisplaySlot" + i, null, 20 + 310 * i, 150, 300, 380, "ach_slot");
			slot.achieved = Scene.Texs("ach_locked", "ach_achieved");
			slot.id = i;
			Label<AchDisplayItem>("AchIcon", slot.transform, 110 + 310 * i, 420, 100, 100, null);
			Label<AchDisplayItem>("AchDesc", slot.transform, 40 + 310 * i, 250, 260, 150, null);
			Label<AchDisplayItem>("AchStatus", slot.transform, 120 + 310 * i, 170, 80, 60, null);
			achSlots[i] = slot.gameObject;
		}

		// choosing the map
		Label<ChooseMapTitle>("ChooseMapTitle", null, 280, 560, 400, 60, "choose_map_title");
		GUITexture[] mapSlots = new GUITexture[3];
		for (int i = 0; i < 3; i++) {
			// Map slots stand at y 420, 270 and 120. The first two get resizePercent 80 and the
			// third 0.
			mapSlots[i] = Label<MapSlot>("MapSlot" + i, null, 150, 420 - 150 * i, 300, 140, null).guiTexture;
			mapSlots[i].GetComponent<MapSlot>().resizePercent = i == 2 ? 0f : 80f;
		}
		Label<MapSlotLight>("MapSlotLight", null, 140, 110, 320, 160, "map_slot_light");
		EarthIcon earth = Label<EarthIcon>("EarthIcon", null, 560, 160, 300, 300, "earth_jungle");
		earth.earthTextures = Scene.Texs("earth_jungle", "earth_seabase", "earth_frontline");
		Label<EarthLight>("EarthLight", null, 540, 140, 340, 340, "earth_light");
		// the earth point and the map line place themselves from the top left corner
		EarthPoint point = Label<EarthPoint>("EarthPoint", null, 650, -340, 20, 20, "earth_point");
		point.transform.position = new Vector3(0f, 1f, 0f);
		// Three points, in the same order as the earth textures and the StartFactory map textures:
		// jungle, seabase, frontline.
		point.pos = new Vector2[] { new Vector2(650f, 320f), new Vector2(720f, 370f), new Vector2(790f, 300f) };
		point.gameObject.AddComponent<CustomGUITexture>();
		MapLine line = Label<MapLine>("MapLine", null, 450, -320, 200, 10, "map_line_jungle");
		line.transform.position = new Vector3(0f, 1f, 0f);
		line.lineTextures = Scene.Texs("map_line_jungle", "map_line_seabase", "map_line_frontline");
		line.linePos = new Vector2(450f, 310f);
		line.gameObject.AddComponent<CustomGUITexture>();
		// Both unlock labels share the rect (150, 120, 300, 50) and start hidden.
		UnlockMap("UnlockSeaBase", StartFactory.ChooseMapType.SeaBase);
		UnlockMap("UnlockFrontLine", StartFactory.ChooseMapType.FrontLine);

		// choosing auto-aim
		Label<ChooseAutoAimTitle>("ChooseAutoAimTitle", null, 280, 560, 400, 60, "choose_auto_aim_title");
		// On at x 200 and off at x 560, both at y 250.
		AutoAim("AutoAimOnButton", true, 200);
		AutoAim("AutoAimOffButton", false, 560);

		// the way on, loading screens
		Button<OkButton>("OkButton", null, 800, 5, 140, 30, "ok_button");
		Label<Loading>("LoadingTitle", null, 330, 300, 300, 60, "loading_title");
		// Placed at the top-left viewport corner with its inset from y -640, so the 960 x 640
		// image covers the whole screen. bgDepth -1 is set only here.
		Loading loadingBg = Label<Loading>("LoadingBg", null, 0, -640, 960, 640, "loading_bg");
		loadingBg.transform.position = new Vector3(0f, 1f, 0f);
		loadingBg.bg = true;
		loadingBg.bgDepth = -1;

		// the factory's inspector values
		f.guiLogo = logo;
		f.guiBgScreen = bgScreen;
		f.camWaitTime = 1f;
		f.camPlayTime = 3f;
		f.scrollLength = 40f;
		f.robotSelection = robotSelection;
		f.selectionSlots = slots;
		f.selectionSubTitle = subTitle.guiTexture;
		f.selectionSpecTitle1 = specTitle1;
		f.selectionSpecIcon1 = specIcons1;
		f.selectinoSpecTitle2 = specTitle2;
		f.selectionSpecIcon2 = specIcons2;
		f.unlockRobot = unlockRobot.guiTexture;
		f.levelDisplay = levelDisplay.gameObject;
		// Starts on Jungle. The map textures follow the same jungle, seabase, frontline order as
		// the earth and line textures.
		f.tmpMapType = StartFactory.ChooseMapType.Jungle;
		f.mapTextures = Scene.Texs("map_jungle", "map_seabase", "map_frontline");
		f.mapSlots = mapSlots;
		f.earthIcon = earth.guiTexture;
		f.earthPoint = point.guiTexture;
		f.mapLine = line.guiTexture;
		f.factoryStage = stage.transform;
		f.stageRotateAngle = 5f;
		f.achDisplaySlots = achSlots;
	}

	static GameObject Px(string name, Transform parent, float x, float y, float w, float h, string texture)
	{
		// The transform stays at (0, 0), so the inset is absolute pixels from the bottom left,
		// unlike BattleLevel's centred insets.
		return Scene.Gui(name, parent, 0f, 0f, new Rect(x, y, w, h), texture);
	}

	static T Label<T>(string name, Transform parent, float x, float y, float w, float h, string texture) where T : Component
	{
		return Px(name, parent, x, y, w, h, texture).AddComponent<T>();
	}

	// a button: its normal and pressed textures
	static T Button<T>(string name, Transform parent, float x, float y, float w, float h, string texture) where T : CustomButtonTextures
	{
		T b = Label<T>(name, parent, x, y, w, h, texture);
		// textures[0] is the texture Px already loaded for this name, and textures[1] is the same
		// name with "_pressed".
		b.textures = new Texture[] { b.guiTexture.texture, Scene.Tex(texture + "_pressed") };
		return b;
	}

	// a factory button that waits off screen, left, and slides in (iTween) while choosing the robot
	static T Slide<T>(string name, float y, string texture) where T : CustomButtonTextures
	{
		T b = Button<T>(name, null, 0, 0, 110, 55, texture);
		// The inset is (0, 0, 110, 55), so moving the transform to viewport x -0.2 puts the whole
		// button past the left edge.
		b.transform.position = new Vector3(-0.2f, y, 0f);
		return b;
	}

	static GUITexture Spec(string name, float x, float y, float w, SelectionSlot.SelectionType type)
	{
		// Every spec label is 35 px high; only its width and type vary.
		SelectionSlot s = Label<SelectionSlot>(name, null, x, y, w, 35, null);
		s.selectionType = type;
		return s.guiTexture;
	}

	// DisplayNumbers: Digit0 (ones) to DigitN-1 tagged Digit, Comma0/Comma1 tagged Comma, an optional CostSign;
	// the holder shows an icon of its own or none
	static DisplayNumbers Numbers(string name, Transform parent, float x, float y, int count, string sign, string icon)
	{
		// With no icon the holder is a plain object with no texture of its own. With one, it shows
		// a 30 x 30 icon at (x, y).
		GameObject go = icon == null ? Scene.Go(name, parent) : Px(name, parent, x, y, 30, 30, icon);
		DisplayNumbers n = go.AddComponent<DisplayNumbers>();
		n.digits = digits;
		// commas[0] is left null, unlike BattleLevel's "comma_blank".
		n.commas = new Texture[] { null, Scene.Tex("comma") };
		if (sign != null) {
			n.costSign = Scene.Tex(sign);
			// The sign sits 30 px left of x and starts hidden.
			Px("CostSign", go.transform, x - 30, y, 30, 30, sign).guiTexture.enabled = false;
		}
		for (int i = 0; i < count; i++) {
			// Digit i is at x + 25(count - i), so the ones come rightmost. For count 7, Digit0 is
			// at x+175 and Digit6 at x+25. Comma0 (i = 3) goes at x+120, in the 5 px between
			// Digit3 (x+100..x+120) and Digit2 (x+125).
			Px("Digit" + i, go.transform, x + 25 * (count - i), y, 20, 30, null).tag = "Digit";
			if (i % 3 == 0 && i > 0) Px("Comma" + (i / 3 - 1), go.transform, x + 25 * (count - i) + 20, y, 5, 30, null).tag = "Comma";
		}
		// Hides every child texture (digits, commas, sign), so only the holder's icon, if any,
		// shows at first.
		foreach (GUITexture t in go.GetComponentsInChildren<GUITexture>()) {
			if (t.gameObject != go) t.enabled = false;
		}
		return n;
	}

	static void UnlockMap(string name, StartFactory.ChooseMapType map)
	{
		unlockMap u = Label<unlockMap>(name, null, 150, 120, 300, 50, null);
		u.mapType = map;
		u.unlockSeaBase = Scene.Tex("unlock_seabase");
		u.unlockFrontLineBase = Scene.Tex("unlock_frontline");
		u.guiTexture.enabled = false;
	}

	static void AutoAim(string name, bool on, float x)
	{
		string texture = on ? "auto_aim_on" : "auto_aim_off";
		AutoAimButton b = Label<AutoAimButton>(name, null, x, 250, 200, 120, texture);
		// textures[0] is the plain texture.
		b.textures = Scene.Texs(texture, texture + "_chosen");	// the chosen one shows textures[1]
		b.on = on;
		b.dimColor = 0x33;
		b.brightColor = 0x80;
	}
}
