/*
 * Tests that the game's scripts keep their rules, driving a live scene through the static Play
 * helpers. Each test starts a fresh scene with Demo or Intro, sets fields on the scripts it needs,
 * runs a number of frames and then checks state. The checks cover results rank and text, special
 * meter bars, enemy hit reactions, player combos, dash, dive and special, and how long hitboxes
 * last. Frame counts in the tests mark the points where the state is checked.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests
{
	[Fact]
	public void RankCountsNoDamageAClearUnderSixtySecondsAndAComboAboveNinetyNine()
	{
		Demo();
		Frames(1);
		var results = Find<ResultsScript>("Results");
		// Rank is reset to zero before each case so every case starts from the same state. The
		// rank is read back as the name of the texture shown.
		string Rank(bool noDamage, float time, int combo)
		{
			results.Rank = 0;
			Player.NoDamage = noDamage;
			Player.GameTime = time;
			results.HitCounter.MaxCombo = combo;
			results.UpdateText();
			return results.RankTexture.mainTexture.name;
		}
		// At 60 seconds the clear does not count as under sixty. So with damage taken the rank is
		// C, and either no damage or 59 seconds alone gives B. Both together give A, and combo 100
		// on top of that gives S.
		Assert.Equal("CRANK", Rank(false, 60, 99));
		Assert.Equal("BRANK", Rank(true, 60, 99));
		Assert.Equal("BRANK", Rank(false, 59, 99));
		Assert.Equal("ARANK", Rank(true, 59, 99));
		Assert.Equal("SRANK", Rank(true, 59, 100));
	}

	[Fact]
	public void ResultsTakeTheCurrentStreakWhenItBeatsMaxComboAndTheTimeAsMinutesAndSeconds()
	{
		Demo();
		Frames(1);
		var results = Find<ResultsScript>("Results");
		(results.HitCounter.MaxCombo, results.HitCounter.Hits) = (5, 8);
		results.UpdateText();
		Assert.Equal("8", results.MaxComboNumber.text);
		(results.HitCounter.MaxCombo, results.HitCounter.Hits) = (9, 8);
		results.UpdateText();
		Assert.Equal("9", results.MaxComboNumber.text);
		// 125.7 seconds shows as 02:05, so the fraction is dropped. 6005 seconds shows as 100:05,
		// so minutes are not capped at two digits.
		Player.GameTime = 125.7f;
		Player.GetTime();
		Assert.Equal("02:05", Player.ClearTime);
		Player.GameTime = 6005;
		Player.GetTime();
		Assert.Equal("100:05", Player.ClearTime);
	}

	[Fact]
	public void SpecialMeterBarsFillTwentyEachClampHideWhenLockedAndGlowWhenPassed()
	{
		// These are the expected scales with a meter of 50 and 20 per bar. Bars one and two are
		// full, bar three is half (10 of 20), and bars four and five are empty. Locked bars are
		// expected to be inactive with scale 1.
		float[] widths = { 1, 1, 0.5f, 0, 0 };
		for (int unlocked = 1; unlocked <= 5; unlocked++)
		{
			Demo();
			var meter = Find<SpecialMeterScript>("SpecialMeterGroup");
			meter.BarsUnlocked = unlocked;
			Frames(1);
			meter.Meter = 50;
			meter.UpdateBars();
			// The meter is clamped to 20 per unlocked bar. For example, 2 bars cap 50 at 40, while
			// 3 or more bars leave it at 50.
			Assert.Equal(System.Math.Min(50, unlocked * 20), meter.Meter);
			Transform[] bars = { meter.Bar1, meter.Bar2, meter.Bar3, meter.Bar4, meter.Bar5 };
			for (int i = 0; i < 5; i++)
			{
				Assert.Equal(i < unlocked, bars[i].active);
				Assert.Equal(i < unlocked ? widths[i] : 1, bars[i].localScale.x);
			}
		}
		// The scene left by the last pass has all five bars unlocked.
		var five = Find<SpecialMeterScript>("SpecialMeterGroup");
		// A meter of 65 passes 20, 40 and 60, so only the first three glows should show once 30
		// frames have run.
		five.Meter = 65;
		Frames(30);
		UISprite[] glows = { five.Bar1Glow, five.Bar2Glow, five.Bar3Glow, five.Bar4Glow, five.Bar5Glow };
		Assert.Equal(new[] { true, true, true, false, false }, glows.Select(g => g.color.a > 0));
		five.Meter = 100;
		Frames(1);
		Assert.True(glows.All(g => g.color.a > 0));
	}

	[Fact]
	public void EnemyFlinchesOnANormalHitIsKnockedAwayByAKnockerAndLaunchedAndBouncedByALauncher()
	{
		PlayerScript player = Intro();
		EnemyScript enemy = EnemyInFront();
		enemy.Health = 100;
		void Strike(bool launcher, bool knocker)
		{
			// Spawns the player's hitbox one unit above the enemy with the given flags, then runs
			// one frame so the hit lands.
			var hitbox = Spawn(player.Hitbox, enemy.transform.position + Vector3.up).GetComponent<HitboxScript>();
			(hitbox.Launcher, hitbox.Knocker) = (launcher, knocker);
			Frames(1);
		}
		Strike(false, false);
		// A plain hit takes 10 health, flips the enemy's facing, plays die2 and sets knockback
		// speed 4.
		Assert.Equal(90, enemy.Health);
		Assert.Equal(-1, enemy.Character.transform.localScale.x);
		Assert.True(enemy.Character.animation["die2"].enabled);
		Assert.Equal(4, enemy.KnockbackSpeed, 1);
		Frames(20);
		float x = enemy.transform.position.x;
		// A knocker sets speed 10, and over 60 frames the enemy moves more than 5 units along x.
		Strike(false, true);
		Assert.True(enemy.Character.animation["knockBack"].enabled);
		Assert.Equal(10, enemy.KnockbackSpeed, 1);
		Frames(60);
		Assert.True(enemy.transform.position.x - x > 5);
		// The enemy's script is switched off before it is put back in front, so the launch checks
		// start from a still enemy.
		enemy.enabled = false;
		PutInFront(enemy);
		Frames(1);
		Strike(true, false);
		Assert.True(enemy.Launched);
		Assert.Same(enemy, player.ChaseTarget);
		Frames(10);
		Assert.True(enemy.transform.position.y > 0);
		// A hit while airborne leaves the launch force between 4.5 and 5 and sets the player's
		// jump speed to 5.
		Strike(false, false);
		Assert.InRange(enemy.LaunchForce, 4.5f, 5);
		Assert.Equal(5, player.JumpSpeed);
		for (int i = 0; i < 120 && !enemy.GroundBouncing; i++) Frames(1);
		Assert.Equal(0, enemy.transform.position.y);
		Assert.True(Clones("GroundImpact") > 0);
		float health = enemy.Health;
		// A hit during the ground bounce does no damage.
		Strike(false, false);
		Assert.Equal(health, enemy.Health);
		Frames(100);
		Assert.False(enemy.Launched);
	}

	[Fact]
	public void HeavyComboSwingsTheScytheHalfwayThroughEachStrikeAndTheFifthLaunches()
	{
		PlayerScript player = Intro();
		EnemyScript enemy = EnemyInFront();
		enemy.Health = 200;
		enemy.enabled = false;
		Press("HeavyAttack");
		// The scythe hitbox is still off after 20 frames, is on by frame 26, and its 10 damage
		// shows one frame later.
		Frames(20);
		Assert.False(player.ScytheHitbox.active);
		Frames(6);
		Assert.True(player.ScytheHitbox.active);
		Frames(1);
		Assert.Equal(190, enemy.Health);
		Frames(19);
		var clips = new List<string>();
		// Four more presses 48 frames apart, with the enemy put back in front each time. Five hits
		// of 10 take health from 200 to 150, and the fifth clip is the launcher.
		for (int strike = 2; strike <= 5; strike++)
		{
			PutInFront(enemy).enabled = false;
			Press("HeavyAttack");
			clips.Add(player.AttackAnim);
			Frames(48);
		}
		Assert.Equal(new[] { "heavySwordStrike2", "heavySwordStrike3", "heavySwordStrike4", "heavyLauncher" }, clips);
		Assert.Equal(5, player.Attacks);
		Assert.Equal(150, enemy.Health);
		Assert.True(enemy.Launched);
	}

	[Fact]
	public void FifthLightStrikeLaunchesOnceAJumpAndThenKnocksAway()
	{
		PlayerScript player = Intro();
		FreezeEnemies();
		HitboxScript FifthStrikeInTheAir()
		{
			// Height 2 with four of five light attacks done makes Attack perform the fifth strike.
			// The newest Hitbox clone is that strike's hitbox.
			player.transform.position = new Vector3(0, 2, 0);
			(player.LightCombo, player.Attacks, player.ComboLength) = (true, 4, 5);
			player.Attack();
			return Engine.Objects.Last(o => o.name == "Hitbox(Clone)").GetComponent<HitboxScript>();
		}
		HitboxScript first = FifthStrikeInTheAir();
		Assert.True(first.Launcher && player.AlreadyAirLaunched && player.Jumping);
		// The second fifth strike comes without landing, so AlreadyAirLaunched is still set and
		// the strike knocks away instead.
		HitboxScript second = FifthStrikeInTheAir();
		Assert.True(second.Knocker && !second.Launcher);
	}

	[Fact]
	public void DashIsUntouchableForItsFirstThirtySevenHundredthsOfASecond()
	{
		PlayerScript player = Intro();
		FreezeEnemies();
		GameObject strike = Spawner.Enemy.GetComponent<EnemyScript>().Hitbox;
		Press("Dash");
		Assert.True(player.Dashing && player.DashHitbox.active && !player.MyCollider.enabled);
		// A strike in the dash's first frame does no damage. One 23 frames later takes 10, and by
		// then the collider is back on.
		Spawn(strike, player.DashHitbox.transform.position);
		Frames(1);
		Assert.Equal(100, player.HealthBar.Health);
		Frames(22);
		Spawn(strike, player.DashHitbox.transform.position);
		Frames(1);
		Assert.Equal(90, player.HealthBar.Health);
		Assert.True(player.MyCollider.enabled);
	}

	[Fact]
	public void HeavyAttackInTheAirDivesToTheGround()
	{
		PlayerScript player = Intro();
		FreezeEnemies();
		Press("Jump");
		Frames(8);
		Press("HeavyAttack");
		Assert.True(player.Diving);
		bool hitbox = false;
		// Runs up to 120 frames while the dive lasts, recording whether the dive hitbox was ever
		// active.
		for (int i = 0; i < 120 && player.Diving; i++)
		{
			Frames(1);
			hitbox |= player.DiveHitbox.active;
		}
		Assert.True(hitbox);
		Assert.Equal(0, player.transform.position.y);
		Assert.Equal(1, Clones("GroundImpact"));
		Assert.True(player.Character.animation["crouchIdle"].enabled);
	}

	[Fact]
	public void SpecialIsRefusedBelowTwentyMeterAndDuringAHitReaction()
	{
		PlayerScript player = Intro();
		FreezeEnemies();
		// 15 is below the 20 needed, so the special is refused and the meter is left unchanged.
		player.SpecialMeter.Meter = 15;
		Press("Special");
		Assert.True(player.enabled && !player.Special.enabled);
		Assert.Equal(15, player.SpecialMeter.Meter);
		player.SpecialMeter.Meter = 25;
		// An enemy hitbox on the player starts a hit reaction, so the special is refused even with
		// 25 in the meter.
		Spawn(Spawner.Enemy.GetComponent<EnemyScript>().Hitbox, player.transform.position + Vector3.up);
		Press("Special");
		Assert.True(player.HitReact && !player.Special.enabled);
		Assert.Equal(25, player.SpecialMeter.Meter);
	}

	[Fact]
	public void StrikeHitboxIsGoneAfterItsThirdFrameAndScytheHitboxesStay()
	{
		Demo();
		Frames(1);
		GameObject hitbox = Spawn(Player.Hitbox, Vector3.zero);
		// The strike hitbox is still there after two frames and gone after the third. The
		// SpecialHitbox is still found five frames later.
		Frames(2);
		Assert.True(hitbox != null);
		Frames(1);
		Assert.True(hitbox == null);
		Frames(5);
		Assert.NotNull(GameObject.Find("SpecialHitbox"));
	}
}
