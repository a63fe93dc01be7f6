using System;
using UnityEngine;

[Serializable]
public class b52_hp : MonoBehaviour
{
	public float playerlive = 300.0f;
	public int playscore = 500;  //摧毁后玩家得到分数点数。
	private float maxHP;
	public Transform deadReplacement;
	public Texture2D enemyblood;
	public Transform explosion;
	public ParticleEmitter smokeParticles;   //烟的粒子特效
	private float GUIDisplayTime;
public virtual void Start ()
{
	// The health ratios for smoke and the bar are measured against the starting health set in the
	// Inspector.
	maxHP = playerlive;
	smokeParticles.emit = false;
}

//If this script recieves a message named "ApplyDamage" do the following:
public virtual void ApplyDamage ( float damage )
{	//If damage is received display healht bar.
	// Every hit, even one after death, shows the bar for about one second.
	GUIDisplayTime = 1;
	
	//Make sure we are not already dead or this will look sloppy.
	if (playerlive <= 0)
	{	
		return ;
	}
	//If the unit still has health and their health is at least 70% do nothing.
	if (playerlive / maxHP >= 0.7f)
	{
	}
	else
	{
		// The ratio is taken before this hit is subtracted, so smoke starts on the hit after
		// health falls below 70%. With 300 maximum and hits of 100, the second hit starts it
		// (200/300 = 0.67).
		smokeParticles.emit = true;
	}
	//If the script is active and we still have more than zero health subtract the damage value from the playerlive float (variable).
	if (enabled)
	{
		playerlive -= damage;
	}
	//If our health reaches zero or below, send out "deadReceiver" message.
	if (playerlive <= 0)
	{	
		// Later hits stop at the dead check above, so the score is awarded once along this path.
		// Child objects with deadReceiver also get the message.
		BroadcastMessage("deadReceiver");
	}
}

// If this script recieves a message named "deadReceiver do the following"
public virtual void deadReceiver ()
{
	
	CountDisplay.game_score += playscore;  //玩家得分
	//Destroy object our script is attatched to.
	Destroy(gameObject);
	
	//Instantiate an explosion where the object was destroyed.
	if (explosion)
	{
		Instantiate(explosion, transform.position, transform.rotation);
	}
	if (deadReplacement)
	{	
		//Instantiate a replacement for our destroyed object.
		Transform clonedWreak = Instantiate(deadReplacement, transform.position, transform.rotation) as Transform;
		
		//If the new object is a shattered mesh -- put all the transforms on all the meshes into the same relative position as the original object.
		CopyTransformsRecurse(transform, clonedWreak);
		//Destroy the clone after 3 seconds.
		Destroy(clonedWreak.gameObject, 3);
	}

}

/*
OnGUI ()

Just like the update function that we know, except this function will refresh when a GUI event is active.

This function will show the enemyblood texture on top of the unit as an indicator of how much damage it has taken.
*/
public virtual void OnGUI ()
{
	//If our GUIDisplayTime is available count it down based on the time value
	GUIDisplayTime -= Time.deltaTime;
	
	//If our health time is below zero, we will not display a health bar.
	if (GUIDisplayTime < 0)
	{
		// OnGUI runs once per GUI event, so the timer drops by deltaTime for each event in a
		// frame.
		return ;
	}
	
	//Some simple math to show how much health we have left out of our maximum.
	float healthBarUnit = Mathf.Clamp01(playerlive / maxHP);
	
	//Grab our main camera.
	GameObject maincamera = GameObject.Find("Main Camera");

	//Here we convert the position of our unit in 3D space to a 2D plane representing our monitor. We also take in the position of the camera relative to the unit
	//and append it's position to any 2D positions being calculated.
	Vector3 targetpos = maincamera.camera.WorldToScreenPoint(gameObject.transform.position);
	
	//Y is our height. We want to be able to see the health bar regardless of it's size so we take a target point in the center of the object.
	float finalPosY = targetpos.y;
	
	//Here we make sure we end up with the proper number based off the screens dimensions. This is mainly to prevent the health bar from displaying when
	//a unit is off screen.
	finalPosY = Screen.height - finalPosY;
	
	//Finally we plug in our position in the Vector3 position to represent our unit on screen.
	targetpos.y = finalPosY;
	
	// These shared static fields hold the position of whichever unit drew last.
	CountDisplay.enemy_flag = true;
	CountDisplay.pos = new Vector2(targetpos.x - 27, targetpos.y-25);
	// Half health gives 100 * 0.5 + 10 = 60.
	CountDisplay.height = 100 * healthBarUnit + 10;

	//This just plugs in all of the trimmed and cleaned values to be used to display the health bar on our unit. The 100 is the 
	//width of the bar if it was at 100% health,  we divide that 100 by the number representing our health in the healthBarUnit.
	Rect healthbarPos = new Rect(targetpos.x - 27, targetpos.y - 20, 100 * healthBarUnit, 5);
	// Bar width is 100 pixels times the health ratio, e.g. 150/300 gives 50.
	GUI.DrawTexture(healthbarPos, enemyblood, ScaleMode.StretchToFill);
}

//Essentially this method will take all of our meshes that were a part of the parent mesh and be sure they assume the 
//same location. We then instantiate a new shattered mesh in reference to our source mesh and the mess.
//This whole process now gives us a ragdoll effect.
public static void CopyTransformsRecurse ( Transform src , Transform dst  ){
	// Copies the world pose, so each wreck piece starts where the matching part was.
	dst.position = src.position;
	dst.rotation = src.rotation;
	//We then check how many meshes are a part of the object that instantiated us.
	foreach (Transform child in dst) {
		// Matches only direct children by name. Wreck children with no same-named part keep the
		// prefab pose.
		Transform curSrc = src.Find(child.name);
		if (curSrc)
		{
			CopyTransformsRecurse(curSrc, child);
		}
	}
}

}
