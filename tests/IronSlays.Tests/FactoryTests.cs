/*
 * Drives the title and factory screens through Play, which sends text commands (clicks, keys,
 * touches, waits) to the host and returns the screen dump. The tests then check that dump, the
 * static money and energy fields and the PlayerPrefs save lines. Each test begins with Play.Start,
 * which makes a new temp prefs file unless given one; one test restarts on the path it kept to
 * check what was saved. Most tests reach the robot screen with the same two commands. The starting
 * 2000 money and 3 energy underlie every expected total.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The factory (level 0), played through the host as a player would,
// then the rules they rest on: buying refused when short or locked, slot gating of the categories, the map unlock.
public class FactoryTests
{
	/// <summary>
	/// Start leads to the robot screen, and the six-second wait lets the camera arrive before any
	/// input is sent, as LaunchTests also waits.
	/// </summary>
	const string ToChooseRobot = "click StartButton", CamMoves = "wait 6";

	[Fact]
	public void BrowsePartsByCategoryKeysSwipesAndTurnTheStage()
	{
		Play.Start();
		Play.Do(ToChooseRobot, CamMoves);
		foreach (string category in new[] { "Body", "Booster", "MainWeapon", "SubWeaponA" }) {
			// Each category opens on selection 0 at the start of a game, which is the part
			// equipped by default.
			Assert.Contains("robot " + category + ", selection 0,", Play.Do("click " + category + "Button"));	// the equipped part
			Play.Do("click BackButton");
		}
		// DownArrow on the first body must not wrap round to the last.
		string s = Play.Do("click BodyButton", "key DownArrow");
		Assert.Contains("selection 0,", s);	// stops at the first
		Assert.Contains("SelectionSubTitle: title_body_Light", s);
		Assert.Contains("LevelDisplay/Digit0: digit1", s);
		// From selection 0 a single upward swipe lands on 2, where Knight shows its lock behind
		// Light level 2.
		s = Play.Do("touch SelectionSlot1 1 0 100");	// a swipe up steps twice
		Assert.Contains("selection 2,", s);
		Assert.Contains("UnlockRobot: unlock_light_lv2", s);
		// Selection 3 is priced by an achievement rather than by money, so its cost shows the
		// achievement icon.
		Assert.Contains("AchievementCost/AchCostIcon: ach_icon_kill3", Play.Do("key UpArrow"));
		s = Play.Do("key UpArrow", "key UpArrow");
		Assert.Contains("selection 4,", s);	// stops at the last
		Assert.Contains("USDLabel: usd_0.99", s);
		// Trace: the downward swipe steps from 4 back to 2, then DownArrow reaches 1, Heavy, whose
		// thousands digit of 1,500 is 1.
		Assert.Contains("BuyCost/Digit3: digit1", Play.Do("touch SelectionSlot1 1 0 -100", "key DownArrow"));	// Heavy: 1,500
	}

	[Fact]
	public void KeysAndADragTurnTheFactoryStage()
	{
		Play.Start();
		Transform stage = GameObject.Find("Map_Factory_Stage").transform;
		Play.Do(ToChooseRobot, CamMoves, "key LeftArrow");
		float turned = stage.eulerAngles.y;
		// The stage is expected to start at a yaw of 0, so any turn from LeftArrow shows as a
		// non-zero angle.
		Assert.NotEqual(0f, turned);
		Play.Do("touch RotateLabel 1 100 0");
		Assert.NotEqual(turned, stage.eulerAngles.y);
	}

	[Fact]
	public void EquipAnOwnedPartKeepsItAfterARestart()
	{
		string prefs = Play.Start();
		// UpArrow picks selection 1, Heavy; Buy then OK buys it with the starting money, leaving
		// it owned but not yet equipped.
		string s = Play.Do(ToChooseRobot, CamMoves, "click BodyButton", "key UpArrow", "click BuyButton", "click OKButton");
		Assert.Contains("EquipButton: equip_button", s);
		Assert.Contains("EquipButton: equipped_button", Play.Do("click EquipButton"));
		Play.Do("click BackButton", "click OkButton", "quit");	// ChooseMap saves the equipment

		// Restarting on the same prefs path proves the equipped body was written to the save and
		// not only held in memory.
		Play.Start(0, prefs);
		s = Play.Do(ToChooseRobot, CamMoves, "click BodyButton");
		Assert.Contains("robot Body, selection 1,", s);
		Assert.Contains("EquipButton: equipped_button", s);
	}

	[Fact]
	public void BuyAndUpgradeTakeExactlyTheCostsAndAreSaved()
	{
		Play.Start();
		string s = Play.Do(ToChooseRobot, CamMoves, "click BodyButton", "click LevelButton");
		Assert.Contains("BuyPane/UpgradeConfirmLabel", s);
		Assert.Contains("BuyPane/MoneyCost/Digit2: digit8", s);	// Light's level 2: 800
		s = Play.Do("click OKButton");
		Assert.Contains("LevelDisplay/Digit0: digit2", s);
		// 2000 minus the 800 upgrade leaves 1200; energy is untouched.
		Assert.Contains("money 1200, energy 3", s);

		s = Play.Do("click BackButton", "click BoosterButton", "key UpArrow", "key UpArrow", "click BuyButton");
		Assert.Contains("BuyPane/BuyConfirmLabel", s);
		Assert.Contains("BuyPane/attrNum2-1/Digit0: digit2", s);	// Hydro's level 1: 2 slots
		Assert.Contains("BuyPane/EnegyCost/Digit0: digit2", s);	// for 2 energy
		s = Play.Do("click OKButton");
		Assert.Contains("LevelDisplay/Digit0: digit1", s);
		// Hydro costs energy only, so 3 minus 2 leaves 1 and the 1200 money stays.
		Assert.Contains("money 1200, energy 1", s);
		Assert.Contains(";1200;1;", PlayerPrefs.GetString("IrMain"));
		Assert.StartsWith("itemver,2;0:2;2:1;", PlayerPrefs.GetString("IrItems"));
	}

	[Fact]
	public void ItemMallGoesToBillingUnpaidAndRestoresNothing()
	{
		Play.Start();
		// Restore runs from the title, before the factory.
		Assert.Contains("start restoring transaction | finish restoring transaction", Play.Do("click RestoreButton", "wait 1"));
		Play.Do(ToChooseRobot, CamMoves);
		Assert.Contains("purchasing $150000 ... | purchase failed: not paid", Play.Do("click BuyMoneyButton", "wait 1"));
		Assert.Contains("purchasing Enegy 15 ... | purchase failed: not paid", Play.Do("click BuyEnegyButton", "wait 1"));
		// Four UpArrows reach selection 4, Titan, which is priced in real money, so buying it goes
		// to billing.
		string s = Play.Do("click BodyButton", "key UpArrow", "key UpArrow", "key UpArrow", "key UpArrow", "click BuyButton", "click OKButton", "wait 1");
		Assert.Contains("product is not available for sale", s);	// Titan: ItemMallManager sells only the two products
		Assert.Contains("money 2000, energy 3", s);
	}

	[Fact]
	public void APaidPurchaseCreditsAndIsCounted()
	{
		Play.Start();
		Play.Do(ToChooseRobot, CamMoves);
		// The purchase callback is raised directly, standing in for the store's reply.
		IABAndroidManager.RaisePurchaseSucceeded(ItemMallManager.productPrefix + "enegy15");
		Assert.Equal(18, IronSlaysMain.enegy);
		// Trace: energy 3 plus 15 is 18, and money 2000 plus the 1000 reward is 3000.
		Assert.Equal(3000, IronSlaysMain.money);	// the first purchase also earns achievement itemmall1: 1000
		IABAndroidManager.RaisePurchaseSucceeded(ItemMallManager.productPrefix + "money150000");
		// The short wait lets the screen refresh before it is read.
		string s = Play.Do("wait 0.1");
		Assert.Contains("money 153000, energy 18", s);
		// 153000 is 3000 plus 150000; its hundred-thousands digit, Digit5, is 1.
		Assert.Contains("Money/Digit5: digit1", s);
		Assert.Contains("$150000 is purchased", s);
		Assert.Contains(";153000;18;", PlayerPrefs.GetString("IrMain"));
		Assert.EndsWith(";2", PlayerPrefs.GetString("IrMain"));	// two item-mall purchases
	}

	[Fact]
	public void AchievementsScreenCyclesThreeSlotsWithStatus()
	{
		Play.Start();
		IABAndroidManager.RaisePurchaseSucceeded(ItemMallManager.productPrefix + "enegy15");	// earns itemmall1, the last
		string s = Play.Do("click AchievementButton");
		// The list is shown with the last achievement in slot 0, then the first and second, so
		// slot 1 starts on kill3.
		Assert.Contains("AchDisplaySlot0/AchIcon: ach_icon_itemmall1", s);	// wrapped round
		Assert.Contains("AchDisplaySlot0/AchStatus: ach_achieved", s);
		Assert.Contains("AchDisplaySlot1/AchIcon: ach_icon_kill3", s);
		Assert.Contains("AchDisplaySlot1/AchStatus: ach_locked", s);
		// LeftArrow moves the window forward by one, so slot 1 shows the second achievement; two
		// RightArrows move it back two, wrapping to the last.
		Assert.Contains("AchDisplaySlot1/AchIcon: ach_icon_junglegun5", Play.Do("key LeftArrow"));
		Assert.Contains("AchDisplaySlot1/AchIcon: ach_icon_itemmall1", Play.Do("key RightArrow", "key RightArrow"));
		Assert.Contains("factory Open", Play.Do("click OkButton"));
	}

	[Fact]
	public void ChooseMapAndAutoAimThenTheLevelHasTheEquippedRobot()
	{
		Play.Start();
		Play.Do(ToChooseRobot, CamMoves, "click BodyButton", "key UpArrow", "click BuyButton", "click OKButton", "click EquipButton", "click BackButton");
		Assert.Contains("factory ChooseMap", Play.Do("click OkButton"));
		Assert.EndsWith(";1,0,0,-1,-1,-1", PlayerPrefs.GetString("IrItems"));	// the equipment saved
		// DownArrow from the first map wraps round to FrontLine, and OK does nothing on a locked
		// map.
		string s = Play.Do("key DownArrow", "click OkButton");	// wraps round to FrontLine, locked: OK stays
		Assert.Contains("UnlockFrontLine: unlock_frontline", s);
		Assert.Contains("factory ChooseMap", s);
		Assert.Contains("factory ChooseAutoAim", Play.Do("key UpArrow", "click OkButton"));
		Assert.Contains("AutoAimOffButton: auto_aim_off_chosen", Play.Do("click AutoAimOffButton"));
		Play.Do("click OkButton", "wait 1");
		// OK on the auto-aim screen loads level 1, the battle scene, carrying over the bought
		// Heavy body and the chosen auto-aim setting.
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal("RobotHeavy(Clone)", GameObject.FindWithTag("Player").name);
		Assert.False(GameObject.FindWithTag("RobotSelection").GetComponent<RobotSelection>().GetAutoAim());
	}

	[Fact]
	public void BackAndEscapeStepBackThroughTheStates()
	{
		Play.Start();
		// Two OKs step from ChooseRobot through ChooseMap to ChooseAutoAim.
		Assert.Contains("factory ChooseAutoAim", Play.Do(ToChooseRobot, CamMoves, "click OkButton", "click OkButton"));
		Assert.Contains("factory ChooseMap", Play.Do("key Escape"));
		Assert.Contains("factory ChooseRobot", Play.Do("click BackButton"));
		Assert.Contains("robot Body", Play.Do("click BodyButton"));
		// Escape with a category open closes the category but stays in ChooseRobot.
		Assert.Contains("factory ChooseRobot, robot Undefined", Play.Do("key Escape"));
		Assert.Contains("factory Open", Play.Do("click BackButton"));
	}

	[Fact]
	public void QuitDialogHidesTheTitleAndYesEnds()
	{
		Play.Start();
		// Escape on the title opens the quit pane, and every title element must be hidden behind
		// it.
		string s = Play.Do("key Escape");
		Assert.Contains("QuitGamePane/QuitYesButton: yes_button", s);
		Assert.DoesNotContain("StartButton", s);
		Assert.DoesNotContain("AchievementButton", s);
		Assert.DoesNotContain("Logo", s);
		Assert.DoesNotContain("logochinesename", s);
		s = Play.Do("click QuitNoButton");
		Assert.DoesNotContain("QuitGamePane", s);
		Assert.Contains("StartButton: start_button", s);
		Play.Do("key Escape", "click QuitYesButton");
		Assert.True(Host.Quitting);
	}

	[Fact]
	public void LinksAndGameCenterButtonsByPlatform()
	{
		Play.Start();
		Play.Do("click BuyFullVerButton");
		// On Android the full-version button opens its link, and the three platform buttons are
		// not created at all.
		Assert.Equal(new[] { "http://itunes.com/apps/armorslays/" }, Engine.OpenedUrls);
		Assert.Null(GameObject.Find("LeaderboardButton"));
		Assert.Null(GameObject.Find("DicussButton"));
		Assert.Null(GameObject.Find("GCShowAchievementButton"));

		Play.Start(0, null, RuntimePlatform.IPhonePlayer);
		// Console output is captured to count the sign-in lines, and restored in finally so a
		// failed click cannot leave it redirected.
		TextWriter console = Console.Out;
		StringWriter said = new StringWriter();
		Console.SetOut(said);
		try { Play.Do("click BuyFullVerButton", "click DicussButton", "click LeaderboardButton", "click GCShowAchievementButton"); }
		finally { Console.SetOut(console); }
		Assert.Equal("itms-apps://itunes.com/apps/armorslays/", Engine.OpenedUrls[0]);
		Assert.StartsWith("itms-apps://ax.itunes.apple.com/", Engine.OpenedUrls[1]);
		// The sign-in request is logged twice among these clicks.
		Assert.Equal(2, Regex.Matches(said.ToString(), "GameCenter: authenticateLocalPlayer").Count);
	}

	[Fact]
	public void BuyIsRefusedWhenMoneyIsShort()
	{
		Play.Start();
		// Upgrading Light costs 800, leaving 1200; two UpArrows then reach Knight, which is now
		// unlocked but costs more than that.
		string s = Play.Do(ToChooseRobot, CamMoves, "click BodyButton", "click LevelButton", "click OKButton", "key UpArrow", "key UpArrow");
		Assert.Contains("money 1200,", s);	// Light at level 2 opens Knight, which costs 2,500
		Assert.DoesNotContain("UnlockRobot", s);
		Assert.Contains("BuyButton: cant_buy_button", s);
		// With too little money, Buy opens no pane, and the following OK changes nothing.
		s = Play.Do("click BuyButton", "click OKButton");
		Assert.DoesNotContain("BuyPane", s);
		Assert.DoesNotContain("LevelDisplay", s);
		Assert.Contains("money 1200, energy 3", s);
	}

	[Fact]
	public void ALockedBodyWaitsForItsRequiredRobotLevel()
	{
		Play.Start();
		IABAndroidManager.RaisePurchaseSucceeded(ItemMallManager.productPrefix + "money150000");
		// The 150000 credit rules out money as the reason Knight is refused.
		string s = Play.Do(ToChooseRobot, CamMoves, "click BodyButton", "key UpArrow", "key UpArrow", "click BuyButton");
		Assert.Contains("UnlockRobot: unlock_light_lv2", s);	// Knight: until Light reaches level 2
		Assert.Contains("BuyButton: cant_buy_button", s);
		Assert.DoesNotContain("BuyPane", s);
		// Back down to Light, upgrade it to level 2, then return to Knight, which is now buyable.
		s = Play.Do("key DownArrow", "key DownArrow", "click LevelButton", "click OKButton", "key UpArrow", "key UpArrow");
		Assert.DoesNotContain("UnlockRobot", s);
		Assert.Contains("BuyButton: buy_button", s);
		Assert.Contains("LevelDisplay/Digit0: digit1", Play.Do("click BuyButton", "click OKButton"));
	}

	[Fact]
	public void SubAndCoreCategoriesNeedTheBoosterSlots()
	{
		Play.Start();
		string s = Play.Do(ToChooseRobot, CamMoves);	// Jet: 1 slot
		// The newline ends the texture name, so it cannot match the locked variant.
		Assert.Contains("SubWeaponAButton: sub_weapon_a_button\n", s);
		Assert.Contains("SubWeaponBButton: sub_weapon_b_button_locked", s);
		Assert.Contains("robot Undefined", Play.Do("click SubWeaponBButton"));
		Assert.Contains("robot SubWeaponA", Play.Do("click SubWeaponAButton"));
		// UpArrow twice selects Hydro; buying and equipping it gives 2 slots, which opens
		// SubWeaponB but not Core.
		Play.Do("click BackButton", "click BoosterButton", "key UpArrow", "key UpArrow", "click BuyButton", "click OKButton", "click EquipButton", "click BackButton");
		Assert.Contains("robot Undefined", Play.Do("click CoreButton"));	// Hydro: 2 slots
		Assert.Contains("robot SubWeaponB", Play.Do("click SubWeaponBButton"));
		// DownArrow from Hydro selects Wing, whose 3 slots open Core.
		Play.Do("click BackButton", "click BoosterButton", "key DownArrow", "click BuyButton", "click OKButton", "click EquipButton", "click BackButton");
		Assert.Contains("robot Core", Play.Do("click CoreButton"));	// Wing: 3 slots
	}

	[Fact]
	public void SeaBaseOpensAtJungleStage10AndFrontLineStaysLocked()
	{
		Play.Start();
		IronSlaysMain main = GameObject.Find("IronSlaysMain").GetComponent<IronSlaysMain>();
		// Eight finished games take Jungle from stage 1 to stage 9, one short of what SeaBase
		// needs.
		for (int i = 0; i < 8; i++) main.UpdateGameFinished(RobotSelection.AchMapType.Jungle);	// Jungle's saved stage 9
		// OK, then UpArrow to SeaBase, then OK, which stays on ChooseMap while SeaBase is locked.
		string s = Play.Do(ToChooseRobot, CamMoves, "click OkButton", "key UpArrow", "click OkButton");
		Assert.Contains("UnlockSeaBase: unlock_seabase", s);
		Assert.Contains("factory ChooseMap", s);
		main.UpdateGameFinished(RobotSelection.AchMapType.Jungle);	// stage 10
		Assert.DoesNotContain("UnlockSeaBase", Play.Do("wait 0.1"));
		Assert.Contains("UnlockFrontLine: unlock_frontline", Play.Do("key UpArrow"));
		// DownArrow returns to SeaBase, now open, so OK goes on to auto aim.
		s = Play.Do("key DownArrow", "click OkButton");
		Assert.Contains("factory ChooseAutoAim", s);
		Assert.Contains("OkButton: ok_button", s);	// shown only when the map's level can load
	}
}
