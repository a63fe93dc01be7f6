/*
 * Runs whole fights in the "gamefire" scene and checks the HUD, turret placement, victory and
 * defeat, pausing, weapon handling, player and base life, pickups and scene triggers. Each test
 * starts through Battle or Play.Load, which put PlayerPrefs and the game's static fields back to
 * their start values. It then advances time in 1/30 s frames and reads the static fields of
 * CountDisplay, script, PlayerWeapons, FPSPlayer and base_hp. LastWaveCleared is shared by the
 * victory tests: it waits for the last wave and then kills every Enemy so that the victory path
 * runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
	/// <summary>
	/// Two frames let the scene's scripts start and draw a frame, so Play.Drawn and Play.At have
	/// something to read.
	/// </summary>
	static void Battle(params (string key, int value)[] prefs)
	{
		Play.Load("gamefire", prefs);
		Play.Frames(2);
	}

	/// <summary>
	/// Looked up by tag on each access, so it follows the current scene's player rather than a
	/// stale reference.
	/// </summary>
	static GameObject Player { get { return GameObject.FindWithTag("Player"); } }

	/// <summary>The first two carriers drop their units and are gone; then every Enemy is destroyed.</summary>
	static void LastWaveCleared()
	{
		// 11 seconds is 330 frames. The test asserts script.lastwave before it relies on the last
		// wave having begun.
		Play.Wait(11);
		Assert.True(script.lastwave);
		foreach (GameObject enemy in Play.Tagged("Enemy"))
			Play.Hit(enemy, 100000);
		// Leaves 1.5 s for the scripts to notice that no Enemy is left. The callers' later waits
		// count from here.
		Play.Wait(1.5f);
	}

	[Fact]
	public void TheHudDrawsBarsAmmoGoldTimeAndCrosshairAndPlacesTheTurrets()
	{
		// Two sentry guns and one SAM are owned beforehand. The labels and bars then show gold 450
		// and base life 3000.
		Battle(("cursecurity_gun", 2), ("cursecurity_sam", 1), ("game_score", 450), ("baselive", 3000));
		Assert.Equal(2, Play.Named("SentryGun(Clone)").Length);
		// Exact position of the second sentry gun as the scene places it. Any change to turret
		// placement breaks this comparison.
		Assert.Equal(new Vector3(0.7f, -4.9f, 7.5f), Play.Named("SentryGun(Clone)")[1].transform.position);
		Assert.Single(Play.Named("SAM(Clone)"));
		// gui_hpbot is the empty background of each bar. The first filled bar is as wide as its
		// background, so that life is full.
		Rect[] full = Play.Drawn("texture", "gui_hpbot").Select(d => d.rect).ToArray();
		Assert.Equal(full[0].width, Play.At("texture", "gui_hpgood").width, 3);
		// The second bar is half its background, which matches base life 3000 against the 6000
		// maximum of base level 1 (the store's Repair fills level 1 to 6000).
		Assert.Equal(full[1].width / 2, Play.Drawn("texture", "gui_hpgood").ElementAt(1).rect.width, 0);
		// The starting gun's ammo label reads ∞, and the gold label shows the loaded 450.
		Assert.True(Play.Shows("label", ": ∞") && Play.Shows("label", "450"));
		Assert.True(Play.Shows("texture", "gui_time") && Play.Shows("texture", "gui_aim"));
		Rect fire = Play.At("guitexture", "gui_fire");
		// The fire button's 71-unit width is scaled twice, first by 800/542 and then by 800/762:
		// 56800/542 ≈ 104.80, then × 800/762 ≈ 110.02.
		Assert.Equal(71 * 800 / 542f * 800 / 762f, fire.width, 2);
		// The y value goes the same way with 600/325 and then 600/365: 13.2 → ≈ 24.37 → ≈ 40.06.
		Assert.Equal(13.2f * 600 / 325f * 600 / 365f, fire.y, 2);
		// An ad load is written to the host output when the battle starts.
		Assert.Contains(Play.Output, l => l.EndsWith("AdsStart.LoadAd"));
		Play.Wait(11);
		// At 11 s the last wave has begun, and the "Last Wave" label replaces the clock texture.
		Assert.True(Play.Shows("label", "Last Wave") && !Play.Shows("texture", "gui_time"));
		// With the clock forced down to 1, the label 1.5 s later reports how many Enemy objects
		// are still alive.
		CountDisplay.game_time = 1;
		Play.Wait(1.5f);
		Assert.True(Play.Shows("label", "Enemy:" + Play.Tagged("Enemy").Length));
	}

	[Fact]
	public void TheGuiTexturesAreRescaledFrom762x365()
	{
		Battle();
		Rect jack = Play.At("guitexture", "gui_jackL");
		// Positions are authored for a 762×365 screen and drawn at 800×600. x: 20 × 800/762 ≈
		// 21.00. y: 20 × 600/365 ≈ 32.88. Height: 150 × 600/365 ≈ 246.58.
		Assert.Equal(20 * 800 / 762f, jack.x, 3);
		Assert.Equal(20 * 600 / 365f, jack.y, 3);
		Assert.Equal(150 * 600 / 365f, jack.height, 2);
	}

	[Fact]
	public void TheLastWaveWithNoEnemyLeftIsAVictorySavedFiveSecondsLater()
	{
		// Plain Load is enough here, because LastWaveCleared's waits also cover the scene's start.
		Play.Load("gamefire", ("game_score", 700));
		LastWaveCleared();
		int score = CountDisplay.game_score;
		Assert.True(score > 700);
		// Once victory is shown, the fire button is no longer drawn.
		Assert.True(Play.Shows("guitexture", "gui_victory"));
		Assert.False(Play.Shows("guitexture", "gui_fire"));
		// Counting LastWaveCleared's own 1.5 s, the scene is still gamefire 3.9 s after the kills
		// and has become gamestart by 5.2 s.
		Play.Wait(2.4f);
		Assert.Equal("gamefire", Play.Scene);
		Play.Wait(1.3f);
		Assert.Equal("gamestart", Play.Scene);
		// The victory saves the next level (2, after level 1) together with the raised score.
		Assert.Equal(2, PlayerPrefs.GetInt("game_level"));
		Assert.Equal(score, PlayerPrefs.GetInt("game_score"));
		Assert.Contains(Play.Output, l => l.EndsWith("AdsStart.displayInterstitial"));
	}

	[Fact]
	public void ADefeatAfterVictoryChangesNothing()
	{
		Play.Load("gamefire");
		LastWaveCleared();
		// Destroying the base after the victory must not set game_over or draw the defeat screen.
		Play.Hit(GameObject.FindWithTag("Base"), 100000);
		Play.Frames(2);
		Assert.False(CountDisplay.game_over);
		Assert.False(Play.Shows("guitexture", "gui_over"));
		Play.Wait(5);
		// Five seconds on, the level saved by the victory still stands.
		Assert.Equal(2, PlayerPrefs.GetInt("game_level"));
	}

	[Fact]
	public void ASecondBattleRestartsTheClock()
	{
		Play.Load("gamefire");
		LastWaveCleared();
		// Six seconds after the clearing is past the save delay, so the menu has loaded.
		Play.Wait(6);
		Assert.Equal("gamestart", Play.Scene);
		Play.Load("gamefire");
		Play.Wait(3);
		Assert.False(script.lastwave);
		Assert.False(CountDisplay.game_victory);
		// Three seconds into the second battle the clock reads 178, which shows it began again
		// from the 180 that Play.Load puts into game_thistime. lastwave and game_victory have also
		// been cleared.
		Assert.Equal(178, CountDisplay.game_time);
	}

	[Fact]
	public void TheBaseDestroyedIsADefeatSavedFiveSecondsLater()
	{
		Battle(("game_score", 900));
		// Gold is changed in memory after the load, so the saved 950 proves that the defeat saves
		// the live value and not the loaded 900.
		CountDisplay.game_score = 950;
		Play.Hit(GameObject.FindWithTag("Base"), 100000);
		Play.Frames(2);
		Assert.True(Play.Shows("guitexture", "gui_over"));
		Play.Wait(5.5f);
		Assert.Equal("gamestart", Play.Scene);
		Assert.Equal(950, PlayerPrefs.GetInt("game_score"));
		// The defeat saves base life at or below zero and sets game_level back to 0.
		Assert.True(PlayerPrefs.GetInt("baselive") <= 0);
		Assert.Equal(0, PlayerPrefs.GetInt("game_level"));
	}

	[Fact]
	public void EscapePausesCancelResumesYesLeaves()
	{
		Battle();
		// The carrier's z position is used as a second clock, proving that movement stops too.
		Transform carrier = GameObject.Find("Carrier").transform;
		Play.Key("Escape");
		Assert.True(Play.Shows("button", "dialog_yes"));
		int clock = CountDisplay.game_time;
		float z = carrier.position.z;
		// During the 2-second pause neither the clock nor the carrier changes.
		Play.Wait(2);
		Assert.Equal(clock, CountDisplay.game_time);
		Assert.Equal(z, carrier.position.z);
		Play.Click("button", "dialog_cancel");
		Play.Wait(2);
		// After Cancel the clock counts down again and the carrier advances in +z.
		Assert.True(CountDisplay.game_time < clock);
		Assert.True(carrier.position.z > z);
		Play.Key("Escape");
		// Yes leaves the battle straight for the menu and logs an interstitial ad.
		Play.Click("button", "dialog_yes");
		Assert.Equal("gamestart", Play.Scene);
		Assert.Contains(Play.Output, l => l.EndsWith("AdsStart.displayInterstitial"));
	}

	[Fact]
	public void TheSelectedWeaponFiresAndSpendsItsAmmo()
	{
		// Gun 2 is owned with a single round.
		Battle(("game_has_w2", 1), ("gun2_bullet", 1));
		// The first shot comes from the starting gun, whose ammo is unlimited, so gun 2 keeps its
		// one round.
		Host.Hold("Fire1");
		Play.Frames(1);
		Host.Release("Fire1");
		GameObject rocket = Play.Named("Rocket(Clone)").Single();
		Assert.Equal(1, PlayerWeapons.gun2_bullet);
		Play.Frames(3);
		// The expected z is the player's z plus 1 plus 60 × 3/30 = 6, that is, 60 units per second
		// over three frames.
		Assert.Equal(Player.transform.position.z + 1 + 60 * 3 / 30f, rocket.transform.position.z, 1);
		// Alpha1 moves the selection to index 1, gun 2. Its model becomes active and the Gun1
		// object is gone.
		Play.Key("Alpha1");
		Assert.Equal(1, PlayerWeapons.weapon_sel);
		Assert.True(GameObject.Find("Gun2").activeInHierarchy && !Play.Named("Gun1").Any());
		Assert.True(Play.Shows("label", ":1"));
		// Touching the on-screen fire button spends gun 2's last round on a second rocket.
		Play.Touch(Play.At("guitexture", "gui_fire"));
		Assert.Equal(0, PlayerWeapons.gun2_bullet);
		Assert.Equal(2, Play.Named("Rocket(Clone)").Length);
		// gui_change cycles on, and with no other gun owned it returns to index 0.
		Play.Touch(Play.At("guitexture", "gui_change"));
		Assert.Equal(0, PlayerWeapons.weapon_sel);
		// autoon is the button drawn while auto fire is on. Touching it turns auto fire off and
		// autoof is drawn in its place.
		Play.Touch(Play.At("guitexture", "autoon"));
		Assert.False(PlayerWeapons.auto_fire);
		Assert.True(Play.Shows("guitexture", "autoof"));
	}

	[Fact]
	public void AnEmptyGunAutoFireOffOrCyclingSkipsWhatCannotFire()
	{
		Battle(("game_has_w4", 1), ("gun4_bullet", 0));
		// Alpha1 goes straight from the starting gun to index 3 (gun 4), passing over guns 2 and
		// 3, which are not owned.
		Play.Key("Alpha1");
		Assert.Equal(3, PlayerWeapons.weapon_sel);
		// Gun 4 is selected but empty, so touching fire spawns nothing.
		Play.Touch(Play.At("guitexture", "gui_fire"));
		Assert.Empty(Play.Named("Rocket(Clone)"));
		Play.Key("Alpha1");
		Assert.Equal(0, PlayerWeapons.weapon_sel);
		// With auto fire off, holding Fire1 fires nothing even with the starting gun selected.
		PlayerWeapons.auto_fire = false;
		Host.Hold("Fire1");
		Play.Frames(2);
		Host.Release("Fire1");
		Assert.Empty(Play.Named("Rocket(Clone)"));
	}

	[Fact]
	public void PlayerLifeComesFromTheLevelHurtsAndDeathEndsTheBattle()
	{
		Battle(("userlevel", 3));
		// userlevel 3 gives a maximum life of 5000.
		Assert.Equal(5000, FPSPlayer.maximumplayerlive);
		Play.Hit(Player, 10);
		Assert.Equal(4990, FPSPlayer.playerlive);
		// A 10-point hit leaves 4990 and plays the small pain sound.
		Assert.Equal("sound: painLittle", Play.Output.Last());
		// The next 5000 takes life below zero. The death sound plays at the player's position (10,
		// 0, 3).
		Play.Hit(Player, 5000);
		Assert.Contains("sound: die at (10, 0, 3)", Play.Output);
		// The game-over flag and screen follow one frame after the death.
		Play.Frames(1);
		Assert.True(CountDisplay.game_over);
		Assert.True(Play.Shows("guitexture", "gui_over"));
	}

	[Fact]
	public void TheLevelTablesOfBaseAndPlayer()
	{
		Battle(("userlevel", 20), ("baselevel", 19), ("baselive", 60000));
		// Level tables: player level 20 gives 22000, and base level 19 gives a 42000 maximum. The
		// loaded base life of 60000 comes out as 42000.
		Assert.Equal(22000, FPSPlayer.playerlive);
		Assert.Equal(42000, base_hp.basemaxHP);
		Assert.Equal(42000, base_hp.baselive);
		// preset_live recomputes the maximum from baselevel, and level 20 gives 50000.
		base_hp.baselevel = 20;
		base_hp.preset_live();
		Assert.Equal(50000, base_hp.basemaxHP);
	}

	[Fact]
	public void TheBaseTakesDamageSmokesBelowHalfAndExplodes()
	{
		Battle(("baselevel", 2), ("baselive", 7000));
		GameObject baseObject = GameObject.FindWithTag("Base");
		ParticleEmitter smoke = baseObject.GetComponentInChildren<ParticleEmitter>();
		// Base level 2 has an 8000 maximum.
		Assert.Equal(8000, base_hp.basemaxHP);
		// 7000 − 2900 = 4100, still above half of 8000, so there is no smoke. 200 more leaves
		// 3900, below 4000, and the smoke starts. The last 3900 takes life to 0.
		Play.Hit(baseObject, 2900);
		Assert.False(smoke.emit);
		Play.Hit(baseObject, 200);
		Assert.True(smoke.emit);
		Play.Hit(baseObject, 3900);
		// A frame later the base object is gone, one T90 explosion has been spawned and the battle
		// is over.
		Play.Frames(1);
		Assert.Null(GameObject.FindWithTag("Base"));
		Assert.Single(Play.Named("T90Explosion(Clone)"));
		Assert.True(CountDisplay.game_over);
	}

	[Fact]
	public void ThePlayerCollectsABoxOnceAndBoxesSpin()
	{
		Battle();
		GameObject box = GameObject.FindWithTag("box");
		// The rotation is kept so the remaining box can be shown to have turned.
		Quaternion before = box.transform.rotation;
		var controller = Player.GetComponent<CharacterController>();
		// The first move carries the player onto a box. The second small move touches it again,
		// and the count still stays at 1.
		controller.Move(new Vector3(-4, 0, 3));
		controller.Move(new Vector3(0, 0, 0.1f));
		Assert.Equal(1, BoxCollect.GetCount);
		Assert.Contains(Play.Output, l => l.StartsWith("sound: CollectSound"));
		Play.Frames(1);
		// After a frame one box is gone and a single box remains, turned from where it started.
		Assert.Single(GameObject.FindGameObjectsWithTag("box"));
		Assert.NotEqual(before, GameObject.FindWithTag("box").transform.rotation);
	}

	[Fact]
	public void WalkingIntoTheTriggerLoadsItsScene()
	{
		Battle();
		// Moving 30 units in −x reaches the trigger that loads the "gameover" scene.
		Player.GetComponent<CharacterController>().Move(new Vector3(-30, 0, 0));
		Play.Frames(1);
		Assert.Equal("gameover", Play.Scene);
	}
}
