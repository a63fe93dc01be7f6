/*
 * Shared harness for every test class. It loads a scene with empty PlayerPrefs, puts back the
 * static fields the game keeps across scenes, advances time in fixed 1/30 s frames and sends keys,
 * touches and clicks. It also finds drawn GUI elements and scene objects. Load must come first in
 * every test, since it also routes host output into Output. Because the game state lives in static
 * fields, parallel test runs are switched off.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example's scenes through the engine stand-in's host calls.</summary>
static class Play
{
	/// <summary>
	/// Holds every line the host writes, such as sounds and ad calls. Load clears it.
	/// </summary>
	public static readonly List<string> Output = new List<string>();

	/// <summary>Loads a scene with fresh PlayerPrefs; its scripts start on the first frame.</summary>
	public static void Load(string scene, params (string key, int value)[] prefs)
	{
		Scenes.Register();
		Host.output = Output.Add;
		Output.Clear();
		Host.quit = false;
		// A null prefs file starts from empty PlayerPrefs, so only the pairs passed in are set.
		Host.UsePrefsFile(null);
		foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value);
		// These statics outlive scenes, so each load sets them back to their start values.
		Menustart.game_p_level = 1;
		PlayerWeapons.auto_fire = true;
		CountDisplay.game_thistime = 180;
		Host.Load(scene);
	}

	public static void Frames(int n) { for (int i = 0; i < n; i++) Host.Step(1 / 30f); }
	/// <summary>
	/// Seconds are rounded to whole frames: Wait(0.6f) runs 18 frames and Wait(2.9f) runs 87.
	/// </summary>
	public static void Wait(float seconds) { Frames((int)System.Math.Round(seconds * 30)); }
	public static void Key(string name) { Host.Press(name); Frames(1); }
	/// <summary>
	/// Touches the centre of the rect with no movement in the Began phase, then runs one frame so
	/// the scripts react.
	/// </summary>
	public static void Touch(Rect r) { Host.Touch(new Vector2(r.x + r.width / 2, r.y + r.height / 2), Vector2.zero, TouchPhase.Began); Frames(1); }

	/// <summary>
	/// A horizontal swipe of dx from a fixed point near the bottom of the 800×600 screen, used to
	/// scroll lists.
	/// </summary>
	public static void Drag(float dx) { Host.Touch(new Vector2(400, 500), new Vector2(dx, 0), TouchPhase.Moved); Frames(1); }

	public static IEnumerable<Drawn> Drawn(string kind, string what) { return Host.drawn.Where(d => d.kind == kind && d.what == what); }
	public static bool Shows(string kind, string what) { return Drawn(kind, what).Any(); }
	/// <summary>
	/// First throws when nothing of that kind and name was drawn, so a missing element fails the
	/// test here.
	/// </summary>
	public static Rect At(string kind, string what) { return Drawn(kind, what).First().rect; }
	/// <summary>Clicks the middle of what the last frame drew; a second frame draws the result.</summary>
	public static void Click(string kind, string what)
	{
		Rect r = At(kind, what);
		Host.Click(r.x + r.width / 2, r.y + r.height / 2);
		Frames(2);
	}

	public static string Scene { get { return Application.loadedLevelName; } }
	public static GameObject[] Tagged(string tag) { return GameObject.FindGameObjectsWithTag(tag); }
	/// <summary>
	/// Compares exact names, so clones are looked up as "Name(Clone)".
	/// </summary>
	public static GameObject[] Named(string name) { return Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().Where(g => g.name == name).ToArray(); }
	public static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
	/// <summary>
	/// The copy keeps the prefab's own rotation.
	/// </summary>
	public static GameObject Spawn(Transform prefab, Vector3 at) { return ((Transform)Object.Instantiate(prefab, at, prefab.rotation)).gameObject; }
	/// <summary>A unit that has started and then stands still.</summary>
	public static GameObject Still(Transform prefab, Vector3 at)
	{
		GameObject unit = Spawn(prefab, at);
		Frames(1);
		// Resetting the position undoes the start frame's movement. The movers are then disabled,
		// and if (b) skips a component the prefab does not have.
		unit.transform.position = at;
		foreach (MonoBehaviour b in new MonoBehaviour[] { unit.GetComponent<ai>(), unit.GetComponent<armycar_move>() })
			if (b) b.enabled = false;
		return unit;
	}

	public static GameObject Wall(Vector3 at, Vector3 size)
	{
		var wall = new GameObject("Wall");
		// The collider's size is what blocks the sight lines the tests check.
		wall.AddComponent<Collider>().size = size;
		wall.transform.position = at;
		return wall;
	}

	/// <summary>
	/// SendMessage reaches every component on the target with an ApplyDamage method.
	/// </summary>
	public static void Hit(GameObject target, float damage) { target.SendMessage("ApplyDamage", damage); }
}
