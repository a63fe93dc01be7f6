/*
 * Checks weapons in the battle scene: explosion damage and push, rocket and missile flight and
 * homing, launcher ammo and reloading, the tank cannon, and the sentry and SAM turrets. Battle
 * loads the scene, runs a frame and stores the first carrier and the HUD in static fields. The
 * tests spawn robots, t90s, sentry guns and SAMs from the prefabs these hold. Fire holds Fire1 for
 * one frame, which fires the selected weapon once.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WeaponTests
{
	/// <summary>
	/// Set again by every Battle call, so they always refer to the current scene.
	/// </summary>
	static ship_move carrier;
	static CountDisplay hud;

	static void Battle(params (string key, int value)[] prefs)
	{
		Play.Load("gamefire", prefs);
		Play.Frames(1);
		carrier = GameObject.Find("Carrier").GetComponent<ship_move>();
		hud = Play.Get<CountDisplay>("HUD");
	}

	/// <summary>
	/// The rocket prefab that the starting gun's launcher fires.
	/// </summary>
	static GameObject RocketPrefab { get { return Play.Get<UserRocketLauncher1>("Gun1").projectile.gameObject; } }
	static GameObject Bombs { get { return GameObject.Find("Bomber").transform.Find("Bombs").gameObject; } }

	static void Fire()
	{
		Host.Hold("Fire1");
		Play.Frames(1);
		Host.Release("Fire1");
	}

	[Fact]
	public void ExplosionsDamageByDistancePushHarderByLevelAndFade()
	{
		Battle();
		Menustart.game_p_level = 8;
		GameObject[] blasts = { RocketPrefab.GetComponent<Rocket>().explosion, Play.Get<base_hp>("Base").explosion.gameObject, Play.Get<b52_hp>("Bomber").explosion.gameObject };
		// Push strength per blast at level 8. At 2 units from the centre of a 5-unit radius the
		// push is scaled by 1 − 2/5: 23 × 0.6 = 13.8 for the rocket and 17 × 0.6 = 10.2 for the
		// other two.
		float[] power = { 10 + 13, 10 + 7, 10 + 7 };
		for (int i = 0; i < 3; i++)
		{
			// Each round sits 20 units further on, beyond the reach of the earlier blasts.
			Vector3 at = new Vector3(30, 0, 40 + 20 * i);
			var unit = Play.Still(carrier.robots, at).GetComponent<Enemy02Damage>();
			Rigidbody turret = Play.Spawn(hud.security_gun, at + new Vector3(4, 0, 0)).GetComponent<Rigidbody>();
			float life = unit.playerlive;
			// The blast is 2 units from the unit and 2 from the turret, which stands at +4.
			var blast = (GameObject)Object.Instantiate(blasts[i], at + new Vector3(2, 0, 0), Quaternion.identity);
			Play.Frames(1);
			// The unit's box is 1.5 from the centre: 1 - 1.5 / 5 of 100; the turret is 2 away.
			Assert.Equal(life - 70, unit.playerlive, 3);
			Assert.True(turret.velocity.x > 0 && turret.velocity.y > 0);
			Assert.Equal(power[i] * (1 - 2 / 5f), turret.velocity.magnitude, 3);
			Assert.True(blast.GetComponent<ParticleEmitter>().emit);
			// The particles stop by 0.6 s, and by 2.6 s the blast object is gone.
			Play.Wait(0.6f);
			Assert.False(blast.GetComponent<ParticleEmitter>().emit);
			Play.Wait(2);
			Assert.False(blast);
		}
	}

	[Fact]
	public void ThePlayersRocketBlowsUpNearAnEnemyOrTimesOut()
	{
		Battle();
		Fire();
		GameObject rocket = Play.Named("Rocket(Clone)").Single();
		// The rocket lives between 2.9 and 3.1 s and times out without an explosion.
		Play.Wait(2.9f);
		Assert.True(rocket);
		Play.Wait(0.2f);
		Assert.False(rocket);
		Assert.Empty(Play.Named("RobotExplosion(Clone)"));
		// The robot stands just beside the player's line of fire, so the rocket blows up near it
		// and damages it.
		var unit = Play.Still(carrier.robots, new Vector3(10.5f, 0, 40)).GetComponent<Enemy02Damage>();
		Fire();
		Play.Wait(0.8f);
		Assert.Empty(Play.Named("Rocket(Clone)"));
		Assert.Single(Play.Named("RobotExplosion(Clone)"));
		Assert.True(unit.playerlive < 300);
	}

	[Fact]
	public void EnemyMissilesHomeOnTheBaseAndSamMissilesOnThePlane()
	{
		Battle();
		float life = base_hp.baselive;
		Rigidbody missile = Bombs.GetComponent<b52_fire>().projectile;
		GameObject shot = ((Rigidbody)Object.Instantiate(missile, new Vector3(40, 10, 40), Quaternion.identity)).gameObject;
		Play.Wait(1);
		// The missile starts about 56.7 units from the base at (10, −4, −6). After 1 s it has
		// closed to 35–40, and within 3 s it hits and the base loses life.
		Assert.InRange(Vector3.Distance(shot.transform.position, new Vector3(10, -4, -6)), 35, 40);
		Play.Wait(2);
		Assert.False(shot);
		Assert.True(base_hp.baselive < life);
		GameObject bomber = GameObject.Find("Bomber");
		// The bomber is stopped so the SAM missile's homing has a fixed target.
		bomber.GetComponent<b52_move>().speed = 0;
		Rigidbody sam = hud.security_sam.GetComponentInChildren<aamissile_fire>().projectile;
		Object.Instantiate(sam, bomber.transform.position + new Vector3(0, -20, -20), Quaternion.identity);
		Play.Wait(1.5f);
		Assert.Empty(Play.Named("SamMissile(Clone)"));
		Assert.Single(Play.Named("McarExplosion(Clone)"));
		Assert.True(bomber.GetComponent<b52_hp>().playerlive < 300);
	}

	[Fact]
	public void LaunchersReloadAndHoldFireWhilePaused()
	{
		Battle();
		GameObject sentry = Play.Spawn(hud.security_gun, new Vector3(30, -4, 60));
		sentry.GetComponent<RocketLauncher>().ammoCount = 2;
		Bombs.GetComponent<b52_fire>().ammoCount = 1;
		// Only one of each pair of shots leaves at once, at 20 units per second along the
		// launcher's forward axis.
		sentry.SendMessage("Fire");
		sentry.SendMessage("Fire");
		Bombs.SendMessage("Fire");
		Bombs.SendMessage("Fire");
		Assert.Equal(sentry.transform.TransformDirection(new Vector3(0, 0, 20)), Play.Named("SentryRocket(Clone)").Single().GetComponent<Rigidbody>().velocity);
		Assert.Equal(Bombs.transform.TransformDirection(new Vector3(0, 0, 20)), Play.Named("Missile(Clone)").Single().GetComponent<Rigidbody>().velocity);
		// After 0.6 s the sentry can fire its second round. The bombs have no second round and
		// stay silent.
		Play.Wait(0.6f);
		sentry.SendMessage("Fire");
		Bombs.SendMessage("Fire");
		Assert.Equal(2, Play.Named("SentryRocket(Clone)").Length);
		Assert.Single(Play.Named("Missile(Clone)"));
		// Out of ammo, neither fires again.
		Play.Wait(1);
		sentry.SendMessage("Fire");
		Bombs.SendMessage("Fire");
		Assert.Equal(2, Play.Named("SentryRocket(Clone)").Length);
		Assert.Single(Play.Named("Missile(Clone)"));
		GameObject sam = Play.Spawn(hud.security_sam, new Vector3(-30, -4, 60));
		sam.GetComponentInChildren<aamissile_fire>().ammoCount = 1;
		// While game_pause is set, the SAM does not fire.
		CountDisplay.game_pause = true;
		sam.BroadcastMessage("Fire");
		Assert.Empty(Play.Named("SamMissile(Clone)"));
		CountDisplay.game_pause = false;
		sam.BroadcastMessage("Fire");
		Assert.Single(Play.Named("SamMissile(Clone)"));
		// After 5.1 s its only missile is gone, and with no round left it fires no more.
		Play.Wait(5.1f);
		sam.BroadcastMessage("Fire");
		Assert.Empty(Play.Named("SamMissile(Clone)"));
	}

	[Fact]
	public void TheCannonFiresOnItsIntervalAlongItsAxis()
	{
		Battle();
		Transform cannon = Play.Still(carrier.t90s, new Vector3(-40, 0, 60)).transform.Find("Cannon");
		// The start time is kept in whole seconds, so the first shot comes 2 to 3 seconds on.
		float start = Time.time;
		while (!Play.Named("Missile(Clone)").Any()) Play.Frames(1);
		Assert.InRange(Time.time - start, 2, 3.1f);
		// The shot leaves along the cannon's forward axis at 20 units per second.
		Assert.Equal(cannon.TransformDirection(new Vector3(0, 0, 20)), Play.Named("Missile(Clone)").Single().GetComponent<Rigidbody>().velocity);
	}

	[Fact]
	public void TheSentryGunTurnsToAndFiresAtItsTargetOnlyInSight()
	{
		Battle(("cursecurity_gun", 1));
		GameObject sentry = Play.Named("SentryGun(Clone)").Single();
		// The wall keeps the sentry's targets out of sight, so it neither turns nor fires.
		Play.Wall(new Vector3(0, -4, 5), new Vector3(1, 20, 20));
		Play.Wait(1.5f);
		Assert.Equal(Quaternion.identity, sentry.transform.rotation);
		Assert.Empty(Play.Named("SentryRocket(Clone)"));
		Object.Destroy(GameObject.Find("Wall"));
		Play.Wait(1.5f);
		Assert.NotEqual(Quaternion.identity, sentry.transform.rotation);
		Assert.NotEmpty(Play.Named("SentryRocket(Clone)"));
	}

	[Fact]
	public void TheSamTurretLocksTheNearestPlaneInRangeAndFiresWhenAligned()
	{
		Battle(("cursecurity_sam", 1));
		GameObject heli = GameObject.Find("Helicopter");
		// All planes are stopped, so only the helicopter, once moved into range, can be targeted.
		foreach (b52_move plane in Object.FindObjectsOfType(typeof(b52_move))) plane.speed = 0;
		Play.Wait(1);
		Assert.Empty(Play.Named("SamMissile(Clone)"));
		heli.transform.position = new Vector3(-10, 40, 60);
		Play.Wait(0.2f);
		// Within 0.2 s the SAM locks the helicopter but does not fire yet. It fires once aligned,
		// within 3 s more.
		Assert.Equal(heli.transform, Play.Named("SAM(Clone)").Single().GetComponent<aamilse_lock>().target);
		Assert.Empty(Play.Named("SamMissile(Clone)"));
		Play.Wait(3);
		Assert.NotEmpty(Play.Named("SamMissile(Clone)"));
	}

	[Fact]
	public void TurretsBurnThenDetonateIntoAnExplosionAndAWreck()
	{
		Battle();
		foreach (Transform prefab in new[] { hud.security_gun, hud.security_sam })
		{
			GameObject turret = Play.Spawn(prefab, new Vector3(-40, -4, 80));
			// Two hits of 60 set the turret burning. It detonates between 0.9 and 1.1 s later.
			Play.Hit(turret, 60);
			Play.Hit(turret, 60);
			Assert.True(turret.GetComponentInChildren<ParticleEmitter>().emit);
			Play.Wait(0.9f);
			Assert.True(turret);
			Play.Wait(0.2f);
			Assert.False(turret);
			Assert.Single(Play.Named("Wreck(Clone)"));
			Assert.Single(Play.Named("McarExplosion(Clone)"));
			// The wait lets this round's wreck and explosion go, so the next round's Single checks
			// count only its own.
			Play.Wait(3);
		}
	}
}
