/*
 * Checks enemy spawning and behaviour in the battle scene: carriers dropping their formations,
 * soldiers and vehicles advancing and firing only with a clear line of sight, bombers and the
 * helicopter, and enemy life and rewards. Carrier loads the scene, runs one frame and returns the
 * first carrier's ship_move, whose robots and mcars prefabs the tests spawn by hand. A Play.Wall
 * placed between a unit and its target blocks its sight. Destroying the wall lets the same unit
 * fire within the next frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
	static ship_move Carrier()
	{
		Play.Load("gamefire");
		// One frame lets the scene's scripts start before the carrier is looked up.
		Play.Frames(1);
		return GameObject.Find("Carrier").GetComponent<ship_move>();
	}

	[Fact]
	public void CarriersDropTheirLevelsFormationPastZ120()
	{
		Carrier();
		// At 6 s one carrier has dropped three Robots and gone, and two carriers remain.
		Play.Wait(6);
		GameObject[] left = Play.Tagged("Enemy");
		Assert.Equal(3, left.Length);
		Assert.All(left, u => Assert.Equal("Robot(Clone)", u.name));
		Assert.Equal(2, Play.Named("Carrier").Length);
		Play.Wait(6);
		// Six seconds later all three Robots have moved past x = 30.
		Assert.Equal(3, Play.Tagged("Enemy").Count(u => u.transform.position.x > 30));
	}

	[Fact]
	public void TheLastWaveDropsTheFullBlock()
	{
		Carrier();
		Play.Wait(11);
		// At 11 s one carrier is still flying and no T90 is out yet.
		Assert.Single(Play.Named("Carrier"));
		Assert.Empty(Play.Named("T90(Clone)"));
		Play.Wait(10);
		Assert.Empty(Play.Named("Carrier"));
		// By 21 s it has unloaded a block of six units beyond z = 70, one of them a T90.
		Assert.Equal(6, Play.Tagged("Enemy").Count(u => u.transform.position.z > 70));
		Assert.Single(Play.Named("T90(Clone)"));
	}

	[Fact]
	public void SoldiersWalkToThePlayersStartAndShootInRangeAndInSight()
	{
		ship_move carrier = Carrier();
		Vector3 start = GameObject.FindWithTag("Player").transform.position;
		// The soldier starts about 57 units from the player's start at (10, 0, 3). After 30 frames
		// (1 s) that distance has shrunk into 50–56.
		GameObject far = Play.Spawn(carrier.robots, new Vector3(10, 0, 60));
		Play.Frames(30);
		Assert.InRange(Vector3.Distance(far.transform.position, start), 50, 56);
		// The wall lies between the soldier at z 25 and the player, so the soldier in range does
		// not start any animation.
		GameObject wall = Play.Wall(new Vector3(10, 0, 15), new Vector3(20, 20, 1));
		GameObject near = Play.Spawn(carrier.robots, new Vector3(10, 0, 25));
		Play.Frames(2);
		Assert.Null(near.GetComponent<Animation>().playing);
		// Destroy takes effect at the end of the frame, so two frames pass before the shoot
		// animation is checked.
		Object.Destroy(wall);
		Play.Frames(2);
		Assert.Equal("shoot", near.GetComponent<Animation>().playing);
		Assert.Empty(Play.Named("Missile(Clone)"));
		Vector3 stand = near.transform.position;
		// The missile appears within 0.4 s of the shoot animation starting, and the soldier stays
		// put while shooting.
		Play.Wait(0.4f);
		Assert.Single(Play.Named("Missile(Clone)"));
		Assert.Equal(stand, near.transform.position);
	}

	[Fact]
	public void AttackPlayerClosesInOrShoots()
	{
		ship_move carrier = Carrier();
		// Still disables ai, so AttackPlayer is started by hand. StartCoroutine runs it up to its
		// first yield at once, so its effect shows without a frame.
		GameObject unit = Play.Still(carrier.robots, new Vector3(10, 0, 40));
		unit.transform.rotation = Quaternion.Euler(0, 180, 0);
		unit.GetComponent<ai>().StartCoroutine("AttackPlayer");
		// Out of range and facing −z, the unit closes in: its z drops below 40.
		Assert.True(unit.transform.position.z < 40);
		unit.transform.position = new Vector3(10, 0, 12);
		unit.GetComponent<ai>().StartCoroutine("AttackPlayer");
		// At z 12 it is in range and plays shoot instead of moving.
		Assert.Equal("shoot", unit.GetComponent<Animation>().playing);
	}

	[Fact]
	public void VehiclesDriveToTheBaseSpinWheelsAndFireOnlyInSight()
	{
		ship_move carrier = Carrier();
		GameObject car = Play.Spawn(carrier.mcars, new Vector3(16, -4, 60));
		Transform wheel = car.transform.Find("Wheel1");
		Play.Frames(30);
		// The vehicle drives toward the base, 5 to 7 units in one second, and its wheel has
		// turned.
		Assert.InRange(car.transform.position.z, 53, 55);
		Assert.NotEqual(Quaternion.identity, wheel.localRotation);
		Play.Spawn(carrier.mcars, new Vector3(16, -4, 20));
		// The wall cuts the line between the near vehicle and the base, so nothing fires until it
		// is removed.
		GameObject wall = Play.Wall(new Vector3(13, -4, 10), new Vector3(20, 20, 1));
		Play.Frames(1);
		Assert.Empty(Play.Named("Missile(Clone)"));
		Object.Destroy(wall);
		Play.Frames(2);
		Assert.Single(Play.Named("Missile(Clone)"));
	}

	[Fact]
	public void BombersFireAtTheBaseInRangeAndLeavePastZMinus150()
	{
		Carrier();
		GameObject bomber = GameObject.Find("Bomber");
		// The bomber is placed over the base. The horizontal wall at y 5 lies between them.
		bomber.transform.position = new Vector3(10, 12, 15);
		GameObject wall = Play.Wall(new Vector3(10, 5, 5), new Vector3(20, 1, 20));
		Play.Frames(1);
		Assert.Empty(Play.Named("Missile(Clone)"));
		Object.Destroy(wall);
		// The position is set again because the bomber flew on during the first frame.
		bomber.transform.position = new Vector3(10, 12, 15);
		Play.Frames(2);
		Assert.Single(Play.Named("Missile(Clone)"));
		// Two frames carry the bomber from −149.5 past −150, where it removes itself.
		bomber.transform.position = new Vector3(10, 12, -149.5f);
		Play.Frames(2);
		Assert.Empty(Play.Named("Bomber"));
	}

	[Fact]
	public void BombersSmokeBelow70PercentShowTheirHealthAndScoreOnce()
	{
		Carrier();
		GameObject bomber = GameObject.Find("Bomber");
		ParticleEmitter smoke = bomber.GetComponentInChildren<ParticleEmitter>();
		int score = CountDisplay.game_score;
		// One hit of 100 does not start the smoke. The second one does, so two hits cross the 70%
		// line.
		Play.Hit(bomber, 100);
		Assert.False(smoke.emit);
		Play.Hit(bomber, 100);
		Assert.True(smoke.emit);
		Play.Frames(1);
		// Once damaged, the bomber's health bar texture is drawn.
		Assert.True(Play.Shows("texture", "enemyblood"));
		Play.Hit(bomber, 100);
		Play.Hit(bomber, 100);
		Play.Frames(1);
		// Four hits of 100 destroy it. Gold rises by exactly 500, once, and a wreck and an
		// explosion replace it.
		Assert.Equal(score + 500, CountDisplay.game_score);
		Assert.Empty(Play.Named("Bomber"));
		Assert.Single(Play.Named("Wreck(Clone)"));
		Assert.Single(Play.Named("McarExplosion(Clone)"));
	}

	[Fact]
	public void HelicopterRotorsSpinAndItsGunReloads()
	{
		Carrier();
		GameObject heli = GameObject.Find("Helicopter");
		// Stopped in place with two rounds.
		heli.GetComponent<b52_move>().speed = 0;
		heli.GetComponentInChildren<helicopter_fire>().ammoCount = 2;
		Transform rotor = heli.transform.Find("Rotor1");
		Play.Frames(1);
		// One frame turns the rotor 6°, which is 180° per second at 30 frames per second.
		Assert.Equal(6, rotor.localRotation.eulerAngles.y, 3);
		// Moving it into range makes it fire on the next frame.
		heli.transform.position = new Vector3(16, 10, 10);
		Play.Frames(1);
		GameObject first = Play.Named("Missile(Clone)").Single();
		// No second missile 4.5 s later, but one by 5.1 s: the reload comes in between.
		Play.Wait(4.5f);
		Assert.DoesNotContain(Play.Named("Missile(Clone)"), m => m != first);
		Play.Wait(0.6f);
		Assert.Contains(Play.Named("Missile(Clone)"), m => m != first);
		// Its two rounds spent, it fires no more.
		Play.Wait(5.1f);
		Assert.Empty(Play.Named("Missile(Clone)"));
	}

	[Fact]
	public void EnemyLifeRisesWithTheLevelAndDeathPaysOnce()
	{
		ship_move carrier = Carrier();
		Menustart.game_p_level = 9;
		GameObject robot = Play.Still(carrier.robots, new Vector3(30, 0, 40));
		int score = CountDisplay.game_score;
		// 1399 damage at level 9 leaves the robot alive with its health bar drawn. With the
		// further 1 and 100 it dies, and gold rises by 40 only once.
		Play.Hit(robot, 1399);
		Play.Frames(1);
		Assert.True(Play.Shows("texture", "enemyblood"));
		Play.Hit(robot, 1);
		Play.Hit(robot, 100);
		Assert.Equal(score + 40, CountDisplay.game_score);
		Assert.Contains("sound: dieSound at (30, 0, 40)", Play.Output);
		Play.Frames(1);
		Assert.Empty(Play.Tagged("Enemy"));
		Assert.Single(Play.Named("Wreck(Clone)"));
	}
}
