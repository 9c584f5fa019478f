/*
 * Builds in code the two root objects the levels depend on: a RobotSelection component filled with
 * the part catalog, and an IronSlaysMain carrying its achievement board. Low-level helpers (At,
 * Mesh, Particles, Sphere) place named children and add components to them. Prefab builders
 * (bullets, rockets, guns, swords, boosters, robots, effects) use those helpers and return their
 * root through Asset. Entry builders (Body, BoosterAttr, MainWeapon, SubA, SubB, CoreAttr) wrap
 * the prefabs with textures named by a prefix plus the entry name, and with per-level stats from
 * Lv. RobotSelection() makes each shared prefab once, then sets cross-references by array
 * position, so reordering an array changes what those numbers point at.
 */
using UnityEngine;

// The two objects every level rests on, built as the inspector holds them: the RobotSelection catalog
// (parts, levels, achievements, item-mall products, and the prefabs they reference) and IronSlaysMain.
static class Catalog
{
	/// <summary>
	/// Passes the finished prefab root to Engine.MarkAsset and returns the same object, so every
	/// prefab builder can end with return Asset(go); the children built under that root are not
	/// passed on their own.
	/// </summary>
	public static GameObject Asset(GameObject go)
	{
		Engine.MarkAsset(go);
		return go;
	}

	/// <summary>
	/// Scene.Go parents the child first and only then is localPosition set, so x, y, z are relative
	/// to the parent; with a null parent they amount to a world position.
	/// </summary>
	static Transform At(string name, Transform parent, float x, float y, float z, string tag = null)
	{
		Transform t = Scene.Go(name, parent, tag).transform;
		t.localPosition = new Vector3(x, y, z);
		return t;
	}

	// A visible part: a child that holds a renderer.
	public static GameObject Mesh(string name, Transform parent, float x = 0f, float y = 0f, float z = 0f)
	{
		// Placed by At, so the offsets are local to the parent. Swords are the one visible object
		// that skips this: the sword's own root holds its Renderer.
		GameObject go = At(name, parent, x, y, z).gameObject;
		go.AddComponent<Renderer>();
		return go;
	}

	/// <summary>
	/// Argument order is power, armor, speed, slot, swordLevel, then the price in money and energy,
	/// then the two weapon cooldown values. Those last two default to 0, and only the shoulder guns
	/// pass them. Example: Lv(1, 0, 0, 0, 0, 500, 0, 20, 10) gives power 1, reqMoney 500,
	/// weaponCdInc 20 and weaponCdUsage 10.
	/// </summary>
	static RobotSelection.LevelUpAttr Lv(int power, int armor, int speed, int slot, int swordLevel, int money, int enegy, int cdInc = 0, int cdUsage = 0)
	{
		RobotSelection.LevelUpAttr a = new RobotSelection.LevelUpAttr();
		a.power = power; a.armor = armor; a.speed = speed; a.slot = slot; a.swordLevel = swordLevel;
		a.reqMoney = money; a.reqEnegy = enegy; a.weaponCdInc = cdInc; a.weaponCdUsage = cdUsage;
		return a;
	}

	/// <summary>
	/// These are the stats kept on the catalog entry, apart from the GunProperty that Gun() puts on
	/// the prefab, and power is fixed at 1. For Scatter, GunAttr(2f, 30f, 3) means freq 2, angle 30
	/// and 3 bullets.
	/// </summary>
	static RobotSelection.GunAttrProperty GunAttr(float freq, float angle, int bulletNum)
	{
		RobotSelection.GunAttrProperty p = new RobotSelection.GunAttrProperty();
		p.power = 1; p.freq = freq; p.angle = angle; p.bulletNum = bulletNum;
		return p;
	}

	// ---------------- prefabs ----------------

	// The robot's bone hierarchy: spine with booster and shoulder mounts, right hand with its gun tip, left forearm.
	public static void Bones(GameObject robot)
	{
		// Nested At calls read inside out, with the innermost building the parent first. Bip001
		// sits at the robot's origin and the pelvis at Bip001's, so the spine ends up 0.3 above
		// the root.
		Transform pelvis = At("Bip001 Pelvis", At("Bip001", robot.transform, 0f, 0f, 0f), 0f, 0f, 0f);
		Transform spine = At("Bip001 Spine", pelvis, 0f, 0.3f, 0f);
		At("Bip001 Z Booster", spine, 0f, 0.2f, -0.5f);
		At("ShouldergunL", spine, -0.6f, 0.7f, 0f);
		At("ShouldergunR", spine, 0.6f, 0.7f, 0f);
		Transform neck = At("Bip001 Neck", spine, 0f, 0.6f, 0f);
		// Right arm from the neck: clavicle at (0.3,0,0), upper arm at (0.2,0,0), forearm at
		// (0,-0.3,0), hand at (0,-0.3,0.2). GunTip01 then sits 0.6 ahead of the hand. The left arm
		// below stops at the forearm, with no hand or tip.
		Transform hand = At("Bip001 R Hand", At("Bip001 R Forearm", At("Bip001 R UpperArm", At("Bip001 R Clavicle", neck, 0.3f, 0f, 0f), 0.2f, 0f, 0f), 0f, -0.3f, 0f), 0f, -0.3f, 0.2f);
		At("GunTip01", hand, 0f, 0f, 0.6f);
		At("Bip001 L Forearm", At("Bip001 L UpperArm", At("Bip001 L Clavicle", neck, -0.3f, 0f, 0f), -0.2f, 0f, 0f), 0f, -0.3f, 0f);
		// The robot's single mesh hangs under the spine, not under the root.
		Mesh("RobotMesh", spine);
	}

	public static void Sphere(GameObject go, float radius)
	{
		// Every sphere collider in this file comes from here as a trigger. Radii run from 0.3 for
		// bullets and 0.4 for rockets to 0.5 for the booster hit box and the robot's foot.
		SphereCollider c = go.AddComponent<SphereCollider>();
		c.radius = radius; c.isTrigger = true;
	}

	static GameObject Particles(string name, Transform parent)
	{
		// The particle child sits at its parent's origin. Booster nests it under AirEffect or
		// SeaEffect, so its offset comes from that holder.
		GameObject go = At(name, parent, 0f, 0f, 0f).gameObject;
		go.AddComponent<ParticleEmitter>();
		return go;
	}

	// An effect spawned from the pool that gives itself back once its particles are done.
	public static GameObject CachedFx(string name, float duration)
	{
		GameObject go = Scene.Go(name);
		go.AddComponent<CachedEffect>().duration = duration;
		go.AddComponent<AudioSource>();
		Particles("Particles", go.transform);
		return Asset(go);
	}

	// An effect kept on its owner, switched on when needed.
	static GameObject ControlFx(string name, float duration)
	{
		GameObject go = Scene.Go(name);
		go.AddComponent<ControlEffect>().duration = duration;
		go.AddComponent<AudioSource>();
		Particles("Particles", go.transform);
		return Asset(go);
	}

	// A buff effect that follows the robot while the buff lasts.
	public static GameObject BuffFx(string name)
	{
		// Unlike CachedFx and ControlFx, this has no effect script and no AudioSource, only the
		// particle child.
		GameObject go = Scene.Go(name);
		Particles("Particles", go.transform);
		return Asset(go);
	}

	public static GameObject Bullet(string name, Bullet.BulletType type, float speed, float maxDist, int power)
	{
		// The root carries the tag, the Bullet script and the trigger sphere. The machine-gun
		// bullet built below has speed 40, maxDist 25 and power 1; its super version differs only
		// in power 2.
		GameObject go = Scene.Go(name, null, "Bullet");
		Bullet b = go.AddComponent<Bullet>();
		b.bulletType = type; b.bulletSpeed = speed; b.maxDist = maxDist; b.power = power;
		Sphere(go, 0.3f);
		Mesh("BulletMesh", go.transform);
		return Asset(go);
	}

	// A launcher shell: the pooled root (tag Bullet) holds the rocket, a Bullet with a rigidbody.
	static GameObject Rocket(string name, GameObject explode)
	{
		// Unlike Bullet(), the script, rigidbody and collider sit on the child Rocket, and both
		// root and child carry the Bullet tag. bulletSpeed is 0, so the push comes from addedForce
		// (600 along local z) with downMagnitude -4; maxDist is 30 and launcherRange 5.
		GameObject go = Scene.Go(name, null, "Bullet");
		GameObject rocket = At("Rocket", go.transform, 0f, 0f, 0f, "Bullet").gameObject;
		Bullet b = rocket.AddComponent<Bullet>();
		b.launcher = true; b.launcherRange = 5; b.power = 2; b.bulletSpeed = 0f; b.maxDist = 30f;
		b.addedForce = new Vector3(0f, 0f, 600f); b.downMagnitude = -4f; b.bulletExplodePrefab = explode;
		rocket.AddComponent<Rigidbody>();
		Sphere(rocket, 0.4f);
		Mesh("RocketMesh", rocket.transform);
		return Asset(go);
	}

	// A gun: the main gun has its muzzle flash "Fire"; a shoulder gun has "GunFire" and "GunTip".
	public static GameObject Gun(string name, Gun.GunType type, Gun.GunDir dir, GameObject bullet, GameObject bulletSuper, bool shoulder)
	{
		GameObject go = Scene.Go(name);
		Gun.GunProperty p = new Gun.GunProperty();
		// The prefab's GunProperty always gets power 1, freq 2 and one bullet, whatever the entry.
		// The per-entry values go into the catalog through GunAttr.
		p.gunType = type; p.gunDir = dir; p.power = 1; p.freq = 2f; p.bulletNum = 1;
		p.bullet = bullet; p.bullet_super = bulletSuper;
		go.AddComponent<Gun>().gunProperty = p;
		Mesh("GunMesh", go.transform);
		// On a shoulder gun, GunFire and the GunTip point share the same spot 0.6 ahead. The main
		// gun's flash, Fire, sits 0.8 ahead, and the main gun gets no tip object.
		if (shoulder) {
			Mesh("GunFire", go.transform, 0f, 0f, 0.6f);
			At("GunTip", go.transform, 0f, 0f, 0.6f);
		} else {
			Mesh("Fire", go.transform, 0f, 0f, 0.8f);
		}
		return Asset(go);
	}

	static GameObject SwordPrefab(string name)
	{
		GameObject go = Scene.Go(name, null, "Sword");
		go.AddComponent<Sword>();
		go.AddComponent<AudioSource>();
		go.AddComponent<Renderer>();
		// The TrailRenderer sits on a child one unit along z, while the root holds the Renderer,
		// the Sword script and the Sword tag.
		At("TrailRender", go.transform, 0f, 0f, 1f).gameObject.AddComponent<TrailRenderer>();
		return Asset(go);
	}

	// A booster: its flames (AirEffect, SeaEffect) and the collider that takes hits for its owner.
	public static GameObject Booster(string name, Booster.BoosterType type, bool sea)
	{
		GameObject go = Scene.Go(name);
		go.AddComponent<Booster>().boosterType = type;
		Mesh("BoosterMesh", go.transform);
		Particles("Flame", At("AirEffect", go.transform, 0f, 0f, -0.3f));
		// BoosterAttr passes sea as type == Sea, so of the three boosters only Hydro gets a
		// SeaEffect splash.
		if (sea) Particles("Splash", At("SeaEffect", go.transform, 0f, -0.5f, -0.3f));
		// The hit box is its own child tagged Booster, with a 0.5 trigger sphere, apart from the
		// booster root.
		GameObject hit = At("BoosterCollider", go.transform, 0f, 0f, 0f, "Booster").gameObject;
		hit.AddComponent<BoosterCollider>();
		Sphere(hit, 0.5f);
		return Asset(go);
	}

	// The battle robot: tag Player, with everything Player, CameraRelativeControl and AnimationController look up.
	static GameObject Robot(string name, GameObject hitFx, GameObject explodeFx)
	{
		// The name follows the body: Body("Light") yields RobotLight here and RobotDisplayLight
		// from Display.
		GameObject go = Scene.Go("Robot" + name, null, "Player");
		Animation anim = go.AddComponent<Animation>();
		go.AddComponent<AudioSource>();
		go.AddComponent<CharacterController>().radius = 1f;
		go.AddComponent<CameraRelativeControl>();
		// animationTarget is the Animation added just above on the same root.
		go.AddComponent<AnimationController>().animationTarget = anim;
		Player p = go.AddComponent<Player>();
		p.hitEffect = hitFx; p.DestroyEffect = explodeFx;
		Bones(go);
		// The foot sits 1.5 below the root with a 0.5 trigger sphere and HitGround, while the
		// root's CharacterController has radius 1.
		GameObject foot = At("Foot", go.transform, 0f, -1.5f, 0f).gameObject;
		foot.AddComponent<HitGround>();
		Sphere(foot, 0.5f);
		return Asset(go);
	}

	// The model shown on the factory's stage: the same bones, no battle scripts.
	static GameObject Display(string name)
	{
		GameObject go = Scene.Go("RobotDisplay" + name);
		go.AddComponent<Animation>();
		Bones(go);
		return Asset(go);
	}

	// ---------------- the catalog ----------------

	static RobotSelection.AttrBody Body(string name, GameObject hitFx, GameObject explodeFx, int enabledLevel, params RobotSelection.LevelUpAttr[] levels)
	{
		RobotSelection.AttrBody a = new RobotSelection.AttrBody();
		// Body("Light") gets a one-element texture array, slot_body_Light, and the title texture
		// title_body_Light. Each call builds its own display and battle robot, but the hit and
		// explosion effects passed in are the same objects for all bodies.
		a.textures = Scene.Texs("slot_body_" + name);
		a.subTitleTexture = Scene.Tex("title_body_" + name);
		a.displayBody = Display(name);
		a.body = Robot(name, hitFx, explodeFx);
		a.enabledLevel = enabledLevel;
		// Every body starts with a fresh UnlockAttr; only Knight's is filled in later, in
		// RobotSelection().
		a.unlockAttr = new RobotSelection.UnlockAttr();
		a.levelUpAttr = levels;
		return a;
	}

	static RobotSelection.AttrBooster BoosterAttr(string name, Booster.BoosterType type, int enabledLevel, params RobotSelection.LevelUpAttr[] levels)
	{
		RobotSelection.AttrBooster a = new RobotSelection.AttrBooster();
		a.textures = Scene.Texs("slot_booster_" + name);
		a.subTitleTexture = Scene.Tex("title_booster_" + name);
		// Inside Catalog, the simple names Booster, Bullet, Gun and RobotSelection first find this
		// class's methods of those names, so an expression like Booster.BoosterType needs global::
		// to reach the type. Type positions such as parameter types are unaffected.
		a.booster = Booster("Booster" + name, type, type == global::Booster.BoosterType.Sea);
		a.type = type;
		a.enabledLevel = enabledLevel;
		a.levelUpAttr = levels;
		return a;
	}

	static RobotSelection.SwordProperty SwordProp(GameObject sword, int power, float range)
	{
		RobotSelection.SwordProperty s = new RobotSelection.SwordProperty();
		s.sword = sword; s.power = power; s.attackRange = range;
		return s;
	}

	static RobotSelection.AttrMainWeapon MainWeapon(string name, GameObject gun, RobotSelection.GunAttrProperty gunAttr, Gun.GunType type1, RobotSelection.SwordType type2,
		RobotSelection.SwordProperty[] swords, int enabledLevel, params RobotSelection.LevelUpAttr[] levels)
	{
		RobotSelection.AttrMainWeapon a = new RobotSelection.AttrMainWeapon();
		a.textures = Scene.Texs("slot_main_" + name);
		a.subTitleTexture = Scene.Tex("title_main_" + name);
		a.changeGunBtnTexture = Scene.Tex("btn_changegun_" + name);
		// The sword array may hold several entries, as Vulcan's two short-sword entries of power 3
		// and 4 (range 9) show.
		a.gun = gun; a.gunProperty = gunAttr; a.swordProperty = swords;
		a.type1 = type1; a.type2 = type2;
		a.enabledLevel = enabledLevel;
		a.levelUpAttr = levels;
		return a;
	}

	static RobotSelection.AttrSubWeaponA SubA(string name, GameObject gun, RobotSelection.GunAttrProperty gunAttr, Gun.GunType type1, Gun.GunDir type2, params RobotSelection.LevelUpAttr[] levels)
	{
		RobotSelection.AttrSubWeaponA a = new RobotSelection.AttrSubWeaponA();
		a.textures = Scene.Texs("slot_subA_" + name);
		a.subTitleTexture = Scene.Tex("title_subA_" + name);
		a.subWeapon = gun; a.gunProperty = gunAttr; a.type1 = type1; a.type2 = type2;
		a.levelUpAttr = levels;
		return a;
	}

	/// <summary>
	/// The same as SubA apart from the result type and the slot_subB_ and title_subB_ prefixes.
	/// </summary>
	static RobotSelection.AttrSubWeaponB SubB(string name, GameObject gun, RobotSelection.GunAttrProperty gunAttr, Gun.GunType type1, Gun.GunDir type2, params RobotSelection.LevelUpAttr[] levels)
	{
		RobotSelection.AttrSubWeaponB a = new RobotSelection.AttrSubWeaponB();
		a.textures = Scene.Texs("slot_subB_" + name);
		a.subTitleTexture = Scene.Tex("title_subB_" + name);
		a.subWeapon = gun; a.gunProperty = gunAttr; a.type1 = type1; a.type2 = type2;
		a.levelUpAttr = levels;
		return a;
	}

	static RobotSelection.AttrCore CoreAttr(string name, params RobotSelection.LevelUpAttr[] levels)
	{
		// A core has no prefab, only textures and per-level stats.
		RobotSelection.AttrCore a = new RobotSelection.AttrCore();
		a.textures = Scene.Texs("slot_core_" + name);
		a.subTitleTexture = Scene.Tex("title_core_" + name);
		a.levelUpAttr = levels;
		return a;
	}

	static RobotSelection.SpecIcon Spec(RobotSelection.SpecIconType type, params string[] textures)
	{
		RobotSelection.SpecIcon s = new RobotSelection.SpecIcon();
		// The textures keep the order given. Below, Bullet gets five names and every other type
		// gets four.
		s.specIconType = type; s.textures = Scene.Texs(textures);
		return s;
	}

	static RobotSelection.AchievementProperty Ach(RobotSelection.AchType type, RobotSelection.AchMapType map, RobotSelection.AchMethodType method,
		RobotSelection.AchTargetType target, int counter, int reward, string id)
	{
		RobotSelection.AchievementProperty a = new RobotSelection.AchievementProperty();
		a.type = type; a.map = map; a.method = method; a.target = target; a.counter = counter; a.rewardMoney = reward;
		// The id string does double duty: "kill3" names the textures ach_icon_kill3,
		// ach_desc_kill3 and ach_descpara_kill3, and is also the Game Center identifier. Renaming
		// it therefore changes all four.
		a.icon = Scene.Tex("ach_icon_" + id); a.desc = Scene.Tex("ach_desc_" + id); a.descPara = Scene.Tex("ach_descpara_" + id);
		a.gameCenterAchievementIdentifier = id;
		return a;
	}

	static RobotSelection.ItemMallProductProperty Product(string id, string title, float price, bool consumable)
	{
		RobotSelection.ItemMallProductProperty p = new RobotSelection.ItemMallProductProperty();
		p.requestProductIdentifier = id; p.requestProductTitle = title; p.requestProductPrice = price; p.requestProductIsConsumable = consumable;
		return p;
	}

	public static GameObject RobotSelection()
	{
		// Effects, bullets and swords are made once, and the same objects go to every entry that
		// uses them. For example, both rocket prefabs explode with blast.
		GameObject hitFx = ControlFx("RobotHitEffect", 0.3f);
		GameObject explodeFx = ControlFx("RobotExplosion", 1f);
		GameObject blast = CachedFx("RocketExplosion", 0.5f);

		// The shotgun guns, Scatter and PodShotgun, fire these machine-gun bullets as well; no
		// separate shotgun bullet exists.
		GameObject mg = Bullet("BulletMachineGun", global::Bullet.BulletType.Normal, 40f, 25f, 1);
		GameObject mgSuper = Bullet("BulletMachineGunSuper", global::Bullet.BulletType.Normal, 40f, 25f, 2);
		GameObject laser = Bullet("BulletLaser", global::Bullet.BulletType.Laser, 50f, 25f, 1);
		GameObject laserSuper = Bullet("BulletLaserSuper", global::Bullet.BulletType.Laser, 50f, 25f, 2);
		GameObject rocket = Rocket("BulletRocket", blast);
		// rocketSuper is built exactly like rocket; only the root name differs.
		GameObject rocketSuper = Rocket("BulletRocketSuper", blast);

		GameObject shortSword = SwordPrefab("SwordShort");
		GameObject mediumSword = SwordPrefab("SwordMedium");
		GameObject longSword = SwordPrefab("SwordLong");

		// The catalog root is tagged RobotSelection and, unlike the prefabs, is not passed to
		// Asset.
		GameObject go = Scene.Go("RobotSelection", null, "RobotSelection");
		RobotSelection rs = go.AddComponent<RobotSelection>();
		RobotSelection.SpecIconType na = global::RobotSelection.SpecIconType.NA;
		// Each part kind lists two spec icon types, and bodies and cores use NA for both.
		rs.bodySpecIcons = new RobotSelection.SpecIconType[] { na, na };
		rs.boosterSpecIcons = new RobotSelection.SpecIconType[] { global::RobotSelection.SpecIconType.Slot, global::RobotSelection.SpecIconType.Terrain };
		rs.mainWeaponSpecIcons = new RobotSelection.SpecIconType[] { global::RobotSelection.SpecIconType.Bullet, global::RobotSelection.SpecIconType.Sword };
		rs.subWeaponASpecIcons = new RobotSelection.SpecIconType[] { global::RobotSelection.SpecIconType.Bullet, global::RobotSelection.SpecIconType.Direction };
		// B is given A's array object itself, not a copy, so assigning into either array changes
		// both.
		rs.subWeaponBSpecIcons = rs.subWeaponASpecIcons;
		rs.coreSpecIcons = new RobotSelection.SpecIconType[] { na, na };
		// One SpecIcon per type, six in all.
		rs.specIconArray = new RobotSelection.SpecIcon[] {
			Spec(global::RobotSelection.SpecIconType.Bullet, "spec_bullet", "spec_machinegun", "spec_shotgun", "spec_lasergun", "spec_launcher"),
			Spec(global::RobotSelection.SpecIconType.Direction, "spec_direction", "spec_front", "spec_side", "spec_direction_none"),
			Spec(na, "spec_na", "spec_na1", "spec_na2", "spec_na3"),
			Spec(global::RobotSelection.SpecIconType.Slot, "spec_slot", "spec_slot1", "spec_slot2", "spec_slot3"),
			Spec(global::RobotSelection.SpecIconType.Sword, "spec_sword", "spec_sword_short", "spec_sword_medium", "spec_sword_long"),
			Spec(global::RobotSelection.SpecIconType.Terrain, "spec_terrain", "spec_ground", "spec_sea", "spec_air"),
		};

		// bodies: free, bought, locked behind the free robot's level 2, won by achievement 0, sold in the item mall (product 0)
		rs.attrBodyArray = new RobotSelection.AttrBody[] {
			Body("Light", hitFx, explodeFx, 1, Lv(1, 5, 6, 0, 0, 0, 0), Lv(2, 6, 6, 0, 0, 800, 0), Lv(3, 8, 7, 0, 0, 2000, 1)),
			Body("Heavy", hitFx, explodeFx, 0, Lv(2, 8, 4, 0, 0, 1500, 0), Lv(3, 10, 4, 0, 0, 3000, 0)),
			Body("Knight", hitFx, explodeFx, 0, Lv(3, 8, 6, 0, 0, 2500, 0), Lv(4, 10, 6, 0, 0, 4000, 0)),
			Body("Raven", hitFx, explodeFx, 0, Lv(3, 9, 7, 0, 0, 0, 0), Lv(4, 11, 7, 0, 0, 5000, 0)),
			Body("Titan", hitFx, explodeFx, 0, Lv(4, 12, 6, 0, 0, 0, 0), Lv(5, 14, 6, 0, 0, 6000, 0)),
		};
		// Index 2 is Knight and reqRobotIndex 0 is Light, so these numbers depend on the order of
		// attrBodyArray above.
		RobotSelection.UnlockAttr locked = rs.attrBodyArray[2].unlockAttr;
		locked.unlocked = true; locked.unlockTexture = Scene.Tex("unlock_light_lv2"); locked.reqRobotIndex = 0; locked.reqRobotLevel = 2;
		// Raven (index 3) gets achievementId 0, and Titan (index 4) gets itemMallId 0, which
		// matches bodytitan at the head of itemmallArray below.
		rs.attrBodyArray[3].achievementId = 0;
		rs.attrBodyArray[4].itemMallId = 0;

		// boosters: free with 1 slot, bought with 3 slots, bought with energy with 2 slots
		rs.attrBoosterArray = new RobotSelection.AttrBooster[] {
			BoosterAttr("Jet", global::Booster.BoosterType.Ground, 1, Lv(0, 0, 1, 1, 0, 0, 0), Lv(0, 0, 2, 1, 0, 600, 0)),
			BoosterAttr("Wing", global::Booster.BoosterType.Air, 0, Lv(0, 0, 2, 3, 0, 1800, 0), Lv(0, 0, 3, 3, 0, 3000, 1)),
			BoosterAttr("Hydro", global::Booster.BoosterType.Sea, 0, Lv(0, 0, 2, 2, 0, 0, 2), Lv(0, 0, 3, 2, 0, 2500, 0)),
		};

		// main weapons: free machine gun, bought shotgun, laser won by achievement 1, launcher from the item mall (product 1)
		rs.attrMainWeaponArray = new RobotSelection.AttrMainWeapon[] {
			MainWeapon("Vulcan", Gun("GunVulcan", global::Gun.GunType.MachineGun, global::Gun.GunDir.Front, mg, mgSuper, false), GunAttr(6f, 0f, 1),
				global::Gun.GunType.MachineGun, global::RobotSelection.SwordType.ShortSword,
				new RobotSelection.SwordProperty[] { SwordProp(shortSword, 3, 9f), SwordProp(shortSword, 4, 9f) }, 1, Lv(1, 0, 0, 0, 1, 0, 0), Lv(2, 0, 0, 0, 1, 700, 0)),
			MainWeapon("Scatter", Gun("GunScatter", global::Gun.GunType.ShotGun, global::Gun.GunDir.Front, mg, mgSuper, false), GunAttr(2f, 30f, 3),
				global::Gun.GunType.ShotGun, global::RobotSelection.SwordType.LongSword,
				new RobotSelection.SwordProperty[] { SwordProp(longSword, 5, 16f) }, 0, Lv(2, 0, 0, 0, 3, 1200, 0), Lv(3, 0, 0, 0, 3, 2000, 0)),
			MainWeapon("Lancer", Gun("GunLancer", global::Gun.GunType.LaserGun, global::Gun.GunDir.Front, laser, laserSuper, false), GunAttr(3f, 0f, 1),
				global::Gun.GunType.LaserGun, global::RobotSelection.SwordType.MediumSword,
				new RobotSelection.SwordProperty[] { SwordProp(mediumSword, 4, 12f) }, 0, Lv(2, 0, 0, 0, 2, 0, 0), Lv(3, 0, 0, 0, 2, 3000, 0)),
			MainWeapon("Bazooka", Gun("GunBazooka", global::Gun.GunType.Launcher, global::Gun.GunDir.Front, rocket, rocketSuper, false), GunAttr(1f, 0f, 1),
				global::Gun.GunType.Launcher, global::RobotSelection.SwordType.MediumSword,
				new RobotSelection.SwordProperty[] { SwordProp(mediumSword, 4, 12f) }, 0, Lv(3, 0, 0, 0, 2, 0, 0), Lv(4, 0, 0, 0, 2, 4000, 0)),
		};
		// Lancer is index 2 and Bazooka index 3; Bazooka's id 1 matches mainbazooka, the second
		// entry of itemmallArray.
		rs.attrMainWeaponArray[2].achievementId = 1;
		rs.attrMainWeaponArray[3].itemMallId = 1;

		// shoulder guns: A bought with money or energy, B bought or won by achievement 2
		rs.attrSubWeaponAArray = new RobotSelection.AttrSubWeaponA[] {
			SubA("PodMG", Gun("ShoulderPodMG", global::Gun.GunType.MachineGun, global::Gun.GunDir.Front, mg, mgSuper, true), GunAttr(4f, 0f, 1),
				global::Gun.GunType.MachineGun, global::Gun.GunDir.Front, Lv(1, 0, 0, 0, 0, 500, 0, 20, 10), Lv(2, 0, 0, 0, 0, 1000, 0, 25, 8)),
			SubA("SideLaser", Gun("ShoulderSideLaser", global::Gun.GunType.LaserGun, global::Gun.GunDir.Side, laser, laserSuper, true), GunAttr(2f, 0f, 1),
				global::Gun.GunType.LaserGun, global::Gun.GunDir.Side, Lv(2, 0, 0, 0, 0, 0, 1, 15, 20), Lv(3, 0, 0, 0, 0, 2000, 0, 20, 15)),
		};
		rs.attrSubWeaponBArray = new RobotSelection.AttrSubWeaponB[] {
			SubB("PodShotgun", Gun("ShoulderPodShotgun", global::Gun.GunType.ShotGun, global::Gun.GunDir.Side, mg, mgSuper, true), GunAttr(1.5f, 40f, 3),
				global::Gun.GunType.ShotGun, global::Gun.GunDir.Side, Lv(1, 0, 0, 0, 0, 800, 0, 20, 25), Lv(2, 0, 0, 0, 0, 1500, 0, 25, 20)),
			SubB("RocketPod", Gun("ShoulderRocketPod", global::Gun.GunType.Launcher, global::Gun.GunDir.Front, rocket, rocketSuper, true), GunAttr(1f, 0f, 1),
				global::Gun.GunType.Launcher, global::Gun.GunDir.Front, Lv(4, 0, 0, 0, 0, 0, 0, 10, 50), Lv(6, 0, 0, 0, 0, 4000, 0, 12, 40)),
		};
		// Index 1 is RocketPod.
		rs.attrSubWeaponBArray[1].achievementId = 2;

		// cores: bought, or sold in the item mall (product 2)
		rs.attrCoreArray = new RobotSelection.AttrCore[] {
			CoreAttr("Power", Lv(1, 2, 1, 0, 0, 1000, 0), Lv(2, 3, 1, 0, 0, 2000, 0)),
			CoreAttr("Titan", Lv(2, 4, 2, 0, 0, 0, 0), Lv(3, 6, 2, 0, 0, 3000, 0)),
		};
		// The Titan core is index 1, and its id 2 matches coretitan, the third entry of
		// itemmallArray.
		rs.attrCoreArray[1].itemMallId = 2;

		RobotSelection.AchMapType anyMap = global::RobotSelection.AchMapType.Any;
		RobotSelection.AchMethodType anyMethod = global::RobotSelection.AchMethodType.Any;
		RobotSelection.AchTargetType anyTarget = global::RobotSelection.AchTargetType.Any;
		// Shorthands for the Any filters and for KillCount, which five of the eight achievements
		// use. The second entry, for instance, asks for 5 kills in Jungle by Gun against Mob and
		// pays 800.
		RobotSelection.AchType kill = global::RobotSelection.AchType.KillCount;
		rs.achievementArray = new RobotSelection.AchievementProperty[] {
			Ach(kill, anyMap, anyMethod, anyTarget, 3, 500, "kill3"),
			Ach(kill, global::RobotSelection.AchMapType.Jungle, global::RobotSelection.AchMethodType.Gun, global::RobotSelection.AchTargetType.Mob, 5, 800, "junglegun5"),
			Ach(kill, global::RobotSelection.AchMapType.SeaBase, global::RobotSelection.AchMethodType.Sword, anyTarget, 3, 800, "seabasesword3"),
			Ach(kill, anyMap, global::RobotSelection.AchMethodType.Bomb, global::RobotSelection.AchTargetType.Boss, 1, 1000, "bombboss1"),
			Ach(kill, global::RobotSelection.AchMapType.FrontLine, anyMethod, global::RobotSelection.AchTargetType.Boss, 2, 1500, "frontlineboss2"),
			Ach(global::RobotSelection.AchType.GameOver, anyMap, anyMethod, anyTarget, 1, 300, "gameover1"),
			Ach(global::RobotSelection.AchType.GameOver, anyMap, anyMethod, anyTarget, 10, 2000, "gameover10"),
			Ach(global::RobotSelection.AchType.PurchaseItemMall, anyMap, anyMethod, anyTarget, 1, 1000, "itemmall1"),
		};
		// Only the last two products, money and energy, are marked consumable; the three parts
		// sold are not.
		rs.itemmallArray = new RobotSelection.ItemMallProductProperty[] {
			Product("bodytitan", "Titan", 0.99f, false),
			Product("mainbazooka", "Bazooka", 1.99f, false),
			Product("coretitan", "Titan Core", 1.99f, false),
			Product("money150000", "$150000", 0.99f, true),
			Product("enegy15", "Enegy 15", 0.99f, true),
		};
		return go;
	}

	// The achievement board IronSlaysMain shows when one is earned.
	static GameObject DisplayBoard()
	{
		GameObject go = Scene.Go("DisplayBoard");
		DisplayBoard db = go.AddComponent<DisplayBoard>();
		db.TimeToDisplay = 3f;
		// All three elements are anchored at viewport point (0.5, 0.8). The board spans x
		// -200..200 and y -50..50 pixels around it, the icon -190..-110 and the description
		// -100..190, both 80 high. Only icon and desc are kept on DisplayBoard, and both start
		// with no texture.
		Scene.Gui("AchBoard", go.transform, 0.5f, 0.8f, new Rect(-200f, -50f, 400f, 100f), "ach_board");
		db.icon = Scene.Gui("AchIcon", go.transform, 0.5f, 0.8f, new Rect(-190f, -40f, 80f, 80f), null).guiTexture;
		db.desc = Scene.Gui("AchDesc", go.transform, 0.5f, 0.8f, new Rect(-100f, -40f, 290f, 80f), null).guiTexture;
		return Asset(go);
	}

	public static GameObject IronSlaysMain()
	{
		GameObject go = Scene.Go("IronSlaysMain", null, "IronSlaysMain");
		IronSlaysMain main = go.AddComponent<IronSlaysMain>();
		// Loading and saving are both switched on. The root is returned without Asset, though its
		// board went through Asset.
		main.loadData = true;
		main.saveData = true;
		main.displayObject = DisplayBoard();
		return go;
	}
}
