/*
 * Builds the game's scenes in code. Start resets the engine, passes one builder method per scene
 * to Engine.AddScene in build order, and loads index 0. BuildDemo makes the effect, soul and enemy
 * prefabs first, because the enemy and player builders take them as arguments; it then builds the
 * HUD, results, camera and spawner, and the player last. Each helper creates or extends one object
 * and returns it, so calls can nest and a builder can keep whatever a script field needs. The
 * builders keep no state of their own: objects reach each other only through the script fields set
 * here.
 */
using System;
using UnityEngine;

/// <summary>
/// The host's part that the engine's scene files would play: it builds the game's three scenes,
/// attaches the scripts and fills their inspector fields. Art is missing, so models are bare
/// objects, and clips, textures and sounds are named placeholders.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Build indices come from the order of the AddScene calls in Start, not from these constants.
	/// The tests compare Application.loadedLevelName against these same strings, so renaming one
	/// changes which scene a name matches.
	/// </summary>
	public const string HowToPlay = "How-To-Play Scene", Demo = "Demo Scene", LowEnd = "Low-End Scene";

	/// <summary>Registers the scenes in build order and loads the first.</summary>
	public static void Start()
	{
		Engine.Reset();
		Engine.AddScene(HowToPlay, BuildHowToPlay);
		Engine.AddScene(Demo, BuildDemo);
		// Only the art differs in the low-end scene, and art is a placeholder here.
		Engine.AddScene(LowEnd, BuildDemo);
		// Index 0 is the how-to-play scene, because it was registered first.
		Engine.LoadScene(0);
	}

	/// <summary>
	/// The parent is set before localPosition, so x, y and z are relative to the parent. With no
	/// parent they are world coordinates, for example the camera at (0, 2.2, -4).
	/// </summary>
	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		var gameObject = new GameObject(name);
		gameObject.transform.parent = parent;
		gameObject.transform.localPosition = new Vector3(x, y, z);
		return gameObject;
	}

	static UILabel Label(string name, string text, Transform parent)
	{
		UILabel label = Make(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// Only the alpha varies and the colour stays white, so alpha 0 makes a sprite that starts
	/// unseen, as Lightness does.
	/// </summary>
	static UISprite Sprite(string name, Transform parent = null, float alpha = 1)
	{
		UISprite sprite = Make(name, parent).AddComponent<UISprite>();
		sprite.color = new Color(1, 1, 1, alpha);
		return sprite;
	}

	/// <summary>
	/// Only the how-to-play panel is made with alpha 1. Every panel in the demo scene starts at 0.
	/// </summary>
	static UIPanel Panel(GameObject gameObject, float alpha)
	{
		UIPanel panel = gameObject.AddComponent<UIPanel>();
		panel.alpha = alpha;
		return panel;
	}

	/// <summary>
	/// The tag goes on the whole object, not only on the collider. centerY lifts the sphere, so the
	/// player and enemy spheres (radius 0.5, centerY 1) sit one unit above their origin.
	/// </summary>
	static SphereCollider Collider(GameObject gameObject, string tag, float radius, float centerY = 0)
	{
		SphereCollider collider = gameObject.AddComponent<SphereCollider>();
		gameObject.tag = tag;
		collider.radius = radius;
		collider.center = new Vector3(0, centerY, 0);
		return collider;
	}

	/// <summary>
	/// Scythe is true for the scythe, dash, dive and special hitboxes. It is false for the
	/// light-attack prefab and the enemy's strike.
	/// </summary>
	static HitboxScript Hitbox(GameObject gameObject, string tag, float radius, bool scythe)
	{
		Collider(gameObject, tag, radius);
		HitboxScript hitbox = gameObject.AddComponent<HitboxScript>();
		hitbox.Scythe = scythe;
		return hitbox;
	}

	/// <summary>
	/// Each clip is registered under its own name with its length, for example ("jump", 0.7f).
	/// </summary>
	static Animation Model(GameObject gameObject, string defaultClip, params (string name, float length)[] clips)
	{
		Animation animation = gameObject.AddComponent<Animation>();
		foreach (var (name, length) in clips)
			animation.AddClip(new AnimationClip { name = name, length = length }, name);
		// The default clip is a separate clip object that carries only a name and gets no length
		// here, so it matches the added clips by name only. Effects call Model with no clips at
		// all, so they have just this default.
		animation.clip = new AnimationClip { name = defaultClip };
		return animation;
	}

	static GameObject Prefab(GameObject gameObject)
	{
		Engine.MakePrefab(gameObject);
		return gameObject;
	}

	// An effect carries the SM_ scripts that fit its parts, and destroys itself after its time.
	static GameObject Effect(string name, float time, bool renderer, bool animation)
	{
		GameObject effect = Make(name);
		// Impacts, hits and blood get a destroy time of 1; the death and special effects get 2.
		effect.AddComponent<SM_destroyThisTimed>().destroyTime = time;
		if (renderer)
		{
			effect.AddComponent<Renderer>();
			effect.AddComponent<SM_TransRimShaderFader>();
			effect.AddComponent<SM_UVScroller>();
		}
		if (animation)
		{
			// For "HitEffect" the default clip is "HitEffectBurst", and the randomizer chooses
			// between "HitEffectBurst" and "HitEffectSplash".
			Model(effect, name + "Burst");
			effect.AddComponent<SM_animRandomizer>().animList = new[] {
				new AnimationClip { name = name + "Burst" }, new AnimationClip { name = name + "Splash" } };
			effect.AddComponent<SM_animSpeedRandomizer>();
		}
		// Returning the prefab lets BuildDemo hand the same object to both the enemy and the
		// player, as it does with GroundImpact and DeathEffect.
		return Prefab(effect);
	}

	static void BuildHowToPlay()
	{
		GameObject screen = Make("HowToPlay");
		HowToPlayScript howToPlay = screen.AddComponent<HowToPlayScript>();
		howToPlay.Panel = Panel(screen, 1);
		// The controls label is not wired into the script. Only the panel and the PressX label
		// are.
		Label("Controls", "MOVE: STICK   JUMP: A   LIGHT: X   HEAVY: Y   DASH: B   SPECIAL: RB", screen.transform);
		howToPlay.PressX = Label("PressX", "PRESS X", screen.transform);
	}

	static void BuildDemo()
	{
		// Effects, the soul and the enemy are built before anything else because the enemy builder
		// and BuildPlayer take them as arguments.
		GameObject groundImpact = Effect("GroundImpact", 1, true, false);
		GameObject hitEffect = Effect("HitEffect", 1, false, true);
		GameObject bloodEffect = Effect("BloodEffect", 1, false, true);
		GameObject deathEffect = Effect("DeathEffect", 2, true, false);
		GameObject specialEffect = Effect("SpecialEffect", 2, true, true);
		GameObject soul = BuildSoul();
		GameObject enemy = BuildEnemy(groundImpact, bloodEffect, deathEffect, soul);

		// The HUD and the screens.
		UISprite darkness = Sprite("Darkness");
		// Lightness starts fully transparent and is not stored; tests reach it by name. Darkness
		// is kept because BuildPlayer receives it.
		Sprite("Lightness", null, 0);
		GameObject playerHUD = Make("PlayerHUD");
		// A player maximum of 100 fits the tests, which expect health 90 and a bar scale of 0.9
		// after one enemy strike of 10.
		Make("PlayerHealthBar", playerHUD.transform).AddComponent<HealthBarScript>().MaxHealth = 100;
		GameObject enemyHUD = Make("EnemyHUD", null, 0, 1);
		Make("EnemyHealthBar", enemyHUD.transform).AddComponent<HealthBarScript>().MaxHealth = 1;
		BuildSpecialMeter();
		GameObject hitCounterObject = Make("HitCounter");
		HitCounterScript hitCounter = hitCounterObject.AddComponent<HitCounterScript>();
		hitCounter.Panel = Panel(hitCounterObject, 0);
		hitCounter.NumberLabel = Label("HitNumber", "0", hitCounterObject.transform);
		Label("HitsCaption", "HITS", hitCounterObject.transform);
		GameObject soulCounterObject = Make("SoulCounter");
		soulCounterObject.AddComponent<SoulCounterScript>().Label = Label("SoulNumber", "0", soulCounterObject.transform);
		Label("SoulsCaption", "SOULS", soulCounterObject.transform);
		GameObject goPanel = Make("GoPanel");
		goPanel.AddComponent<GoScript>().Panel = Panel(goPanel, 0);
		Label("GoLabel", "GO!", goPanel.transform);
		GameObject evilPunished = Make("EvilPunishedPanel");
		// This panel is not stored. Each word label is named after its word, so the tests can find
		// "PUNISHED" by name.
		Panel(evilPunished, 0);
		foreach (string word in new[] { "EVIL", "HAS", "BEEN", "PUNISHED" })
			Label(word, word, evilPunished.transform);
		Label("KickAss", "PRESS X TO KICK ASS", null);
		AudioSource jukebox = Make("Jukebox").AddComponent<AudioSource>();
		BuildResults();

		GameObject cameraObject = Make("Main Camera", null, 0, 2.2f, -4);
		CameraScript camera = cameraObject.AddComponent<CameraScript>();
		camera.Intro = true;
		// Z = 4 matches the camera's starting z of -4 behind a player at z 0. After a zoom to Z =
		// 2 the tests expect the camera to settle at the player's z minus 2.
		camera.Z = 4;
		// Each post effect is added to the camera object and also stored on CameraScript, so that
		// script can switch all five.
		camera.TonemappingScript = cameraObject.AddComponent<Tonemapping>();
		camera.SSAOScript = cameraObject.AddComponent<SSAOEffectDepthCutoff>();
		camera.BloomScript = cameraObject.AddComponent<BloomAndLensFlares>();
		camera.DesaturationScript = cameraObject.AddComponent<DesaturateEffect>();
		camera.AntialiasingScript = cameraObject.AddComponent<AntialiasingAsPostEffect>();

		// The spawner starts before the player, so that it finds the HUD before the intro hides it.
		GameObject spawnerObject = Make("EnemySpawner");
		EnemySpawnerScript spawner = spawnerObject.AddComponent<EnemySpawnerScript>();
		spawner.Enemy = enemy;
		spawner.WaveSize = 3;
		spawner.Waves = 3;
		spawner.EvilSpeed = 2;
		// The array holds one slot per enemy of a wave, not of all waves.
		spawner.Enemies = new GameObject[spawner.WaveSize];
		// Each wave's points lie inside that wave's arena: up to x 35, then 70, then 105.
		float[] xs = { 5, 6, 8, 45, 48, 52, 80, 84, 88 };
		// Three waves of three need nine points, which is the length of xs.
		spawner.SpawnPoints = new Transform[xs.Length];
		for (int i = 0; i < xs.Length; i++)
			spawner.SpawnPoints[i] = Make("SpawnPoint" + (i + 1), spawnerObject.transform, xs[i], 0, (i % 3 - 1) * 1.5f).transform;

		BuildPlayer(groundImpact, hitEffect, deathEffect, specialEffect, darkness, cameraObject.transform);
		// The soul prefab also goes to a SoulTest object, apart from the one the enemy prefab
		// carries.
		Make("SoulTest").AddComponent<SoulTest>().Soul = soul;
	}

	static void BuildSpecialMeter()
	{
		// Five bars are built, but BarsUnlocked starts at 3.
		GameObject group = Make("SpecialMeterGroup");
		SpecialMeterScript meter = group.AddComponent<SpecialMeterScript>();
		meter.BarsUnlocked = 3;
		var bars = new Transform[5];
		var backgrounds = new GameObject[5];
		var glows = new UISprite[5];
		for (int i = 0; i < 5; i++)
		{
			// The background and its bar share x = i, so Bar3 and Bar3BG both sit at x 2.
			backgrounds[i] = Make("Bar" + (i + 1) + "BG", group.transform, i);
			bars[i] = Sprite("Bar" + (i + 1), group.transform).transform;
			// Sprite has no position parameter, so the bar is placed afterwards. Each glow is a
			// child of its bar at local zero, so it moves with the bar.
			bars[i].localPosition = new Vector3(i, 0, 0);
			glows[i] = Sprite("Bar" + (i + 1) + "Glow", bars[i]);
		}
		(meter.Bar1, meter.Bar2, meter.Bar3, meter.Bar4, meter.Bar5) = (bars[0], bars[1], bars[2], bars[3], bars[4]);
		(meter.Bar1BG, meter.Bar2BG, meter.Bar3BG, meter.Bar4BG, meter.Bar5BG) = (backgrounds[0], backgrounds[1], backgrounds[2], backgrounds[3], backgrounds[4]);
		(meter.Bar1Glow, meter.Bar2Glow, meter.Bar3Glow, meter.Bar4Glow, meter.Bar5Glow) = (glows[0], glows[1], glows[2], glows[3], glows[4]);
	}

	static void BuildResults()
	{
		GameObject resultsObject = Make("Results");
		// Every label is a child of the results object, whose panel starts at alpha 0.
		ResultsScript results = resultsObject.AddComponent<ResultsScript>();
		Transform panel = resultsObject.transform;
		results.Panel = Panel(resultsObject, 0);
		results.CLEAR = Label("CLEAR", "STAGE CLEAR", panel);
		results.EXP = Label("EXP", "EXP", panel);
		results.ExpNumber = Label("ExpNumber", "0", panel);
		results.SOULS = Label("SOULS", "SOULS", panel);
		results.SoulsNumber = Label("SoulsNumber", "0", panel);
		results.MAXCOMBO = Label("MAXCOMBO", "MAX COMBO", panel);
		results.MaxComboNumber = Label("MaxComboNumber", "0", panel);
		results.TIME = Label("TIME", "TIME", panel);
		results.TimeNumber = Label("TimeNumber", "00:00", panel);
		results.NoDamageClear = Label("NoDamageClear", "NO DAMAGE CLEAR", panel);
		results.FastClear = Label("FastClear", "FAST CLEAR", panel);
		results.Continue = Label("Continue", "PRESS ANY BUTTON", panel);
		results.RankTexture = Make("Rank", panel).AddComponent<UITexture>();
		// The rank textures are placeholders that carry only a name. The tests check
		// RankTexture.mainTexture.name against "ARANK", so these names matter.
		results.SRANK = new Texture { name = "SRANK" };
		results.ARANK = new Texture { name = "ARANK" };
		results.BRANK = new Texture { name = "BRANK" };
		results.CRANK = new Texture { name = "CRANK" };
	}

	static void BuildPlayer(GameObject groundImpact, GameObject hitEffect, GameObject deathEffect, GameObject specialEffect,
		UISprite darkness, Transform mainCamera)
	{
		GameObject playerObject = Make("Player");
		// PlayerScript, IntroScript, SpecialScript and DeathScript all share the one Player object
		// and are linked through the fields set below.
		PlayerScript player = playerObject.AddComponent<PlayerScript>();
		IntroScript intro = playerObject.AddComponent<IntroScript>();
		SpecialScript special = playerObject.AddComponent<SpecialScript>();
		DeathScript death = playerObject.AddComponent<DeathScript>();
		// The player waits for the intro; the special and the death wait for the player.
		player.enabled = special.enabled = death.enabled = false;
		playerObject.AddComponent<Rigidbody>();
		playerObject.AddComponent<AudioSource>();
		// The same collider is given to SpecialScript as PlayerCollider.
		player.MyCollider = Collider(playerObject, "Player", 0.5f, 1);

		GameObject character = Make("Character", playerObject.transform);
		// "intro1" is both the default clip and the first entry, so the model starts on the intro
		// animation.
		Model(character, "intro1", ("intro1", 2), ("jump", 0.7f), ("land", 0.3f), ("dashAttack", 0.7f), ("hitReact1", 1), ("hitReact2", 1),
			("swordStrike1", 0.4f), ("swordStrike2", 0.4f), ("swordStrike3", 0.4f), ("swordStrike4", 0.4f), ("swordStrike5", 0.5f),
			("launcher", 0.5f), ("heavySwordStrike1", 0.9f), ("heavySwordStrike2", 0.9f), ("heavySwordStrike3", 0.9f), ("heavySwordStrike4", 0.9f),
			("heavyLauncher", 1), ("diveAttack", 0.6f), ("death", 3));
		// The scythe hangs from the hand, in front of the body; the intro turns it from 90 to 0.
		GameObject hand = Make("Hand", character.transform, 0, 1.2f, 0.6f);
		GameObject scythe = Make("Scythe", hand.transform, 0, -0.06295667f, 0);
		scythe.transform.localEulerAngles = new Vector3(0, 90, 0);
		// This hitbox is a child of the scythe, so it follows the scythe and the hand rather than
		// the player root.
		GameObject scytheHitbox = Make("ScytheHitbox", scythe.transform, -0.333f, -0.95f, 0);
		player.ScytheHitboxScript = Hitbox(scytheHitbox, "PlayerHitbox", 1.2f, true);
		GameObject whiteParticles = Make("ScytheWhiteParticles", scythe.transform);
		GameObject redParticles = Make("ScytheRedParticles", scythe.transform);
		whiteParticles.AddComponent<ParticleSystem>();
		redParticles.AddComponent<ParticleSystem>();
		// The particles, trail and light start switched off. The tests expect the particles and
		// trail on once light attack is pressed during the intro, and the light at intensity 1
		// once the player is enabled.
		whiteParticles.active = redParticles.active = false;
		WeaponTrail trail = scythe.AddComponent<WeaponTrail>();
		trail.enabled = false;
		Light light = scythe.AddComponent<Light>();
		light.intensity = 0;

		GameObject dashHitbox = Make("DashHitbox", playerObject.transform, 0, 1, 0);
		Hitbox(dashHitbox, "PlayerHitbox", 1, true);
		// The dash and dive hitboxes are switched off at the object level.
		dashHitbox.active = false;
		GameObject diveHitbox = Make("DiveHitbox", playerObject.transform, 0, 0.5f, 0.5f);
		Hitbox(diveHitbox, "PlayerHitbox", 1, true);
		diveHitbox.active = false;
		GameObject specialHitbox = Make("SpecialHitbox", playerObject.transform);
		Hitbox(specialHitbox, "PlayerHitbox", 2.5f, true);
		SphereCollider specialCollider = specialHitbox.GetComponent<SphereCollider>();
		// The special hitbox object stays active; only its collider is disabled. SpecialScript
		// receives the collider, not the object, which is why this hitbox is switched differently
		// from the dash and dive hitboxes.
		specialCollider.enabled = false;
		player.Blades = new GameObject[3];
		for (int i = 0; i < 3; i++)
			player.Blades[i] = Make("Blade" + (i + 1), character.transform);

		GameObject lightHitbox = Make("Hitbox");
		// The light-attack hitbox is not parented to the player. It is turned into a prefab, and
		// its Scythe flag is false, unlike the player's other hitboxes.
		Hitbox(lightHitbox, "PlayerHitbox", 0.8f, false);
		player.Hitbox = Prefab(lightHitbox);
		player.Character = character;
		player.Special = special;
		player.Death = death;
		player.ScytheHitbox = scytheHitbox;
		player.DashHitbox = dashHitbox;
		player.DiveHitbox = diveHitbox;
		player.SpecialEffect = specialEffect;
		player.HitEffect = hitEffect;
		player.GroundImpact = groundImpact;
		// RunSpeed 5 makes the tests expect about 2.5 units after 30 frames of running.
		// SprintSpeed 9 makes them expect more than 3.5 units over the same span.
		player.RunSpeed = 5;
		player.SprintSpeed = 9;
		player.JumpStart = 10;
		player.FallSpeed = 30;
		(player.LeftLimit, player.RightLimit, player.ForegroundLimit, player.BackgroundLimit) = (-5, 35, -4, 4);

		// SpecialScript gets the player script, the player's collider, the special collider and
		// the main camera, so it can take over while the player script is disabled.
		special.Player = player;
		special.PlayerCollider = player.MyCollider;
		special.SpecialHitbox = specialCollider;
		special.Character = character;
		special.Scythe = scythe;
		special.MainCamera = mainCamera;
		special.MovementSpeed = 5;

		death.DeathEffect = deathEffect;
		death.Character = character;
		// DeathScream is a named placeholder clip.
		death.DeathScream = new AudioClip { name = "DeathScream" };

		intro.Player = player;
		intro.GroundImpact = groundImpact;
		intro.Character = character;
		intro.Scythe = scythe;
		intro.ScytheWhiteParticles = whiteParticles;
		intro.ScytheRedParticles = redParticles;
		intro.ScytheTrail = trail;
		intro.ScytheLight = light;
		intro.IntroSpeed = 2;
		// The tests check the jukebox clip name against "Deathwatch".
		intro.Deathwatch = new AudioClip { name = "Deathwatch" };
		GameObject introPanel = Make("IntroPanel");
		Transform letters = introPanel.transform;
		// Every intro letter and blood sprite is a child of IntroPanel. The tests expect
		// IntroPanel to be gone once the player takes over.
		intro.IntroPanel = introPanel;
		intro.ReadyBlood = Sprite("ReadyBlood", letters);
		intro.KillBlood = Sprite("KillBlood", letters);
		(intro.R, intro.E, intro.A, intro.D, intro.Y, intro.QuestionMark) = (Label("R", "R", letters), Label("E", "E", letters),
			Label("A", "A", letters), Label("D", "D", letters), Label("Y", "Y", letters), Label("QuestionMark", "?", letters));
		(intro.K, intro.I, intro.L1, intro.L2, intro.ExclamationPoint) = (Label("K", "K", letters), Label("I", "I", letters),
			Label("L1", "L", letters), Label("L2", "L", letters), Label("ExclamationPoint", "!", letters));
		// WhiteKill is a second KILL! set under its own object inside IntroPanel; its letters get
		// White-prefixed names so they differ from the first set.
		GameObject whiteKill = Make("WhiteKill", letters);
		Transform white = whiteKill.transform;
		intro.WhiteKill = whiteKill;
		intro.WhiteKillBlood = Sprite("WhiteKillBlood", white);
		(intro.WhiteK, intro.WhiteI, intro.WhiteL1, intro.WhiteL2, intro.WhiteExclamationPoint) = (Label("WhiteK", "K", white),
			Label("WhiteI", "I", white), Label("WhiteL1", "L", white), Label("WhiteL2", "L", white), Label("WhiteExclamationPoint", "!", white));
	}

	static GameObject BuildEnemy(GameObject groundImpact, GameObject bloodEffect, GameObject deathEffect, GameObject soul)
	{
		GameObject enemyObject = Make("Enemy");
		EnemyScript enemy = enemyObject.AddComponent<EnemyScript>();
		enemyObject.AddComponent<Rigidbody>();
		// The enemy sphere matches the player's (radius 0.5, centre y 1) but is tagged "Enemy".
		Collider(enemyObject, "Enemy", 0.5f, 1);
		enemy.Character = Make("Character", enemyObject.transform);
		// "swordStance" is the default clip and is not among the added clips.
		Model(enemy.Character, "swordStance", ("swordStrike2", 1), ("groundBounce", 1.5f), ("getUp", 0.5f), ("die2", 1));
		enemy.DeathTransform = Make("DeathTransform", enemyObject.transform, 0, 1, 0).transform;
		GameObject hitbox = Make("EnemyHitbox");
		// The enemy's strike is its own prefab rather than a child of the enemy, so each strike
		// can be placed and removed apart from the enemy.
		Hitbox(hitbox, "EnemyHitbox", 0.7f, false);
		enemy.Hitbox = Prefab(hitbox);
		enemy.GroundImpact = groundImpact;
		enemy.BloodEffect = bloodEffect;
		enemy.DeathEffect = deathEffect;
		enemy.Soul = soul;
		enemy.MaxHealth = 50;
		// The tests expect 3 Soul clones when one enemy dies.
		enemy.Souls = 3;
		enemy.FallForce = 20;
		// Approach starts true, so a new enemy begins in the approach state. The tests expect its
		// states to cycle from Approach.
		enemy.Approach = true;
		return Prefab(enemyObject);
	}

	static GameObject BuildSoul()
	{
		GameObject soulObject = Make("Soul");
		SoulScript soul = soulObject.AddComponent<SoulScript>();
		soul.Particles = soulObject.AddComponent<ParticleSystem>();
		// The soul is a prefab of its own and is built before the enemy, which carries it in its
		// Soul field.
		soul.SpeedY = 0.15f;
		return Prefab(soulObject);
	}
}
