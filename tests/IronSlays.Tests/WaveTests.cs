using System.Linq;
using UnityEngine;
using Xunit;

// The battle on the Jungle level (waves, kills and stage clear, hits and revive, item buffs, achievements),
// then the rules they rest on: wave caps, the stage-clear condition, the revive cost, achievements by map, method and target.
public class WaveTests
{
	static IronSlaysMain Main() { return GameObject.FindWithTag("IronSlaysMain").GetComponent<IronSlaysMain>(); }

	static Player Robot() { return GameObject.FindWithTag("Player").GetComponent<Player>(); }

	static Mob01[] Mobs() { return GameObject.FindGameObjectsWithTag("Mob").Select(m => m.GetComponent<Mob01>()).ToArray(); }

	// A save made by IronSlaysMain itself: Jungle on the given stage, the machine-gun pod bought and equipped if asked.
	static string Save(int stage, bool pod)
	{
		string prefs = Play.Start(1);
		Play.Do("wait 0.1");
		if (pod) {
			Main().AddToList(IronSlaysMain.SavedType.SubWeaponAList, 0, 1);
			Main().SetSavedEquip(0, 0, 0, 0, -1, -1);
		}
		// Each clear moves Jungle on one stage, so stage 3 takes two clears.
		for (int s = 1; s < stage; s++) Main().UpdateGameFinished(RobotSelection.AchMapType.Jungle);
		return prefs;
	}

	// Frames until the stage is in the given state (at most 60 s).
	static string Until(StartStage.StageState state)
	{
		// 1800 frames of 0.0333 s is about 60 s; it returns even if the state never comes, so
		// callers must assert it.
		for (int i = 0; i < 1800 && StartStage.stageState != state; i++) Host.Command("wait 0.0333");
		return Host.Show();
	}

	[Fact]
	public void WavesSpawnAtTheSpawnPointsOnTimeAndChaseTheRobot()
	{
		Play.Start(1);
		Play.Do("wait 3.1");	// the intro, then wave 0: two mobs at once
		Assert.Equal(2, StartStage.totalMobSpawnedCount);
		Vector3[] points = GameObject.FindGameObjectsWithTag("SpawnPoint").Select(p => p.transform.position).ToArray();
		// Each mob must stand within 1 unit of some spawn point.
		Assert.All(Mobs(), m => Assert.True(points.Min(p => Vector3.Distance(p, m.transform.position)) < 1f));
		// The nearest mob's distance from the origin must shrink by more than 3 units within 1 s.
		float far = Mobs().Min(m => m.transform.position.magnitude);
		Play.Do("wait 1");
		Assert.True(Mobs().Min(m => m.transform.position.magnitude) < far - 3f);	// they run at the robot
		Assert.Equal(2, StartStage.totalMobSpawnedCount);
		// At 5.1 s the random wave has added a third mob, and exactly one Mob01P is present.
		Assert.Contains("mobs 3/3/0", Play.Do("wait 1"));	// the random wave starts at 2 s
		Assert.Equal(1, Mobs().Count(m => m.name == "Mob01P(Clone)"));
	}

	[Fact]
	public void AtAHigherSavedStageMobsAreStrongerAndRobotMobsShoot()
	{
		Play.Start(1, Save(3, false));
		Play.Do("wait 3.2");
		Mob01 mob = Mobs()[0];	// stage 3: two Mob01P (6 lives, power 2, score 200, speed 4.5) upgraded twice
		// Against the base 6, 2, 200 and 4.5: lives +2, power +1, score +20% (240), speed +10%
		// (4.95, checked to 3 places).
		Assert.Equal(new[] { 8, 3, 240 }, new[] { mob.lives, mob.power, mob.score });
		Assert.Equal(4.95f, mob.speed, 3);
		Play.Do("wait 3");	// the robot mob of the random wave comes at 3 s and shoots within 14
		Mob01 robot = Mobs().Single(m => m._mobRobot);
		Assert.Equal(14, robot.lives);
		Play.Do("wait 1.5");
		Assert.True(Vector3.Distance(robot.transform.position, Robot().transform.position) <= 14f);
		// SceneObjects also holds pooled, inactive objects, so only an active bullet counts.
		Assert.Contains(Engine.SceneObjects, g => g != null && g.active && g.name == "MobRobotLv1Bullet(Clone)");
	}

	[Fact]
	public void KillsScoreAndStageClearSaveMoneyAndTheNextStage()
	{
		string prefs = Play.Start(1);
		Play.Do("wait 3");
		string screen = Play.Do("touch RightJoystick 14 30 0");	// fire until the five are down
		// Read after the clear, so the money already includes this score.
		int score = Player.score, money = IronSlaysMain.money;
		Assert.Contains("stage state GameFinished, stage 1, score " + score + ",", screen);
		Assert.Contains("mobs 0/5/5", screen);
		Assert.Contains("ResultPane/StageClear: label_stage_clear", screen);
		// Digit2 holds the hundreds and Digit3 the thousands: a score of 1240 shows digit2.
		Assert.Contains("ResultPane/earn Money/Digit2: digit" + score / 100 % 10, screen);
		Assert.Contains("ResultPane/final Money/Digit3: digit" + money / 1000 % 10, screen);
		Assert.Contains("Score/Digit2: digit" + score / 100 % 10, screen);
		Assert.DoesNotContain("StageFail", screen);
		Assert.All(Engine.SceneObjects.Where(g => g != null && g.GetComponent<Mob01>() != null), g => Assert.False(g.active));	// back in the pool
		string[] save = PlayerPrefs.GetString("IrMain").Split(';');
		// After splitting on ';', fields 2 to 4 are money, energy and the Jungle stage entry.
		Assert.Equal(new[] { money.ToString(), "3", "2,1,1" }, save.Skip(2).Take(3));	// money with the score; Jungle on stage 2
		Assert.NotEqual("0", save[5].Split(',')[0]);	// Jungle kills by gun of mobs

		Play.Start(1, prefs);
		// A reload starts Jungle on the saved stage 2.
		Assert.Contains("BattleStartScene/LevelDisplay/Digit0: digit2", Play.Do("wait 0.1"));
	}

	[Fact]
	public void HitsShortenTheBarReviveCostsEnergyAndGameOverShowsTheResult()
	{
		Play.Start(1, Save(3, false));	// stage 3: Mob01P of power 3
		TextureNum combo = GameObject.Find("ComboHitCount").GetComponent<TextureNum>();
		// Right alignment puts the ones in ComboDigit3 and leaves ComboDigit0 empty while the
		// combo stays under 1000.
		combo.align = TextureNum.Alignment.ALIGN_RIGHT;
		string screen = Play.Do("wait 3", "touch RightJoystick 0.5 30 0");
		int money = IronSlaysMain.money;
		Assert.True(combo.getValue() > 0);
		Assert.Contains("ComboHitCount/ComboDigit3: combo" + combo.getValue() % 10, screen);	// right-aligned: ones in the last slot
		Assert.DoesNotContain("ComboHitCount/ComboDigit0", screen);
		// Up to about 10 s for the first hit; 5 lives minus power 3 leaves 2.
		for (int i = 0; i < 300 && Player.lives == 5; i++) Host.Command("wait 0.0333");
		Assert.Equal(2, Player.lives);
		Assert.Equal(0, combo.getValue());	// a hit drops the combo
		Assert.Equal(Player.State.Invincible, Robot().GetState());
		Assert.Equal(80f, GameObject.Find("HP/HpBar").guiTexture.pixelInset.width);	// 2 of 5 lives: 80 of 200 px
		Host.Command("wait 0.1");
		Assert.True(Robot().animation.IsPlaying("Hitted"));	// standing still does not cut the hit short

		Until(StartStage.StageState.PendingRevive);
		Assert.Contains("RevivePane/RevivePaneYesButton: btn_yes", Play.Do("wait 0.1"));
		// Yes costs one energy (3 to 2) and brings the robot back to 5 lives.
		Assert.Contains("stage state Start", Play.Do("click RevivePaneYesButton"));
		Assert.Equal(2, IronSlaysMain.enegy);
		Assert.Equal(5, Player.lives);

		Until(StartStage.StageState.PendingRevive);
		screen = Play.Do("wait 0.1", "click RevivePaneNoButton");
		Assert.Contains("stage state GameOver", screen);
		Assert.Contains("GameOverLabel: label_gameover", screen);
		Assert.Contains("ResultPane/StageFail: label_stage_fail", screen);
		// Game over also adds the score to the money.
		Assert.Equal(money + Player.score, IronSlaysMain.money);
		// Everything after the second ';': money, energy 2, and Jungle still on stage 3.
		Assert.StartsWith(IronSlaysMain.money + ";2;3,1,1;", PlayerPrefs.GetString("IrMain").Split(';', 3)[2]);
		Assert.EndsWith(";3;0", PlayerPrefs.GetString("IrMain"));	// two stage clears of the save and this game over
	}

	[Fact]
	public void ExplodeHitsTheMobsAroundAndCoolDownKeepsTheShoulderGunFullForItsTime()
	{
		Play.Start(1, Save(3, true));
		Play.Do("wait 3", "touch LeftJoystick 3.4 -60 60");	// to the Explode item at (-8, 8)
		Assert.Null(GameObject.Find("ItemExplode"));
		Assert.Equal(480, Player.score);	// at once: the two Mob01P of stage 3
		Play.Do("wait 1");
		// The score arrives on pickup; the kill count is read only after 1 s.
		Assert.Equal(2, StartStage.totalMobKilledCount);
		// Explode leaves no lasting buff.
		Assert.Equal(StartStage.BuffType.Undefined, Robot().GetBuff());

		string screen = Play.Do("touch LeftJoystick 5.6 60 0", "touch RightJoystick 0.5 30 0");	// to the CoolDown item at (8, 8), then fire
		Assert.Equal(StartStage.BuffType.CoolDown, Robot().GetBuff());
		Assert.Contains("SlotCD1/SlotInfinite: slot_infinite", screen);
		Assert.Equal(0f, GameObject.Find("SlotCD1/SlotBar").guiTexture.pixelInset.width);	// nothing used
		// About 30 s at most; Yes is clicked every tenth frame, so a death while waiting is
		// revived instead of ending the game.
		for (int i = 0; i < 900 && Robot().GetBuff() == StartStage.BuffType.CoolDown; i++) Host.Command(i % 10 == 0 ? "click RevivePaneYesButton" : "wait 0.0333");
		Assert.Equal(StartStage.StageState.Start, StartStage.stageState);
		Assert.DoesNotContain("SlotInfinite", Play.Do("wait 0.1"));
	}

	[Fact]
	public void FirePowerMakesBulletsBiggerAndStrongerButLeavesTheShoulderGunCooling()
	{
		Play.Start(1, Save(1, true));
		Play.Do("wait 3", "touch LeftJoystick 3.4 -60 -60");	// to the FirePower item at (-8, -8)
		Assert.Equal(StartStage.BuffType.FirePower, Robot().GetBuff());
		string screen = Play.Do("touch RightJoystick 0.3 30 0");
		// The first active bullet of power 6 is the buffed shot.
		Bullet shot = Engine.SceneObjects.Where(g => g != null && g.active && g.name == "BulletMachineGunSuper(Clone)").Select(g => g.GetComponent<Bullet>()).First(b => b.power == 6);
		Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), shot.transform.localScale);	// 1 + 0.5; power (gun 1 + robot 1) x 2 + 2
		Assert.DoesNotContain("SlotInfinite", screen);
		// After 2 s more of firing, the shoulder gun's bar is half full, so FirePower leaves its
		// cooldown running.
		Assert.Contains("SlotCD1/SlotBar: slot_bar_half", Play.Do("touch RightJoystick 2 30 0"));
	}

	[Fact]
	public void APurchaseEarnsItsAchievementOnceWithRewardAndBoard()
	{
		Play.Start(0);
		Play.Do("wait 1");
		// enegy15 adds 15 energy (3 to 18) and earns itemmall1.
		IABAndroidManager.RaisePurchaseSucceeded(ItemMallManager.productPrefix + "enegy15");
		string screen = Play.Do("wait 0.1");
		Assert.Contains("DisplayBoard(Clone)/AchIcon: ach_icon_itemmall1", screen);
		Assert.Contains("DisplayBoard(Clone)/AchDesc: ach_desc_itemmall1", screen);
		Assert.Contains("money 3000, energy 18", screen);	// reward 1000
		Assert.Contains(";7:1;", PlayerPrefs.GetString("IrItems"));
		IABAndroidManager.RaisePurchaseSucceeded(ItemMallManager.productPrefix + "enegy15");
		// A second purchase adds energy again but gives no second reward: the money stays 3000.
		Assert.Contains("money 3000, energy 33", Play.Do("wait 3.1"));
		Assert.DoesNotContain("DisplayBoard", Play.Do("wait 0.1"));	// gone after its 3 s, not shown again
	}

	[Fact]
	public void KillAchievementsCountOnlyTheirMapMethodAndTarget()
	{
		Play.Start(1);
		Play.Do("wait 0.1");
		IronSlaysMain main = Main();
		for (int i = 0; i < 5; i++) main.UpdateKillRecord(RobotSelection.AchMapType.SeaBase, RobotSelection.AchMethodType.Gun, RobotSelection.AchTargetType.Mob);
		for (int i = 0; i < 3; i++) main.UpdateKillRecord(RobotSelection.AchMapType.FrontLine, RobotSelection.AchMethodType.Bomb, RobotSelection.AchTargetType.Mob);
		main.UpdateKillRecord(RobotSelection.AchMapType.Jungle, RobotSelection.AchMethodType.Sword, RobotSelection.AchTargetType.Boss);
		main.UpdateStopGame();
		// kill3 (any) only: not junglegun5 (Jungle), seabasesword3 (sword), bombboss1 (boss), frontlineboss2 (boss)
		Assert.Equal(new[] { true, false, false, false, false }, Enumerable.Range(0, 5).Select(main.GetAchieved));
		// 2000 plus the 500 reward of kill3.
		Assert.Equal(2500, IronSlaysMain.money);
		Assert.StartsWith("itemver,2;3:1;;;", PlayerPrefs.GetString("IrItems"));	// kill3 unlocks the Raven body

		for (int i = 0; i < 4; i++) main.UpdateKillRecord(RobotSelection.AchMapType.Jungle, RobotSelection.AchMethodType.Gun, RobotSelection.AchTargetType.Mob);
		main.UpdateStopGame();
		// The earlier Jungle sword kill of a boss does not count towards junglegun5.
		Assert.False(main.GetAchieved(1));	// 4 of 5
		main.UpdateKillRecord(RobotSelection.AchMapType.Jungle, RobotSelection.AchMethodType.Gun, RobotSelection.AchTargetType.Mob);
		main.UpdateStopGame();
		Assert.True(main.GetAchieved(1));
		Assert.StartsWith("itemver,2;3:1;;2:1;", PlayerPrefs.GetString("IrItems"));	// and the Lancer gun
	}

	[Fact]
	public void WaveCapsHoldAndTheStageEndsOnlyWhenAllItsMobsAreKilled()
	{
		Play.Start(1);
		int mostAlive = 0;
		// Up to about 80 s; every revive offer is accepted, so the robot's deaths cannot end the
		// stage.
		for (int i = 0; i < 2400 && StartStage.stageState != StartStage.StageState.GameFinished; i++) {
			Host.Command(StartStage.stageState == StartStage.StageState.PendingRevive ? "click RevivePaneYesButton" : "wait 0.0333");
			Assert.InRange(StartStage.mobCount, 0, 3);	// stage 1: three at a time, five in all
			Assert.InRange(StartStage.totalMobSpawnedCount, 0, 5);
			// GameFinished must never come before the fifth kill.
			if (StartStage.totalMobKilledCount < 5) Assert.NotEqual(StartStage.StageState.GameFinished, StartStage.stageState);
			mostAlive = Mathf.Max(mostAlive, StartStage.mobCount);
		}
		// The cap of three alive is actually reached.
		Assert.Equal(3, mostAlive);
		Assert.Equal(StartStage.StageState.GameFinished, StartStage.stageState);
		Assert.Equal(5, StartStage.totalMobKilledCount);
	}

	[Fact]
	public void WithNoEnergyTheGameIsOverAtOnce()
	{
		Play.Start(1);
		Play.Do("wait 0.1");
		// Takes the energy from 3 to 0, so no revive can be paid for.
		Main().UpdateEnegy(-3);
		for (int i = 0; i < 1800 && Player.lives > 0; i++) Host.Command("wait 0.0333");
		string screen = Play.Do("wait 0.3");
		Assert.Contains("stage state GameOver", screen);
		Assert.Contains("ResultPane/StageFail: label_stage_fail", screen);
		Assert.DoesNotContain("RevivePane", screen);
	}
}
