/*
 * Handles the player's weapon controls: on-screen fire, change-weapon and auto-fire icons driven
 * by touches, plus keyboard and Fire1 input. Start loads ammo counts and owned-weapon flags from
 * PlayerPrefs into static fields, selects weapon 0 and sets the auto icon's texture. Firing is a
 * Fire message broadcast to this object and its children. The selected weapon is the one active
 * child.
 */
using UnityEngine;

[System.Serializable]
public class PlayerWeapons : MonoBehaviour
{ 
	static public bool auto_fire=true;
	
	public GUITexture fireicon;
	public GUITexture changeicon;
	public GUITexture autoicon;
	
	public Texture2D fireont;
	public Texture2D fireidlet;
	public Texture2D autoon;
	public Texture2D autoof;
	
	 
	
	static public int gun2_bullet;
	static public int gun3_bullet;
	static public int gun4_bullet;
	static public int gun5_bullet;
	
	static public int weapon_sel;
	
	/// <summary>
	/// Frames left before a held touch on the change or auto icon repeats its action; 0 means the
	/// next touch acts at once.
	/// </summary>
	int touchdelay;
	int touchdelay1;
	bool firepressed;
	
	// Use this for initialization
	public void Start ()
	{
		gun2_bullet=PlayerPrefs.GetInt("gun2_bullet",0);
		gun3_bullet=PlayerPrefs.GetInt("gun3_bullet",0);
		gun4_bullet=PlayerPrefs.GetInt("gun4_bullet",0);
		gun5_bullet=PlayerPrefs.GetInt("gun5_bullet",0);
		
		CountDisplay.game_has_w1=PlayerPrefs.GetInt("game_has_w1",1);
		CountDisplay.game_has_w2=PlayerPrefs.GetInt("game_has_w2",0);
		CountDisplay.game_has_w3=PlayerPrefs.GetInt("game_has_w3",0);
		CountDisplay.game_has_w4=PlayerPrefs.GetInt("game_has_w4",0);
		CountDisplay.game_has_w5=PlayerPrefs.GetInt("game_has_w5",0);
		touchdelay=0;
		firepressed=false;
		weapon_sel=0;
		SelectWeapon(weapon_sel);
		
		if(auto_fire)
			autoicon.texture= autoon;
		else
			autoicon.texture= autoof;
	}
	
	// Update is called once per frame
	public void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Alpha1) ){
			Change_My_Weapon();
		}
		
		var touchcount=0;
		
		var t1=Vector2.zero;
		var t2=Vector2.zero;
		var t3=Vector2.zero;
		var t4=Vector2.zero;
		
		// Collects up to four touches that are still on screen; slots with no touch keep
		// Vector2.zero.
		foreach (Touch touch in Input.touches) {
			if( touch.phase!=TouchPhase.Ended && touch.phase!=TouchPhase.Canceled ){
				touchcount++;
				if(touchcount==1)
					t1=touch.position;
				else if(touchcount==2)
					t2=touch.position;
				else if(touchcount==3)
					t3=touch.position;
				else if(touchcount==4)
					t4=touch.position;
			}
		}
		
		if(touchcount>0){
			if(  fireicon.HitTest(t1)
			   || fireicon.HitTest(t2)
			   || fireicon.HitTest(t3)
			   || fireicon.HitTest(t4)
			   ){
				
				// Fires every frame the icon is held, whatever the value of auto_fire.
				BroadcastMessage("Fire");
				firepressed=true;
				fireicon.texture=fireont;
			}else if(firepressed){
				firepressed=false;
				fireicon.texture=fireidlet;
			}
			
			if(  changeicon.HitTest(t1)
			   || changeicon.HitTest(t2)
			   || changeicon.HitTest(t3)
			   || changeicon.HitTest(t4)
			   ){
				// Debounce: the first frame acts and sets 5, and each held frame counts down. At 0
				// it acts again, so a held touch changes weapon once every 6 frames. Lifting the
				// finger resets the counter to 0.
				if(touchdelay<=0){
					touchdelay=5;
					Change_My_Weapon();
				}else
					touchdelay--;
			}else
				touchdelay=0;
			
			
			if(  autoicon.HitTest(t1)
			   || autoicon.HitTest(t2)
			   || autoicon.HitTest(t3)
			   || autoicon.HitTest(t4)
			   ){
				if(touchdelay1<=0){
					touchdelay1=5;
					if(auto_fire){
						autoicon.texture= autoof;
						auto_fire=false;
					}else{
						autoicon.texture= autoon;
						auto_fire=true;
					}
				}else
					touchdelay1--;
			}else
				touchdelay1=0;
			
		}else{
			touchdelay=0;
			touchdelay1=0;
			if(firepressed){
				firepressed=false;
				fireicon.texture=fireidlet;
			}
		}
		
		// Fire1 fires only when auto-fire is on, the game is not paused and neither icon counter
		// is running.
		if(Input.GetButton("Fire1") && touchdelay1==0 && touchdelay==0 && auto_fire && !CountDisplay.game_pause)
   			 BroadcastMessage("Fire");
	}
	
	 
	
	public void Change_My_Weapon(){
		// Cycles through 0 to 4 and skips unowned slots. The checks run in order, so one skip can
		// lead to the next. If only weapon 3 is owned, going from 0 steps 1 -> 2 and stops, and
		// going from 2 steps 3 -> 4 -> 0. Slot 0 is never checked.
		weapon_sel++;
		if(weapon_sel>4)weapon_sel=0;
		if(weapon_sel==1 && CountDisplay.game_has_w2<1 ) weapon_sel=2;
		if(weapon_sel==2 && CountDisplay.game_has_w3<1 ) weapon_sel=3;
		if(weapon_sel==3 && CountDisplay.game_has_w4<1 ) weapon_sel=4;
		if(weapon_sel==4 && CountDisplay.game_has_w5<1 ) weapon_sel=0;
		
		
		SelectWeapon(weapon_sel);
	}
	
	public void SelectWeapon (int index)
	{
		// Child order is weapon order; an index with no matching child leaves every weapon
		// inactive.
		for (int i=0; i<transform.childCount; i++)
		{
			if (i==index)
				transform.GetChild(i).gameObject.SetActive(true);
			else
				transform.GetChild(i).gameObject.SetActive(false);
		}
	}
}
