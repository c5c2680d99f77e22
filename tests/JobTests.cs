/*
 * Checks the game's behaviour end to end. Each test builds the scenes through the example host,
 * steps frames and sends simulated input with the Play helpers, then reads script fields, object
 * names and clone counts. Frame counts stand for time: the effects test expects 10 frames to
 * advance a scroll of 0.5 per second by 0.5 * 10 / 60, so one frame is 1/60 second. KillWave,
 * KillInFront and KillLastWave at the end let tests clear waves, either by destroying enemies
 * directly or by real light strikes that drop souls and experience.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>One test for each job in the job list, through the example host's scenes.</summary>
public class JobTests
{
	/// <summary>
	/// Starts from the how-to-play scene. After 30 frames the panel should be about half faded. A
	/// press at frame 70 must not start the fade-out, because the prompt is not ready yet; only a
	/// second press, once PressX blinks, loads the demo within 70 frames.
	/// </summary>
	[Fact]
	public void HowToPlayFadesInBlinksAndLoadsTheDemoOnLightAttackOnceThePromptHasShown()
	{
		Scenes.Start();
		var screen = Find<HowToPlayScript>("HowToPlay");
		Frames(30);
		Assert.InRange(screen.Panel.alpha, 0.4f, 0.6f);
		Frames(40);
		Press("LightAttack");
		Assert.False(screen.FadeOut);
		Frames(20);
		Assert.True(screen.ReadyToStart);
		Frames(20);
		Assert.True(screen.FadeX);
		Assert.True(screen.PressX.color.a < 1);
		Press("LightAttack");
		Frames(70);
		Assert.Equal("Demo Scene", Application.loadedLevelName);
	}

	[Fact]
	public void IntroDropsTheCharacterLightsTheScytheAndStartsTheGame()
	{
		Demo();
		var intro = Find<IntroScript>("Player");
		Frames(90);
		// After 90 frames the darkness is gone but the character is still held at y 100. By frame
		// 140 it has landed at y 0, making exactly one GroundImpact clone.
		Assert.True(intro.Darkness.color.a <= 0);
		Assert.Equal(100, intro.Character.transform.position.y);
		Frames(50);
		Assert.Equal(0, intro.Character.transform.position.y);
		Assert.Equal(1, Clones("GroundImpact"));
		Assert.True(intro.Jukebox.isPlaying);
		Assert.Equal("Deathwatch", intro.Jukebox.clip.name);
		Frames(100);
		// After 240 frames the intro reaches phase 3 and waits for light attack, with the KickAss
		// prompt at full scale.
		Assert.Equal(3, intro.Phase);
		Assert.Equal(1, GameObject.Find("KickAss").transform.localScale.x);
		Press("LightAttack");
		Assert.True(intro.ScytheWhiteParticles.active && intro.ScytheRedParticles.active && intro.ScytheTrail.enabled);
		float ready = 0, white = 0, readyFill = 0;
		// Letter and blood values are recorded as maxima each frame, so fades that rise and fall
		// before the player takes over still count. The 600-frame bound ends the loop if the
		// player never becomes enabled.
		for (int i = 0; i < 600 && !Player.enabled; i++)
		{
			Frames(1);
			ready = System.Math.Max(ready, intro.R.color.a);
			white = System.Math.Max(white, intro.WhiteK.color.a);
			readyFill = System.Math.Max(readyFill, intro.ReadyBlood.fillAmount);
		}
		Assert.True(ready >= 1 && white > 0.9f && readyFill >= 0.99f);
		Frames(1);
		Assert.True(Player.enabled);
		Assert.Equal(1, intro.ScytheLight.intensity);
		Assert.NotNull(GameObject.Find("PlayerHUD"));
		Assert.Null(GameObject.Find("IntroPanel"));
		Assert.Null(Player.GetComponent<IntroScript>());
		// One wave of WaveSize 3 enemies exists once the player takes over.
		Assert.Equal(3, Enemies.Length);
	}

	[Fact]
	public void PlayerRunsSprintsJumpsTwiceLandsStaysInsideTheArenaAndTogglesBlades()
	{
		PlayerScript player = Intro();
		FreezeEnemies();
		Axis(30, "Horizontal", 1);
		// At RunSpeed 5, 30 frames of 1/60 second move 5 * 0.5 = 2.5 units, which is why the range
		// is 2.4 to 2.6. Facing +x is a yaw of 90.
		Assert.InRange(player.transform.position.x, 2.4f, 2.6f);
		Assert.Equal(90, player.transform.eulerAngles.y, 1);
		float start = player.transform.position.x;
		Axis(30, "Horizontal", 1, "Dash");
		Assert.True(player.Sprinting);
		Assert.True(player.transform.position.x - start > 3.5f);
		Axis(1, "Horizontal", 1);
		Assert.False(player.Sprinting || player.Dashing);
		// With the camera yawed to 90, the same Horizontal input turns the player to a yaw of 180,
		// so movement is taken relative to the camera.
		Find<CameraScript>("Main Camera").transform.eulerAngles = new Vector3(15, 90, 0);
		Axis(1, "Horizontal", 1);
		Assert.Equal(180, player.transform.eulerAngles.y, 1);
		Press("Jump");
		Frames(10);
		Assert.True(player.Jumping && player.transform.position.y > 0);
		Press("Jump");
		Assert.True(player.DoubleJumping);
		Frames(60);
		Assert.False(player.Jumping);
		Assert.Equal(0, player.transform.position.y);
		Axis(200, "Vertical", 1);
		// 200 frames of Vertical would carry the player far past z 4, so this checks the clamp at
		// BackgroundLimit. The next 400 frames check the clamp at LeftLimit -5.
		Assert.Equal(4, player.transform.position.z);
		Axis(400, "Horizontal", -1);
		Assert.Equal(-5, player.transform.position.x);
		// Key "2" toggles Blades[1]; the tests expect the first press to hide it and the second to
		// show it again.
		Press("2");
		Assert.False(player.Blades[1].active);
		Press("2");
		Assert.True(player.Blades[1].active);
	}

	[Fact]
	public void LightComboOfFiveLaunchesAndDashChasesTheLaunchedEnemy()
	{
		PlayerScript player = Intro();
		EnemyScript enemy = EnemyInFront();
		enemy.Health = 100;
		// Five light strikes 12 frames apart take health from 100 to 50, 10 a strike, and the
		// fifth launches the enemy, which becomes the dash chase target.
		for (int strike = 0; strike < 5; strike++)
		{
			Press("LightAttack");
			Frames(12);
		}
		Assert.Equal(50, enemy.Health);
		Assert.True(enemy.Launched);
		Assert.Same(enemy, player.ChaseTarget);
		Press("Dash");
		Frames(5);
		Assert.True(player.Chasing);
		Assert.True(player.transform.position.y > 0);
	}

	[Fact]
	public void EnemyAggroesApproachesStrikesAndCyclesThroughItsStatesInsideTheArena()
	{
		PlayerScript player = Intro();
		FreezeEnemies();
		EnemyScript enemy = Enemies[0];
		enemy.enabled = true;
		// An x of 50 lies outside the first arena, so one frame later the enemy is clamped to 35.
		// At x 9 it neither aggroes nor moves for 30 frames; at x 6 it starts its cycle.
		enemy.transform.position = new Vector3(50, 0, 0);
		Frames(1);
		Assert.Equal(35, enemy.transform.position.x);
		enemy.transform.position = new Vector3(9, 0, 0);
		enemy.Aggro = false;
		Frames(30);
		Assert.False(enemy.Aggro);
		Assert.Equal(9, enemy.transform.position.x);
		enemy.transform.position = new Vector3(6, 0, 0);
		var states = new List<string>();
		bool struck = false;
		for (int i = 0; i < 600; i++)
		{
			Frames(1);
			struck |= Clones("EnemyHitbox") > 0;
			string state = enemy.Approach ? "Approach" : enemy.Telegraph ? "Telegraph" : enemy.Attack ? "Attack"
				: enemy.Withdraw ? "Withdraw" : enemy.Wait ? "Wait" : enemy.Strafe ? "Strafe" : enemy.WaitAgain ? "WaitAgain" : "";
			// Only changes of state are recorded, so the list holds the order of the states, not
			// how long each lasted.
			if (states.Count == 0 || states[^1] != state) states.Add(state);
		}
		Assert.Equal(new[] { "Approach", "Telegraph", "Attack", "Withdraw", "Wait", "Strafe", "WaitAgain", "Approach" }, states.Take(8));
		Assert.True(struck);
		Assert.True(player.HealthBar.Health < 100);
	}

	[Fact]
	public void EnemyHitLosesHealthCountsForTheCounterAndMeterAndDiesWithSoulsAndExp()
	{
		PlayerScript player = Intro();
		EnemyScript enemy = EnemyInFront();
		var enemyBar = Find<HealthBarScript>("EnemyHealthBar");
		float before = enemy.transform.position.x;
		Press("LightAttack");
		// One light strike takes 50 to 40, so the enemy bar scale is 40 / 50 = 0.8. The same hit
		// counts once for the combo and the meter, and the enemy is pushed towards +x.
		Assert.Equal(40, enemy.Health);
		Assert.Equal(1, player.HitCounter.Hits);
		Assert.Equal(1, player.SpecialMeter.Meter);
		Assert.Equal(0.8f, enemyBar.transform.localScale.x, 3);
		Assert.Equal(1, Clones("BloodEffect"));
		Frames(10);
		Assert.True(enemy.transform.position.x > before);
		enemy.Health = 10;
		Frames(10);
		Press("LightAttack");
		Assert.True(enemy.Dying);
		Frames(60);
		Assert.Equal(3, Clones("Soul"));
		Assert.Equal(15, player.EXP);
		// A destroyed enemy compares equal to null, as Unity objects do, so this shows the
		// spawner's slot was emptied.
		Assert.True(Spawner.Enemies[0] == null);
	}

	[Fact]
	public void PlayerHitReactsLosesTenHealthAndTheComboAndDiesAtNoHealth()
	{
		PlayerScript player = Intro();
		FreezeEnemies();
		GameObject strike = Spawner.Enemy.GetComponent<EnemyScript>().Hitbox;
		player.HitCounter.Hits = 7;
		Spawn(strike, player.transform.position + Vector3.up);
		Frames(1);
		Assert.True(player.HitReact);
		Assert.False(player.NoDamage);
		// An enemy strike deals 10, resets a combo of 7 to 0 and clears NoDamage. The strike's
		// clone is gone one frame later.
		Assert.Equal(90, player.HealthBar.Health);
		Assert.Equal(0.9f, player.HealthBar.transform.localScale.x, 3);
		Assert.Equal(0, player.HitCounter.Hits);
		Frames(1);
		Assert.Equal(0, Clones("EnemyHitbox"));
		Frames(20);
		Assert.False(player.HitReact);
		player.HealthBar.Health = 5;
		Spawn(strike, player.transform.position + Vector3.up);
		Frames(2);
		// Health 5 minus a strike of 10 is expected to stop at 0, not go negative, and the death
		// script takes over. About 310 frames later the demo scene is loaded again, rebuilt with a
		// fresh IntroScript.
		Assert.Equal(0, player.HealthBar.Health);
		Assert.False(player.enabled);
		Assert.True(player.Death.enabled);
		Frames(60);
		Assert.True(Clones("DeathEffect") > 0);
		Frames(250);
		Assert.Equal("Demo Scene", Application.loadedLevelName);
		Assert.NotNull(Player.GetComponent<IntroScript>());
	}

	[Fact]
	public void SpecialSpendsTwentyMeterRunsFiveSecondsWithItsHitboxAndHandsBackControl()
	{
		PlayerScript player = Intro();
		EnemyScript enemy = EnemyInFront();
		player.SpecialMeter.Meter = 25;
		Press("Special");
		// Meter 25 minus a cost of 20 leaves 5, and hits made during the special must not refill
		// it. The hitbox is on by frame 40 and off by frame 280, and control returns by frame 310.
		Assert.Equal(5, player.SpecialMeter.Meter);
		Assert.False(player.enabled);
		Assert.True(player.Special.enabled);
		Assert.Equal(1, Clones("SpecialEffect"));
		Frames(40);
		Assert.True(player.Special.SpecialHitbox.enabled);
		Assert.True(enemy.Health < 50);
		Assert.Equal(5, player.SpecialMeter.Meter);
		Frames(240);
		Assert.False(player.Special.SpecialHitbox.enabled);
		Frames(30);
		Assert.True(player.enabled);
		Assert.False(player.Special.enabled);
	}

	[Fact]
	public void HitCounterShowsFromTwoHitsFadesAndKeepsTheBestComboAfterFiveSeconds()
	{
		PlayerScript player = Intro();
		EnemyScript enemy = EnemyInFront();
		HitCounterScript counter = player.HitCounter;
		Press("LightAttack");
		// A single hit leaves the counter hidden; the second, 12 frames later, shows "2".
		// Disabling the enemy keeps it from striking back and resetting the combo.
		Assert.Equal(0, counter.Panel.alpha);
		Frames(12);
		Press("LightAttack");
		enemy.enabled = false;
		Assert.Equal("2", counter.NumberLabel.text);
		Assert.Equal(1, counter.Panel.alpha);
		Frames(90);
		Assert.True(counter.Panel.alpha < 1);
		// After 330 frames in all the combo has expired, but MaxCombo keeps 2.
		Frames(240);
		Assert.Equal(0, counter.Hits);
		Assert.Equal(2, counter.MaxCombo);
	}

	[Fact]
	public void NextWaveSpawnsWhenTheLastIsDeadOpensTheArenaAndBlinksGo()
	{
		PlayerScript player = Intro();
		var go = Find<GoScript>("GoPanel");
		KillWave();
		Assert.Equal(3, Spawner.Wave);
		// Clearing the first wave opens the arena to x 70, and the next wave spawns at xs[3] = 45.
		// The second clear opens it to 105, with the next wave at xs[6] = 80.
		Assert.Equal(70, player.RightLimit);
		Assert.True(go.Blink);
		Assert.Equal(1, go.Panel.alpha);
		Assert.Equal(45, Enemies[0].transform.position.x);
		Frames(130);
		Assert.False(go.Blink);
		KillWave();
		Assert.Equal(105, player.RightLimit);
		Assert.Equal(80, Enemies[0].transform.position.x);
		KillWave();
		Assert.True(Spawner.Cleared);
	}

	[Fact]
	public void LastKillOfTheLastWaveSlowsTimeAndShowsTheBanner()
	{
		Intro();
		KillInFront(Enemies[0]);
		Assert.Equal(0, Spawner.EnemiesKilled);
		KillWave();
		KillWave();
		KillLastWave();
		// The last kill drops timeScale to 0.1. Within 400 frames the banner's last word has fully
		// shown and time is back to 1, and 300 frames later the banner panel is hidden again.
		Assert.Equal(0.1f, Time.timeScale);
		Assert.True(Find<UISprite>("Lightness").color.a > 0.5f);
		Assert.Equal(1, Find<UIPanel>("EvilPunishedPanel").alpha);
		float punished = 0;
		for (int i = 0; i < 400; i++)
		{
			Frames(1);
			punished = System.Math.Max(punished, Find<UILabel>("PUNISHED").color.a);
		}
		Assert.Equal(1, Time.timeScale);
		Assert.True(punished >= 1);
		Frames(300);
		Assert.Equal(0, Find<UIPanel>("EvilPunishedPanel").alpha);
	}

	[Fact]
	public void SoulsHomeInAreCountedOnceAndTheLastEndsAClearedStage()
	{
		Intro();
		KillWave();
		KillWave();
		KillWave();
		Press("space");
		Assert.Equal(10, Clones("Soul"));
		var counter = Find<SoulCounterScript>("SoulCounter");
		for (int i = 0; i < 1200 && counter.Souls < 10; i++)
		{
			// EndGame must stay false until the counter has taken the tenth soul. The 1200-frame
			// bound ends the wait if souls never arrive.
			Assert.False(Spawner.EndGame);
			Frames(1);
		}
		Assert.True(Spawner.EndGame);
		Frames(120);
		Assert.Equal(10, counter.Souls);
		Assert.Equal("10", counter.Label.text);
		// Each soul is counted once and then removed, so none remain.
		Assert.Equal(0, Engine.Objects.Count(o => o.GetComponent<SoulScript>() != null));
	}

	[Fact]
	public void ResultsShowTheRunAndTheRankAndLoadHowToPlayOnAButtonAfterThreeSeconds()
	{
		PlayerScript player = Intro();
		KillInFront(Enemies[0]);
		KillWave();
		KillWave();
		KillLastWave();
		var results = Find<ResultsScript>("Results");
		for (int i = 0; i < 1500 && !results.Clear; i++) Frames(1);
		Assert.False(player.enabled);
		Assert.Null(GameObject.Find("PlayerHUD"));
		Assert.Equal(1, results.Panel.alpha);
		Frames(150);
		var camera = Find<CameraScript>("Main Camera");
		// After the results appear, the camera is expected to sit at the player's position plus
		// (0.75, 1, -2.5).
		Assert.True(Vector3.Distance(camera.transform.position, player.transform.position + new Vector3(0.75f, 1, -2.5f)) < 0.1f);
		Press("LightAttack");
		Assert.False(results.FadeOut);
		Frames(60);
		// Four enemies were killed by real strikes (one in the first wave, three in the last), so
		// EXP is 4 * 15 = 60 and souls are 4 * 3 = 12. The waves destroyed by KillWave add
		// neither.
		Assert.Equal("60", results.ExpNumber.text);
		Assert.Equal("12", results.SoulsNumber.text);
		Assert.Equal(player.ClearTime, results.TimeNumber.text);
		Assert.Equal(results.HitCounter.MaxCombo.ToString(), results.MaxComboNumber.text);
		Assert.Equal(1, results.NoDamageClear.color.a);
		Assert.Equal(1, results.FastClear.color.a);
		Assert.Equal("ARANK", results.RankTexture.mainTexture.name);
		Assert.Equal(1, results.Continue.color.a);
		Press("Jump");
		Frames(70);
		Assert.Equal("How-To-Play Scene", Application.loadedLevelName);
	}

	[Fact]
	public void CameraFollowsZoomsTogglesEffectsPausesQuitsAndSwitchesScenes()
	{
		PlayerScript player = Intro();
		FreezeEnemies();
		var camera = Find<CameraScript>("Main Camera");
		Axis(120, "Horizontal", 1);
		Frames(30);
		Assert.Equal(player.transform.position.x, camera.transform.position.x, 1);
		// One frame of scroll input 5 brings Z from 4 to 2, and 60 frames later the camera has
		// moved to the player's z minus 2.
		Axis(1, "Mouse ScrollWheel", 5);
		Assert.Equal(2, camera.Z);
		Frames(60);
		Assert.Equal(player.transform.position.z - 2, camera.transform.position.z, 1);
		// Key "0" switches all five post effects off, and pressing it again switches them back on.
		Press("0");
		Assert.False(camera.TonemappingScript.enabled || camera.SSAOScript.enabled || camera.BloomScript.enabled
			|| camera.DesaturationScript.enabled || camera.AntialiasingScript.enabled);
		Press("0");
		Assert.True(camera.AntialiasingScript.enabled);
		// Start pauses with timeScale 0, so 30 frames of running must leave x unchanged.
		Press("Start");
		Assert.Equal(0, Time.timeScale);
		float x = player.transform.position.x;
		Axis(30, "Horizontal", 1);
		Assert.Equal(x, player.transform.position.x);
		Press("Start");
		Assert.Equal(1, Time.timeScale);
		Press("escape");
		Assert.True(Engine.QuitRequested);
		// Key "l" swaps between the demo and low-end scenes. The low-end scene runs its own intro,
		// so the test waits through it and skips it before swapping back.
		Press("l");
		Assert.Equal("Low-End Scene", Application.loadedLevelName);
		Frames(240);
		Press("LightAttack");
		Frames(150);
		Press("l");
		Assert.Equal("Demo Scene", Application.loadedLevelName);
	}

	[Fact]
	public void EffectsFadeScrollPickARandomClipAndSpeedAndDestroyThemselves()
	{
		Demo();
		Frames(1);
		PlayerScript player = Player;
		GameObject impact = Spawn(player.GroundImpact, Vector3.zero);
		GameObject hit = Spawn(player.HitEffect, Vector3.zero);
		Frames(10);
		Assert.Equal(1, impact.renderer.material.GetFloat("_AllPower"), 3);
		// A scroll of 0.5 per second over 10 frames of 1/60 second gives an offset of about 0.083.
		Assert.Equal(0.5f * 10 / 60, impact.renderer.material.GetTextureOffset("_MainTex").y, 3);
		var animator = hit.GetComponent<SM_animRandomizer>();
		AnimationState state = hit.animation[animator.actualAnim.name];
		Assert.True(state.enabled);
		Assert.InRange(state.speed, 0.7f, 1.5f);
		Assert.NotEqual(1, hit.animation[hit.animation.clip.name].speed);
		Frames(60);
		// Both effects have a destroy time of 1, so after 70 frames they compare equal to null.
		Assert.True(impact == null && hit == null);
	}

	/// <summary>Kills the wave as its deaths would, and lets the spawner see it.</summary>
	static void KillWave()
	{
		// Destroying the enemies drops no souls or experience; three frames give the spawner time
		// to notice the empty wave.
		foreach (EnemyScript enemy in Enemies) Object.Destroy(enemy.gameObject);
		Frames(3);
	}

	/// <summary>Kills an enemy with a light strike, and waits for its souls to drop.</summary>
	static void KillInFront(EnemyScript enemy, int wait = 70)
	{
		// Health 10 makes the single light strike lethal. The default wait of 70 frames is long
		// enough for the souls to drop.
		PutInFront(enemy).Health = 10;
		Press("LightAttack");
		Frames(wait);
	}

	/// <summary>Kills the last wave with light strikes, up to the frame after the last kill.</summary>
	static void KillLastWave()
	{
		EnemyScript[] last = Enemies;
		KillInFront(last[0]);
		KillInFront(last[1]);
		KillInFront(last[2], 0);
	}
}
