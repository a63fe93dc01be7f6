/*
 * Builds each scene in code when Host loads it. Register hands Host one build action per scene.
 * Each build makes bare GameObjects with Make and adds components through With, which fills empty
 * art fields before applying the caller's settings. Objects that are cloned at run time
 * (explosions, projectiles, enemies and the wreck) are made as prefabs, so they stay out of the
 * scene. Battle then wires them into the launchers, carriers, damage and HUD scripts that
 * instantiate them.
 */
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The game's four scenes in build order, built in code from src/'s components with blank
/// placeholder art: each empty texture, clip or skin field gets a blank one named after it.
/// </summary>
public static class Scenes
{
	static bool registered;

	public static void Register()
	{
		// Host.AddScene appends, so a second call would add each name again; SceneIndex would
		// still find the first copy.
		if (registered) return;
		registered = true;
		// The order here fixes the build indices, gamestart 0 to gameover 3, that LoadLevel(int)
		// uses.
		Host.AddScene("gamestart", () => Menu<Menustart>("Menu"));
		Host.AddScene("gamestore", () => Menu<Menu_Store>("Store"));
		Host.AddScene("gamefire", Battle);
		Host.AddScene("gameover", () => Menu<MenuOver>("GameOver"));
	}

	static Vector3 V(float x, float y, float z) { return new Vector3(x, y, z); }

	static GameObject Make(string name, Vector3 localPosition, Transform parent = null, string tag = "Untagged")
	{
		var go = new GameObject(name) { tag = tag };
		// The parent is set before the local position, so the position given is relative to that
		// parent.
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		go.transform.localRotation = Quaternion.identity;
		return go;
	}

	/// <summary>
	/// Adds a T, then fills only the public Texture2D, AudioClip and GUISkin fields that are still
	/// null, so values set by field initializers are kept. The set action runs last, so it can
	/// replace any of these blanks.
	/// </summary>
	static T With<T>(GameObject go, Action<T> set = null) where T : Component
	{
		T c = go.AddComponent<T>();
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
			if (f.GetValue(c) == null)
			{
				if (f.FieldType == typeof(Texture2D)) f.SetValue(c, new Texture2D { name = f.Name });
				else if (f.FieldType == typeof(AudioClip)) f.SetValue(c, new AudioClip { name = f.Name });
				else if (f.FieldType == typeof(GUISkin)) f.SetValue(c, new GUISkin { name = f.Name });
			}
		if (set != null) set(c);
		return c;
	}

	static void Menu<T>(string name) where T : Component
	{
		var go = new GameObject(name);
		// Each menu object carries its own AudioSource next to the menu script.
		With<AudioSource>(go);
		With<T>(go);
	}

	/// <summary>
	/// Host.Prefab marks the object as an asset, so Host leaves it out of the active scene; only
	/// its clones run.
	/// </summary>
	static GameObject Prefab(string name, string tag = "Untagged") { return Host.Prefab(Make(name, Vector3.zero, null, tag)); }

	static GameObject Explosion<T>(string name) where T : Component
	{
		GameObject go = Prefab(name);
		With<T>(go);
		// The emitter starts switched off.
		With<ParticleEmitter>(go, e => e.emit = false);
		return go;
	}

	static Rigidbody Projectile<T>(string name, Action<T> set) where T : Component
	{
		GameObject go = Prefab(name);
		// T is taken from the set action, and every projectile gets a half-unit cube collider.
		With(go, set);
		With<Collider>(go, c => c.size = V(0.5f, 0.5f, 0.5f));
		return go.GetComponent<Rigidbody>();
	}

	static GUITexture Icon(string name, Rect inset, Transform parent)
	{
		return With<GUITexture>(Make(name, Vector3.zero, parent), g =>
		{
			g.pixelInset = inset;
			// This replaces the blank texture that With would otherwise name after the field, so
			// the HUD shows the icon's own name.
			g.texture = new Texture2D { name = name };
		});
	}

	static ParticleEmitter Emitter(GameObject parent)
	{
		// A child named Smoke holds an emitter that starts switched off; its return value is used
		// only where a script needs it.
		return With<ParticleEmitter>(Make("Smoke", Vector3.zero, parent.transform), e => e.emit = false);
	}

	static Transform Robot(Rigidbody missile, Transform wreck)
	{
		GameObject go = Prefab("Robot", "Enemy");
		// Two deep, so that a rocket (two units a frame) does not pass through it between frames.
		With<CharacterController>(go, c => c.size = V(1, 2, 2));
		// The robot's shoot clip lasts one second.
		With<Animation>(go, a => a.AddClip(new AnimationClip { length = 1 }, "shoot"));
		// The launcher sits one unit up and half a unit forward, with a reload time of 4.
		With<RocketLauncher>(Make("Launcher", V(0, 1, 0.5f), go.transform), l => { l.projectile = missile; l.reloadTime = 4; });
		With<Enemy02Damage>(go, e => e.deadReplacement = wreck);
		With<ai>(go);
		return go.transform;
	}

	static Transform Vehicle(string name, bool cannon, Rigidbody missile, Transform wreck)
	{
		GameObject go = Prefab(name, "Enemy");
		With<Collider>(go, c => c.size = V(3, 2, 5));
		var wheels = new Transform[4];
		for (int i = 0; i < 4; i++)
			wheels[i] = Make("Wheel" + (i + 1), V(i % 2 == 0 ? -1.5f : 1.5f, -0.5f, i < 2 ? 1.5f : -1.5f), go.transform).transform;
		With<RocketLauncher>(Make("Launcher", V(0, 1, 2), go.transform), l => { l.projectile = missile; l.reloadTime = 4; });
		// Only the T90 is built with cannon set to true, so it is the only vehicle that also fires
		// from a Cannon child.
		if (cannon) With<fire1Script>(Make("Cannon", V(0, 1.5f, 3), go.transform), f => { f.projectile = missile; f.xyz = 3; f.speed = 20; });
		With<Enemy02Damage>(go, e => { e.playerlive = 600; e.playscore = 30; e.deadReplacement = wreck; });
		With<armycar_move>(go, m => { m.wheel1 = wheels[0]; m.wheel2 = wheels[1]; m.wheel3 = wheels[2]; m.wheel4 = wheels[3]; });
		return go.transform;
	}

	static GameObject Aircraft(string name, Vector3 position, float speed, Transform explosion, Transform wreck)
	{
		GameObject go = Make(name, position, null, "AirPlane");
		// A 180-degree turn about y makes the aircraft face along negative z.
		go.transform.rotation = Quaternion.Euler(0, 180, 0);
		With<Collider>(go, c => c.size = V(6, 2, 6));
		ParticleEmitter smoke = Emitter(go);
		With<b52_hp>(go, h => { h.explosion = explosion; h.deadReplacement = wreck; h.smokeParticles = smoke; });
		With<b52_move>(go, m => m.speed = speed);
		return go;
	}

	static void Battle()
	{
		With<Camera>(Make("Main Camera", V(10, 2, -2)));

		GameObject robotBlast = Explosion<RobotExplosion>("RobotExplosion");
		GameObject t90Blast = Explosion<T90Explosion>("T90Explosion");
		GameObject mcarBlast = Explosion<McarExplosion>("McarExplosion");
		// The wreck prefab gets a Rigidbody because the gun and SAM health scripts take it as that
		// component.
		GameObject wreck = Prefab("Wreck");
		With<Rigidbody>(wreck);
		// The enemies' missiles blow up with a fifth of the base's explosion damage.
		GameObject missileBlast = Explosion<T90Explosion>("MissileExplosion");
		missileBlast.GetComponent<T90Explosion>().explosionDamage = 20;
		Rigidbody missile = Projectile<Missile>("Missile", m => m.explosion = missileBlast);
		Rigidbody rocket = Projectile<Rocket>("Rocket", r => r.explosion = robotBlast);
		Rigidbody samMissile = Projectile<aamilse>("SamMissile", m => m.explosion = mcarBlast);

		// The sentry gun aims at the player first; as triggers its rockets fly through the player
		// and blow up only near an enemy.
		Rigidbody sentryRocket = Projectile<Rocket>("SentryRocket", r => r.explosion = robotBlast);
		sentryRocket.GetComponent<Collider>().isTrigger = true;
		GameObject sentry = Prefab("SentryGun", "securitygun");
		With<Collider>(sentry, c => c.size = V(1, 2, 1));
		Emitter(sentry);
		With<RocketLauncher>(sentry, l => l.projectile = sentryRocket);
		// The sentry gun explodes with the Mcar blast and leaves the wreck after a one-second
		// delay.
		With<autogun_hp>(sentry, h => { h.explosion = mcarBlast.transform; h.deadReplacement = wreck.GetComponent<Rigidbody>(); h.detonationDelay = 1; });
		With<SentryGun>(sentry);

		GameObject sam = Prefab("SAM", "securitysam");
		With<Collider>(sam, c => c.size = V(2, 2, 2));
		Emitter(sam);
		With<aamissile_fire>(Make("Launcher", V(0, 3, 0), sam.transform), f => f.projectile = samMissile);
		With<aamissile_hp>(sam, h => { h.explosion = mcarBlast.transform; h.deadReplacement = wreck.GetComponent<Rigidbody>(); h.detonationDelay = 1; });
		With<aamilse_lock>(sam);

		// The touch icons are laid out for 542x325 (CountDisplay) and then 762x365 (guiresize).
		GameObject hud = Make("HUD", Vector3.zero);
		// The three buttons share x and size, and each sits 52.7 pixels above the one before:
		// 13.2, 65.9, 118.6.
		GUITexture fire = Icon("gui_fire", new Rect(426, 13.2f, 71, 36.2f), hud.transform);
		GUITexture change = Icon("gui_change", new Rect(426, 65.9f, 71, 36.2f), hud.transform);
		GUITexture auto = Icon("gui_auto", new Rect(426, 118.6f, 71, 36.2f), hud.transform);
		GUITexture jackL = Icon("gui_jackL", new Rect(20, 20, 0, 0), hud.transform);
		GUITexture jackH = Icon("gui_jackH", new Rect(200, 20, 0, 0), hud.transform);
		// The victory and game-over images cover a full 800x600 screen.
		GUITexture victory = Icon("gui_victory", new Rect(0, 0, 800, 600), hud.transform);
		GUITexture over = Icon("gui_over", new Rect(0, 0, 800, 600), hud.transform);
		With<CountDisplay>(hud, d =>
		{
			d.gui_fire = fire;
			d.gui_change = change;
			d.gui_auto = auto;
			d.gui_jackL = jackL;
			d.gui_jackH = jackH;
			d.gui_victory = victory.transform;
			d.gui_over = over.transform;
			d.security_gun = sentry.transform;
			d.security_sam = sam.transform;
		});
		// The level-state script lives on the HUD object, so it exists only in the battle scene.
		With<script>(hud);
		With<guiresize>(Make("GUIResize", Vector3.zero));

		// The base sits at (10, -1, -6), behind the player's start at z 3.
		GameObject baseObject = Make("Base", V(10, -1, -6), null, "Base");
		With<Collider>(baseObject, c => c.size = V(12, 6, 6));
		ParticleEmitter baseSmoke = Emitter(baseObject);
		With<base_hp>(baseObject, b => { b.explosion = t90Blast.transform; b.smokeParticles = baseSmoke; });

		// Weapon slots are the player's children in order.
		GameObject player = Make("Player", V(10, 0, 3), null, "Player");
		With<CharacterController>(player, c => c.size = V(1, 2, 1));
		With<AudioSource>(player);
		With<FPSPlayer>(player);
		// The five guns Gun1 to Gun5 are identical and all fire the player's rocket at an initial
		// speed of 60.
		for (int i = 1; i <= 5; i++)
			With<UserRocketLauncher1>(Make("Gun" + i, V(0.5f, 0.5f, 1), player.transform), l => { l.projectile = rocket; l.initialSpeed = 60; });
		With<PlayerWeapons>(player, w => { w.fireicon = fire; w.changeicon = change; w.autoicon = auto; });
		With<BoxCollect>(player);

		// These enemies are prefabs that the carriers below receive as templates.
		Transform robot = Robot(missile, wreck.transform);
		Transform t90 = Vehicle("T90", true, missile, wreck.transform);
		Transform mcar = Vehicle("Mcar", false, missile, wreck.transform);
		Transform apc = Vehicle("APC", false, missile, wreck.transform);
		// Carriers fly on along z and drop their formation past z 120, one after another.
		foreach (Vector3 at in new[] { V(5, 20, -40), V(40, 20, -200), V(5, 20, -500) })
			With<ship_move>(Make("Carrier", at), s => { s.robots = robot; s.t90s = t90; s.mcars = mcar; s.apcs = apc; });

		GameObject bomber = Aircraft("Bomber", V(10, 12, 400), 30, mcarBlast.transform, wreck.transform);
		// The bombs drop from a child 1.5 units below the bomber.
		With<b52_fire>(Make("Bombs", V(0, -1.5f, 0), bomber.transform), f => f.projectile = missile);
		// helicopter_fire is fired by the flight script's broadcast, as its comment says, so the
		// helicopter flies like the bomber.
		GameObject heli = Aircraft("Helicopter", V(30, 10, 150), 10, mcarBlast.transform, wreck.transform);
		// Two rotor transforms, one on top and one on the tail, are handed to the helicopter
		// script.
		Transform rotor1 = Make("Rotor1", V(0, 1.2f, 0), heli.transform).transform;
		Transform rotor2 = Make("Rotor2", V(0, 0.5f, -3), heli.transform).transform;
		With<helicoper_track>(heli, t => { t.helicoper1 = rotor1; t.helicoper2 = rotor2; t.xyz = 1; });
		With<helicopter_fire>(Make("Gun", V(0, -1, 1), heli.transform), f => f.projectile = missile);

		// Two pickup boxes tagged box stand on either side of the player's start, each turning
		// about y.
		foreach (Vector3 at in new[] { V(6, 0, 6), V(14, 0, 6) })
		{
			GameObject box = Make("Box", at, null, "box");
			With<Collider>(box);
			With<RotateObject>(box, r => r.Y = 1);
		}
		GameObject exit = Make("Exit", V(-20, 0, 3));
		With<Collider>(exit, c => { c.size = V(2, 4, 2); c.isTrigger = true; });
		// The exit is a 2x4x2 trigger at x -20.
		With<Trigger_LevelPass>(exit, t => t.a = 3);
	}
}
