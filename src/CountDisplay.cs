/*
 * Runs one battle's HUD and match flow. Start sizes every on-screen rectangle from the screen
 * size, restores score and turret counts from PlayerPrefs, spawns the saved turrets and starts
 * GameTimePro on a one-second repeat. GameTimePro runs the clock down, declares victory once the
 * last wave has no Enemy-tagged objects left, and after a short countdown saves progress and loads
 * the gamestart scene. Update turns the Escape key into a pause with a quit dialog and turns
 * game_over_notify into a call to gameIsOver. OnGUI draws the health, base, ammo, score and timer
 * bars and the crosshair each frame until the battle ends.
 */
using System;
using UnityEngine;


	[Serializable]
	public class CountDisplay : MonoBehaviour
	{
		[NonSerialized]
		public static int game_score = 200;
		[NonSerialized]
		public static int game_time = 180;
		/// <summary>
		/// Battle length in seconds; Start copies it into game_time, which GameTimePro lowers by
		/// one per unpaused second.
		/// </summary>
		[NonSerialized]
		public static int game_thistime = 180;
		[NonSerialized]
		public static bool game_pause = false;
		[NonSerialized]
		public static bool game_victory = false;
		[NonSerialized]
		public static bool game_over = false;
		/// <summary>
		/// A request flag: Update clears it and then calls gameIsOver, so each request is handled
		/// once, on the next frame.
		/// </summary>
		[NonSerialized]
		public static bool game_over_notify = false;
		[NonSerialized]
		public static int game_has_w1 = 1;
		[NonSerialized]
		public static int game_has_w2 = 0;
		[NonSerialized]
		public static int game_has_w3 = 0;
		[NonSerialized]
		public static int game_has_w4 = 0;
		[NonSerialized]
		public static int game_has_w5 = 0;
		// Set by b52_hp.OnGUI: a bomber's health bar is shown, and where.
		[NonSerialized]
		public static bool enemy_flag;
		[NonSerialized]
		public static Vector2 pos;
		[NonSerialized]
		public static float height;
		
		public  GUISkin skin;
		
		public  Texture2D gui_seal;
		public  Texture2D gui_heart;
		public  Texture2D gui_base;
		public  Texture2D gui_bullet;
		public  Texture2D gui_golden;
		public  Texture2D gui_hpgood;
		public  Texture2D gui_hplow;
		public  Texture2D gui_hpbot;
		public  Texture2D gui_time;
		public  Texture2D gui_aim;
		
		public  GUITexture gui_fire;
		public  GUITexture gui_change;
		public  GUITexture gui_auto;
		public  GUITexture gui_jackL;
		public  GUITexture gui_jackH;
		
		public  Transform gui_victory;
		public  Transform gui_over;
		
		public  Transform security_gun;
		public  Transform security_sam;
		
		//Mainmenu-Quit
		private int quit_time = 4;
		
		private Rect rectgui;
		private Rect rectbullet;
		private Rect rectgolden;
		private Rect rectheart;
		private Rect rectbase;
		private Rect rectbulletg;
		private Rect rectgoldeng;
		private Rect recttime;
		private Rect rectaim;
		
		//GUI 座標,GUI shadow(buf)
		private float ybuf;
		/// <summary>
		/// Bar layout: lifepx is the left edge of every bar, lifepy, lifeby and lifegy are the tops
		/// of the player, base and ammo rows, lifeph is the row height and lifepw the full bar
		/// width.
		/// </summary>
		private float lifepx, lifepy, lifeph, lifepw, lifeby, lifegy;
		//GUI聲明
		private float  healthGUIWidth;
		private float screenW = 800;
		private float screenH = 600;
		private float GUIW = 250;
		private float GUIH = 128;
		private GUIStyle textFont;
		private GUIStyle timeFont;
		
		//MainMenu_Quit
		public Texture2D gui_dialogb;
		public Texture2D gui_dialogf;
		private Rect rectDialogb;
		private Rect rectDialogf;
		private float dialogx1, dialogy, dialogx2;
		private float dialogw;
		private float dialogh;
		private bool show_quit_dialog;
		private GameObject[] Tars;
		
		[NonSerialized]
		public static int cursecurity_gun;
		[NonSerialized]
		public static int cursecurity_sam;
		[NonSerialized]
		public static int maxsecurity_gun = 4;
		[NonSerialized]
		public static int maxsecurity_sam = 2;
		/// <summary>
		/// Count of Enemy-tagged objects, refreshed by GameTimePro only during the last wave and
		/// shown in place of the timer once game_time reaches zero.
		/// </summary>
		private int remain_enemy;
		
		AndroidJavaClass cls_TheActivity;
		
		/// <summary>
		/// Reference resolution the three button insets are sized for; Start divides the real
		/// screen size by these to get screenScale.
		/// </summary>
		public float STANDARD_SCREEN_WIDTH  = 542;
		public float STANDARD_SCREEN_HEIGHT  = 325;
	
		//等比縮放
		public Vector2 screenScale ;
	
		public virtual void  Start ()
		{
			screenW = Screen.width;
			screenH = Screen.height;
			
			
			show_quit_dialog = false;
			quit_time = 4;
			
			GUIW = screenW/3;
			GUIH = screenH/3.5f;			
			rectgui = new Rect(0,0,GUIW,GUIH);
			
			// On an 800x600 screen GUIW is about 266.7 and GUIH about 171.4, so ybuf is 17.1, the
			// row height is 34.3, and the rows start at y 17.1, 68.6 and 120, each one gap and one
			// row below the last.
			ybuf = GUIH/5;
			ybuf = ybuf*2/4;
			//GUI shadow(buf)
			lifepx = GUIW/4+GUIW/9+10;
			lifepy = ybuf;
			lifeph = GUIH/5;
			lifeby = lifepy+ybuf+lifeph;
			lifegy = lifeby+ybuf+lifeph;
			
			lifepw = GUIW/2.5f;
			rectheart = new Rect(GUIW/4,lifepy,GUIW/9,lifeph);
			rectbase = new Rect(GUIW/4,lifeby,GUIW/9,lifeph);
			rectbulletg = new Rect(GUIW/4,lifegy,GUIW/9,GUIW/9);
			
			rectbullet = new Rect(GUIW/4+GUIW/9+10,lifegy,GUIW/2.5f,lifeph);
			
			recttime = new Rect((Screen.width/2)-(Screen.width/10/2),0
			                    ,Screen.width/10,Screen.height/10);
			
			// A centred square crosshair whose side is a sixth of the screen height.
			rectaim = new Rect(0+screenW/2-screenH/6/2,0+screenH/2-screenH/6/2,screenH/6,screenH/6);
			
			
			rectgoldeng = new Rect(Screen.width/2-Screen.height/10,Screen.height-Screen.height/10,
			                       Screen.height/10,Screen.height/10);
			rectgolden = new Rect(Screen.width/2-Screen.height/10+Screen.height/10,
			                      Screen.height-Screen.height/10,
			                      Screen.width/10,Screen.height/10);
			
			Rect jackInset = gui_jackL.pixelInset;
			jackInset.width = screenH/4;
			jackInset.height = screenH/4;
			gui_jackL.pixelInset = jackInset;
			jackInset = gui_jackH.pixelInset;
			jackInset.width = screenH/4;
			jackInset.height = screenH/4;
			gui_jackH.pixelInset = jackInset;
			
			textFont = new GUIStyle();
			textFont.fontSize = (int)lifeph;
			textFont.normal.textColor = Color.yellow;
			
			
			
			//------------ MainMenu-Quit Quit
			rectDialogb = new Rect(0,0,Screen.width,Screen.height);
			rectDialogf = new Rect(Screen.width/4,Screen.height/4,Screen.width/2,Screen.height/2);
			dialogx1 = Screen.width/4+Screen.width/4/6+20;
			dialogh = Screen.height/2/6;
			dialogy = Screen.height/2+dialogh;
			dialogw = Screen.width/2/3;
			dialogx2 = dialogx1+20+dialogw;
			
			
			
			
			timeFont = new GUIStyle();
			timeFont.fontSize = (Screen.height/10);
			timeFont.normal.textColor = Color.magenta;
			
			
			
			// Static fields outlive a scene load, so flags left set by the previous battle are
			// reset here.
			game_pause = false;
			
			// The clock restarts with each battle.
			game_time = game_thistime;
			
			game_victory = false;
			
			game_over = false;
			
			game_over_notify = false;
			
			game_score = PlayerPrefs.GetInt("game_score", 200);
			
			// The first tick comes one second after Start, then one per second; the clock and the
			// end-of-battle countdown advance only on these ticks.
			InvokeRepeating("GameTimePro", 1, 1);
			
			cursecurity_gun = PlayerPrefs.GetInt("cursecurity_gun", 0);
			cursecurity_sam = PlayerPrefs.GetInt("cursecurity_sam", 0);
			
			
			gui_victory.gameObject.SetActive(false);
			gui_over.gameObject.SetActive(false);
			
			
			
			
			Debug.Log("ScreenW="+screenW);
			Debug.Log("ScreenH="+screenH);
			
			
			// Must come after the two PlayerPrefs reads above, because the spawn counts come from
			// them.
			Create_Security_Weaphon();
			
			
			
			screenScale.x = Screen.width / STANDARD_SCREEN_WIDTH;
    		screenScale.y = Screen.height / STANDARD_SCREEN_HEIGHT;
			
			// On a 1084x650 screen screenScale is (2, 2), so a 40x40 inset at (10, 10) becomes
			// 80x80 at (20, 20).
			gui_change.pixelInset = new Rect(gui_change.pixelInset.x * screenScale.x, gui_change.pixelInset.y * screenScale.y, gui_change.pixelInset.width * screenScale.x, gui_change.pixelInset.height * screenScale.y);
			
			gui_auto.pixelInset = new Rect(gui_auto.pixelInset.x * screenScale.x, gui_auto.pixelInset.y * screenScale.y, gui_auto.pixelInset.width * screenScale.x, gui_auto.pixelInset.height * screenScale.y);
			
			gui_fire.pixelInset = new Rect(gui_fire.pixelInset.x * screenScale.x, gui_fire.pixelInset.y * screenScale.y, gui_fire.pixelInset.width * screenScale.x, gui_fire.pixelInset.height * screenScale.y);
			
			
			
			// The Java class handle made here is kept and reused for the interstitial calls in
			// GameTimePro and OnGUI.
			cls_TheActivity = new AndroidJavaClass("com.my.brarevel.fps.AdsStart");
			cls_TheActivity.CallStatic("LoadAd");
			
		}
		
		public virtual void  Create_Security_Weaphon ()
		{
			// Turrets are spawned cumulatively: a count of 3 fills the first three gun positions,
			// and counts above 4 for security_gun or 2 for security_sam add nothing more.
			if(cursecurity_gun >= 1)
				Instantiate(security_gun,
						new Vector3(-9.5f, -4.9f, 7.5f),
						security_gun.rotation);
			if(cursecurity_gun >= 2)
				Instantiate(security_gun,
						new Vector3(0.7f, -4.9f, 7.5f),
						security_gun.rotation);
			if(cursecurity_gun >= 3)
				Instantiate(security_gun,
						new Vector3(7.0f, -4.9f, 7.5f),
						security_gun.rotation);	
			if(cursecurity_gun >= 4)
				Instantiate(security_gun,
						new Vector3(15.0f, -4.9f, 7.5f),
						security_gun.rotation);	
			
			if(cursecurity_sam >= 1)
				Instantiate(security_sam,
						new Vector3(-10.5f, -6.4f, -0.8f),
						security_sam.rotation);	
			if(cursecurity_sam >= 2)
				Instantiate(security_sam,
						new Vector3(29.0f, -6.4f, -0.8f),
						security_sam.rotation);	
			
			
		}
		
		public virtual void  GameTimePro ()
		{
			// The clock stops at zero and does not run while paused, for example while the quit
			// dialog is open.
			if(game_time > 0 && game_pause == false)
				game_time --;
			
			if(script.lastwave)
			{
				// Victory is checked only after script.lastwave is set and while play is still
				// live; an empty Enemy search pauses the game and hides the touch controls.
				if(!game_over && !game_pause && !game_victory)
				{
					Tars = GameObject.FindGameObjectsWithTag("Enemy");
					if(Tars == null || Tars.Length <= 0)
					{
						remain_enemy = 0;
						game_pause = true;
						if(!game_over)
						{
							game_victory = true;
							quit_time = 5;
							gui_victory.gameObject.SetActive(true);	
							
							gui_fire.gameObject.SetActive(false);
							gui_change.gameObject.SetActive(false);
							gui_jackL.gameObject.SetActive(false);
							gui_jackH.gameObject.SetActive(false);
						
						}					
					}
					else
					{
						remain_enemy = Tars.Length;
					}
					
				}
			}
			
			if(game_victory || game_over)
			{
				// If victory comes on a tick, that tick sets quit_time to 5 and this block lowers
				// it to 4 on the same call, so the scene changes on the fifth tick counting that
				// one; after gameIsOver it takes five more ticks.
				if(quit_time > 0)
				{
					quit_time -- ;
					if(quit_time <= 0)
					{
						
						// Surviving turrets are counted by tag, so those destroyed in this battle
						// are not spawned again next time.
						Tars = GameObject.FindGameObjectsWithTag("securitygun");
						if(Tars == null)
						{
							cursecurity_gun = 0;
						}
						else
							cursecurity_gun = Tars.Length;
						
						Tars = GameObject.FindGameObjectsWithTag("securitysam");
						if(Tars == null)
						{
							cursecurity_sam = 0;
						}
						else
							cursecurity_sam = Tars.Length;
						
						PlayerPrefs.SetInt("gun2_bullet", PlayerWeapons.gun2_bullet);
						PlayerPrefs.SetInt("gun3_bullet", PlayerWeapons.gun3_bullet);
						PlayerPrefs.SetInt("gun4_bullet", PlayerWeapons.gun4_bullet);
						PlayerPrefs.SetInt("gun5_bullet", PlayerWeapons.gun5_bullet);
						PlayerPrefs.SetInt("cursecurity_gun", cursecurity_gun);
						PlayerPrefs.SetInt("cursecurity_sam", cursecurity_sam);
						
						if(game_victory)
						{
							//put new level and score
							if(Menustart.game_p_level >= Menustart.game_level)
							{
								Menustart.game_level ++;	
								if(Menustart.game_level > 10)
									Menustart.game_level = 10;
							}
							PlayerPrefs.SetInt("game_level", Menustart.game_level);
							PlayerPrefs.SetInt("game_score", game_score);
							PlayerPrefs.SetInt("baselive", (int)base_hp.baselive);
						}
						else
						{
							PlayerPrefs.SetInt("game_score", game_score);
							PlayerPrefs.SetInt("baselive", (int)base_hp.baselive);
						}
						
						///Quit Interstitial.
						cls_TheActivity.CallStatic("displayInterstitial");
						
						Application.LoadLevel("gamestart");
						
					}
				}
			}
		}
		
		public virtual void  gameIsOver ()
		{
			// A battle already won cannot be turned into a loss.
			if(game_victory)
				return;
			game_pause = true;
			game_over = true;
			quit_time = 5;
			gui_over.gameObject.SetActive(true);	
			
			gui_fire.gameObject.SetActive(false);
			gui_change.gameObject.SetActive(false);
			gui_jackL.gameObject.SetActive(false);
			gui_jackH.gameObject.SetActive(false);
		}
		
		public virtual void  Update ()
		{
			// GetKey is true on every frame the key is held, so this block runs again on each of
			// those frames.
			if (Input.GetKey(KeyCode.Escape))
			{
				show_quit_dialog = true;
				game_pause = true;
				
				gui_fire.gameObject.SetActive(false);
				gui_change.gameObject.SetActive(false);
				gui_jackL.gameObject.SetActive(false);
				gui_jackH.gameObject.SetActive(false);
			}	
			
			if(game_over_notify)
			{
				game_over_notify = false;
				gameIsOver();
			}
			
		}
		
	
	public virtual void  OnGUI ()
	{
		
		GUI.skin = skin;
		
		// Once the battle ends the HUD is no longer drawn, which leaves the victory or game-over
		// objects on screen.
		if(game_victory || game_over)
			return;
		
		// Health is clamped before scaling so the bar stays inside its frame; with a 106.7-pixel
		// bar, 50 of 100 health gives 53.3 pixels, above the 40-pixel cutoff, so the good texture
		// is used.
		int s = (int)Mathf.Clamp(FPSPlayer.playerlive, 0,FPSPlayer.maximumplayerlive);
		float lifew_g = s*lifepw/FPSPlayer.maximumplayerlive;
		float lifew_b = FPSPlayer.maximumplayerlive*lifepw/FPSPlayer.maximumplayerlive;
		
		GUI.DrawTexture (rectgui,gui_seal);
		GUI.DrawTexture (rectheart,gui_heart);
		GUI.DrawTexture (new Rect(lifepx,lifepy,lifew_b,lifeph),gui_hpbot);
		if(lifew_g > 40)
			GUI.DrawTexture (new Rect(lifepx,lifepy,lifew_g,lifeph),gui_hpgood);
		else
			GUI.DrawTexture (new Rect(lifepx,lifepy,lifew_g,lifeph),gui_hplow);
		
		
		s = (int)Mathf.Clamp(base_hp.baselive, 0,base_hp.basemaxHP);
		lifew_g = s*lifepw/base_hp.basemaxHP;
		lifew_b = base_hp.basemaxHP*lifepw/base_hp.basemaxHP;
		
		
		GUI.DrawTexture (rectbase,gui_base);
		GUI.DrawTexture (new Rect(lifepx,lifeby,lifew_b,lifeph),gui_hpbot);
		if(lifew_g > 40)
			GUI.DrawTexture (new Rect(lifepx,lifeby,lifew_g,lifeph),gui_hpgood);
		else
			GUI.DrawTexture (new Rect(lifepx,lifeby,lifew_g,lifeph),gui_hplow);
		
		GUI.DrawTexture (rectbulletg,gui_bullet);
		// weapon_sel 0 is shown with an infinity sign, 1 to 4 show the stored counts for guns 2 to
		// 5, and any other value shows no ammo text.
		if(PlayerWeapons.weapon_sel == 0)
			GUI.Label(rectbullet,": ∞",textFont);
		else if(PlayerWeapons.weapon_sel == 1)
			GUI.Label(rectbullet,":"+PlayerWeapons.gun2_bullet,textFont);
		else if(PlayerWeapons.weapon_sel == 2)
			GUI.Label(rectbullet,":"+PlayerWeapons.gun3_bullet,textFont);
		else if(PlayerWeapons.weapon_sel == 3)
			GUI.Label(rectbullet,":"+PlayerWeapons.gun4_bullet,textFont);
		else if(PlayerWeapons.weapon_sel == 4)
			GUI.Label(rectbullet,":"+PlayerWeapons.gun5_bullet,textFont);
		
		GUI.DrawTexture ( rectgoldeng,	gui_golden);
		GUI.Label(    rectgolden, "" + game_score,textFont);
		
		// In the last wave the timer becomes text, Last Wave while time remains and then the enemy
		// count; otherwise the bar shrinks with time, so 90 of 180 seconds draws half of lifepw.
		if(script.lastwave)
			if(game_time > 0)
				GUI.Label(recttime, "Last Wave",timeFont);
			else
				GUI.Label(recttime, "Enemy:" + remain_enemy,timeFont);
		else
		{
			lifew_g = game_time*lifepw/game_thistime;
			lifew_b = game_thistime*lifepw/game_thistime;
			
			GUI.DrawTexture (new Rect(recttime.x,lifepy,lifew_b,lifeph),gui_hpbot);
			GUI.DrawTexture (new Rect(recttime.x,lifepy,lifew_g,lifeph),gui_time);
		}
		GUI.DrawTexture ( rectaim,	gui_aim);
		
		
		if(show_quit_dialog)
		{
			GUI.DrawTexture ( rectDialogb,	gui_dialogb);
			GUI.DrawTexture ( rectDialogf,	gui_dialogf);
			GUI.DrawTexture ( rectDialogf,	gui_dialogf);
			
			// Cancel undoes what the Escape handler in Update set: it unpauses and shows the touch
			// controls again.
			if(GUI.Button (new Rect (dialogx2,dialogy,dialogw,dialogh),"","dialog_cancel")) {
				game_pause = false;
				show_quit_dialog = false;
				
				gui_fire.gameObject.SetActive(true);
				gui_change.gameObject.SetActive(true);
				gui_jackL.gameObject.SetActive(true);
				gui_jackH.gameObject.SetActive(true);
			}
			// Yes goes to gamestart at once, without the PlayerPrefs saves that GameTimePro makes
			// at the end of a battle.
			if(GUI.Button (new Rect (dialogx1,dialogy,dialogw,dialogh),"","dialog_yes")) {
				///Quit Interstitial.
				cls_TheActivity.CallStatic("displayInterstitial");
				
				Application.LoadLevel("gamestart");
			}
		}
		
	}
}
