/*
 * Drives the game through Play, Host and Engine and checks what the battle on the Jungle level
 * shows and does. Each test starts a session, either fresh or from a save that Save builds by
 * running a first session and changing the owned and equipped parts through IronSlaysMain, then
 * sends waits, clicks, keys and touches. It checks the screen text that Play.Do returns and the
 * live objects. Touches go through Press, Lift and Hold, which put one finger on a joystick's GUI
 * rectangle and advance a frame so the game sees the change. Most tests first wait 3.1 s so the
 * intro is over and the stage state is Start. Player.lives, Player.score, IronSlaysMain.money and
 * StartStage.totalMobKilledCount are static, and the tests read them right after the steps that
 * change them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The battle on the Jungle level (stage load, moving, attacking, changing gun, pause and the way out),
// then the rules they rest on: slots limiting the parts, shoulder-gun overheat, auto-aim, pause stopping time.
public class BattleTests
{
	// A save made by IronSlaysMain itself: the light robot at level 2, the booster at level 2, the other parts at level 1,
	// Jungle on the given stage; more main weapons owned beside the Vulcan.
	static string Save(int booster, int subA, int subB, int core, int stage, params int[] guns)
	{
		// Starts a fresh session; the string it returns is what Save hands back, and the tests
		// pass it as the second argument of Play.Start.
		string prefs = Play.Start(1);
		Play.Do("wait 0.1");	// the catalog has started
		IronSlaysMain main = GameObject.FindWithTag("IronSlaysMain").GetComponent<IronSlaysMain>();
		// Each AddToList takes the list, the part's index and its level; body 0 at level 2 is the
		// light robot.
		main.AddToList(IronSlaysMain.SavedType.BodyList, 0, 2);
		main.AddToList(IronSlaysMain.SavedType.BoosterList, booster, 2);
		// A negative index adds nothing to the owned list, but it is still passed to SetSavedEquip
		// below as the equipped index.
		if (subA >= 0) main.AddToList(IronSlaysMain.SavedType.SubWeaponAList, subA, 1);
		if (subB >= 0) main.AddToList(IronSlaysMain.SavedType.SubWeaponBList, subB, 1);
		if (core >= 0) main.AddToList(IronSlaysMain.SavedType.CoreList, core, 1);
		foreach (int gun in guns) main.AddToList(IronSlaysMain.SavedType.MainWeaponList, gun, 1);
		main.SetSavedEquip(0, booster, 0, subA, subB, core);
		// Each finished Jungle game moves it one stage on, so stage 2 needs one call and stage 1
		// none.
		for (int s = 1; s < stage; s++) main.UpdateGameFinished(RobotSelection.AchMapType.Jungle);
		return prefs;
	}

	static GameObject Robot() { return GameObject.FindWithTag("Player"); }

	/// <summary>
	/// Sorting the names lets one string comparison check the set of guns whatever the order of the
	/// components.
	/// </summary>
	static string Guns() { return string.Join(" ", Robot().GetComponentsInChildren<Gun>().Select(g => g.name).OrderBy(n => n)); }

	/// <summary>
	/// With no mob left it gives 99, so the waiting loops keep waiting instead of Min throwing on
	/// an empty sequence.
	/// </summary>
	static float Nearest() { return GameObject.FindGameObjectsWithTag("Mob").Select(m => Vector3.Distance(m.transform.position, Robot().transform.position)).DefaultIfEmpty(99f).Min(); }

	// A finger down on the stick's centre, then held there moved by (dx, dy) until Lift.
	static void Press(string stick, float dx, float dy)
	{
		// The finger goes on the centre of the stick's screen rectangle, which the stub Screen
		// computes from a 960 by 640 screen.
		Vector2 c = GameObject.Find(stick).guiTexture.GetScreenRect().center;
		Engine.SetTouches(new Touch(0, c, TouchPhase.Began));
		// The Began touch stays for one frame before the finger is reported held and moved.
		Host.Command("wait 0.0333");
		Engine.SetTouches(new Touch(0, c + new Vector2(dx, dy), TouchPhase.Stationary));
	}

	/// <summary>
	/// An empty touch list lifts the finger, and one more frame lets the game see it.
	/// </summary>
	static void Lift() { Engine.SetTouches(); Host.Command("wait 0.0333"); }

	static void Hold(string stick, float dx, float dy, string seconds) { Press(stick, dx, dy); Host.Command("wait " + seconds); Lift(); }

	[Fact]
	public void StageLoadsTheSavedRobotItsPartsAndTheIntro()
	{
		Play.Start(1, Save(1, 0, 0, 0, 2));	// Wing booster (3 slots), both shoulder guns, the core; Jungle on stage 2
		string screen = Play.Do("show");
		Assert.Contains("BattleStartScene/LevelDisplay/Digit0: digit2", screen);
		Assert.Contains("stage state Loading, stage 2", screen);
		Player player = Robot().GetComponent<Player>();
		Assert.Equal(8, Player.lives);	// armor: body 6 + core 2
		Assert.Equal(10, player.GetSpeed());	// body 6 + booster 3 + core 1
		Assert.Equal(3, player.GetPower());	// body 2 + core 1
		Assert.Equal("GunVulcan(Clone) ShoulderPodMG(Clone) ShoulderPodShotgun(Clone)", Guns());
		Assert.Equal("SwordShort(Clone)", player.GetSword().name);
		Assert.Equal("BoosterWing(Clone)", Robot().GetComponentInChildren<Booster>().name);
		Assert.NotNull(Robot().GetComponent<AutoAim>());

		screen = Play.Do("wait 3.1");
		Assert.DoesNotContain("BattleStartScene", screen);
		Assert.Contains("DualJoysticks/LeftJoystick: joystick_move", screen);
		Assert.Contains("stage state Start, stage 2", screen);
	}

	[Fact]
	public void LeftStickMovesTheRobotAtItsSpeedAndTheCameraFollows()
	{
		Play.Start(1);
		// The stage state is still Loading, and CameraRelativeControl.Update returns at once
		// unless it is Start, so the robot stays where it spawned.
		Hold("LeftJoystick", 140f, 0f, "1");	// during the intro nothing moves
		Assert.Equal(new Vector3(0f, 1.716798f, 0f), Robot().transform.position);

		Play.Do("wait 2.1");
		// If the camera looks along +z, the flattened camRight is (1, 0, 0); a stick pushed fully
		// right gives a movement of 1 along x, scaled by speed 7 and by the stick's largest axis
		// 1, so the robot goes about 7 units along x in 1 s and z stays near 0.
		Hold("LeftJoystick", 140f, 0f, "1");	// right for 1 s at speed 7 (body 6 + booster 1)
		Vector3 p = Robot().transform.position;
		Assert.InRange(p.x, 6.8f, 7.2f);
		Assert.InRange(p.z, -0.01f, 0.01f);
		// FollowTransform copies the robot's position to the pivot in every Update, so the two
		// match exactly.
		Assert.Equal(p, GameObject.Find("CameraPivot").transform.position);
		Play.Do("wait 1");
		// After Lift the stick reads zero, so the movement is zero and Move adds nothing.
		Assert.Equal(p, Robot().transform.position);
	}

	[Fact]
	public void FireStickShootsTheGunAndShoulderGunsWithGunPlusRobotPower()
	{
		Play.Start(1, Save(1, 0, 0, 0, 1));
		Play.Do("wait 3.1");
		Hold("RightJoystick", 0f, 0f, "0.3");
		Bullet[] bullets = Engine.SceneObjects.Where(g => g.active).Select(g => g.GetComponent<Bullet>()).Where(b => b != null).ToArray();
		Assert.True(bullets.Length >= 3);	// main gun, machine-gun pod, shotgun pod
		Assert.All(bullets, b => Assert.Equal(5, b.power));	// bullet 1 + gun 1 + robot 3
		Vector3[] from = bullets.Select(b => b.transform.position).ToArray();
		Play.Do("wait 0.0333");
		for (int i = 0; i < bullets.Length; i++)
			if (bullets[i].gameObject.active) Assert.True(Vector3.Distance(from[i] + bullets[i].transform.forward * 40f / 30f, bullets[i].transform.position) < 0.01f);
		Assert.True(GameObject.Find("SlotCD1/SlotBar").guiTexture.pixelInset.width > 0f);	// the bars fall from full
		Assert.True(GameObject.Find("SlotCD2/SlotBar").guiTexture.pixelInset.width > 0f);
	}

	[Fact]
	public void ChangeGunEquipsTheNextOwnedWeaponWithItsSword()
	{
		Play.Start(1, Save(0, -1, -1, -1, 1, 1, 3));	// owns Vulcan, Scatter and Bazooka, not Lancer
		// During the intro the button refuses the click.
		Assert.Equal("ButtonChangeGun is not clickable now", Host.Command("click ButtonChangeGun"));
		Assert.Contains("ButtonChangeGun: btn_changegun_Vulcan", Play.Do("wait 3.1"));
		Assert.Contains("ButtonChangeGun: btn_changegun_Scatter", Play.Do("click ButtonChangeGun"));
		Assert.Equal("GunScatter(Clone)", Guns());
		Assert.Equal("SwordLong(Clone)", Robot().GetComponent<Player>().GetSword().name);
		Assert.Contains("ButtonChangeGun: btn_changegun_Bazooka", Play.Do("click ButtonChangeGun"));
		// Lancer is not owned, so it is skipped, and the cycle wraps back to the Vulcan.
		Assert.Contains("ButtonChangeGun: btn_changegun_Vulcan", Play.Do("click ButtonChangeGun"));
		Assert.Equal("GunVulcan(Clone)", Guns());
	}

	[Fact]
	public void PauseResumeConfirmAndQuitWithTheScoreAddedToMoney()
	{
		Play.Start(1);
		Play.Do("wait 3.1");
		Hold("RightJoystick", 0f, 0f, "1.5");
		// Read before pausing, so the check after quitting can compare the money with exactly this
		// score.
		int score = Player.score, money = IronSlaysMain.money;
		Assert.True(score > 0);
		string screen = Play.Do("click PauseButton");
		Assert.Contains("PauseLabel: label_pause", screen);
		Assert.Contains("stage state Pause", screen);
		Assert.Contains("stage state Start", Play.Do("click ResumeButton"));
		Assert.Contains("QuitGamePane/Pause2Label: label_sure_restart", Play.Do("click PauseButton", "click PauseRestartButton"));
		Assert.Contains("stage state Start", Play.Do("click StageNoButton"));
		// Escape during play opens the quit confirmation in the same pane that the restart
		// question uses.
		Assert.Contains("QuitGamePane/Pause2Label: label_sure_quit", Play.Do("key Escape"));
		Assert.Contains("level 0, factory Open", Play.Do("click StageYesButton", "wait 0.1"));
		Assert.Equal(money + score, IronSlaysMain.money);
	}

	[Fact]
	public void RestartAndTheResultPaneReloadTheLevelAndQuitGoesToChooseRobot()
	{
		Play.Start(1);
		Assert.Contains("stage state Loading, stage 1", Play.Do("wait 3.1", "click PauseButton", "click PauseRestartButton", "click StageYesButton"));
		Play.Do("wait 3.1");
		// 25 s of firing is held long enough for the stage to end and the result pane to appear.
		Hold("RightJoystick", 0f, 0f, "25");
		Assert.Contains("ResultPane/NextButton: btn_next", Play.Do("show"));
		Assert.Contains("stage state Loading, stage 2", Play.Do("click ResultPane/NextButton", "wait 0.1"));
		Play.Do("wait 3.1");
		Hold("RightJoystick", 0f, 0f, "25");
		Assert.Contains("level 0, factory ChooseRobot", Play.Do("click ResultPane/QuitButton", "wait 3.5"));
	}

	[Fact]
	public void ShoulderGunsAndCoreOnlyAsFarAsTheBoosterHasSlots()
	{
		Play.Start(1, Save(0, 0, 0, 0, 1));	// Jet booster (1 slot), both shoulder guns and the core equipped
		// The Jet's single slot takes shoulder gun A only, so pod B and the core are left off,
		// though the save equips them.
		Assert.Equal("GunVulcan(Clone) ShoulderPodMG(Clone)", Guns());
		Assert.Equal(6, Player.lives);	// the core's armor is not added
		Assert.Equal(8, Robot().GetComponent<Player>().GetSpeed());	// body 6 + booster 2
		string screen = Play.Do("show");
		Assert.Contains("SlotCD1/SlotIcon: icon_mg_front", screen);
		Assert.Contains("SlotCD2/SlotIcon: slot_icon_none", screen);
	}

	[Fact]
	public void ShoulderGunOverheatsIntoRecoveryAndComesBackWhenCooled()
	{
		// Firing uses 25 × 1.5 = 37.5 a second against a recovery of 20, a net drain of 17.5 a
		// second while the stick is held.
		Play.Start(1, Save(1, 0, 0, -1, 1));	// the shotgun pod uses 25 a shot, 1.5 shots a second, and recovers 20 a second
		Play.Do("wait 3.1");
		Hold("RightJoystick", 0f, 0f, "5");
		Assert.Contains("SlotCD2/SlotOverHeat: slot_overheat", Play.Do("show"));
		// Two seconds after release the slot is still overheated; within the next 4 s it has
		// cooled and shows a full bar.
		Assert.Contains("SlotCD2/SlotOverHeat: slot_overheat", Play.Do("wait 2"));
		string screen = Play.Do("wait 4");
		Assert.DoesNotContain("SlotOverHeat", screen);
		Assert.Contains("SlotCD2/SlotBar: slot_bar_full", screen);
	}

	[Fact]
	public void AutoAimTurnsToTheNearestLivingMobAfterItsTargetDies()
	{
		Play.Start(1);
		Play.Do("wait 3.1");
		Press("RightJoystick", 0f, 0f);
		// At most 100 × 0.1 s = 10 s of firing while waiting for the first kill.
		for (int i = 0; i < 100 && StartStage.totalMobKilledCount == 0; i++) Host.Command("wait 0.1");
		Host.Command("wait 0.2");	// the first target is back in the pool, named as the other copy still alive
		GameObject mob = GameObject.FindGameObjectsWithTag("Mob").OrderBy(m => Vector3.Distance(m.transform.position, Robot().transform.position)).First();
		Vector3 to = mob.transform.position - Robot().transform.position;
		to.y = 0f;
		// Facing is left to auto-aim, since CameraRelativeControl returns before turning the robot
		// while autoAim and hasTarget are both set.
		Assert.True(Vector3.Angle(Robot().transform.forward, to) < 10f);
		Lift();
	}

	[Fact]
	public void AutoAimSwingsTheSwordAtAMobInSwordRange()
	{
		Play.Start(1);
		Play.Do("wait 3.1");
		// At most 200 frames, about 6.7 s, for a mob to come within 2.6 units.
		for (int i = 0; i < 200 && Nearest() > 2.6f; i++) Host.Command("wait 0.0333");
		Press("RightJoystick", 0f, 0f);
		// Press includes one frame, and that frame alone is enough to start the sword swing.
		Assert.True(Robot().animation.IsPlaying("Attack_Sword"));
		Lift();
	}

	[Fact]
	public void PauseStopsTimeAndNothingMovesUntilResumed()
	{
		Play.Start(1);
		Play.Do("wait 3.5", "click PauseButton");
		float time = Time.time;
		GameObject mob = GameObject.FindGameObjectsWithTag("Mob").First();
		Vector3 mobAt = mob.transform.position;
		Hold("LeftJoystick", 140f, 0f, "1");
		Play.Do("wait 1");
		// Time stops while paused, so Time.time does not move over the held stick and the extra
		// second.
		Assert.Equal(time, Time.time);
		Assert.Equal(mobAt, mob.transform.position);
		Assert.Equal(new Vector3(0f, 1.716798f, 0f), Robot().transform.position);
		// With the stage state Pause, CameraRelativeControl.Update returns before moving or
		// turning, so the robot keeps its spawn point and its first facing.
		Assert.Equal(Vector3.forward, Robot().transform.forward);
		Play.Do("click ResumeButton", "wait 1");
		// The range allows for the frame that the click itself takes.
		Assert.InRange(Time.time - time, 0.9f, 1.2f);
		Assert.NotEqual(mobAt, mob.transform.position);
	}
}
