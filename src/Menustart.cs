/*
 * Draws a level-select menu with Unity's immediate-mode GUI: a full-screen background, ten level
 * gates in two rows, a help icon, a quit dialog and a loading bar. Start reads the unlocked level
 * count from PlayerPrefs and works out every rectangle from the screen size once. OnGUI then
 * redraws everything each frame from those fields. Clicking an unlocked gate stores the picked
 * level in a static field and starts an async scene load, and the loading bar shows its progress.
 * Escape opens the quit dialog, which stays up until Cancel is pressed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Menustart : MonoBehaviour
{
	public Texture2D bg;
	public GUISkin skin;
	public AudioClip sound_btn;
	public AudioClip sound_bg;
	
	private float screenW=800;
	private float screenH=600;
	private float iconW;
	
	private float iconX1;
	private float iconY1;

	private float gate1X;
	private float gate2X;
	private float gate3X;
	private float gate4X;
	private float gate5X;
	
	private float gateRow1y;
	private float gateRow2y;
	
	private float gateW;
	private float gateH;
	
	public Texture2D gui_dialogb;
	public Texture2D gui_dialogf;
	private Rect rectDialogb;
	private Rect rectDialogf;
	private float dialogx1;
	private float dialogy;
	private float dialogx2;
	private float dialogw;
	private float dialogh;
	
	private bool show_quit_dialog;
	
	/// <summary>
	/// Highest unlocked level, loaded from PlayerPrefs in Start with 1 as the default; gate n is
	/// open when this is at least n.
	/// </summary>
	static public int game_level=1;
	/// <summary>
	/// Level the player picked; static, so the value outlives the scene load that follows the
	/// click.
	/// </summary>
	static public int game_p_level=1;
	
	
	private Rect rectLoading;
	private Rect rectLoadBut;
	/// <summary>
	/// Load progress as a percentage from 0 to 100, copied each frame by LoadLevelWithProgress.
	/// </summary>
	private float load_progress;
	
	public Texture2D gui_load;
	public Texture2D gui_loadbot;
	
	/// <summary>
	/// True while an async load runs; it disables the gates and makes OnGUI draw the loading bar.
	/// </summary>
	private bool load_flg;

	
	// Use this for initialization
	public void Start ()
	{
		if(sound_bg){
			audio.clip = sound_bg;
			audio.Play();
			audio.volume = 0.8f;
		}
		show_quit_dialog=false;
		game_level= PlayerPrefs.GetInt("game_level",1);
		screenW=Screen.width;
		screenH=Screen.height;
		
		// Gates are gateW square with 20 pixels between them. On an 800-wide screen gateW = 80 and
		// gate1X = 400 - 100*5/2 = 150, so the five columns start at 150, 250, 350, 450 and 550
		// and the row spans 150 to 630.
		float ss=screenW/2;
		gateRow1y=0;
		gateW=screenW/2/5;
		gateH=gateW;
		gate1X= ss-(gateW+20)*5/2 ;
		gateRow2y=gateRow1y+gateH;
		gate2X=gate1X+gateW+20;
		gate3X=gate2X+gateW+20;
		gate4X=gate3X+gateW+20;
		gate5X=gate4X+gateW+20;
		iconW=screenW/8;
		// The help icon is centred horizontally, with its top edge half an icon width below the
		// screen's vertical centre.
		iconX1=screenW/2 - iconW/2;
		iconY1=screenH/2 + iconW/2;
		
		
		rectDialogb=new Rect(0,0,Screen.width,Screen.height);
		rectDialogf=new Rect(Screen.width/4,Screen.height/4,Screen.width/2,Screen.height/2);
		// Screen.width and Screen.height are ints, so these divisions truncate. At 800x600 this
		// gives dialogx1 = 200+33+20 = 253, dialogh = 50, dialogy = 350, dialogw = 133 and
		// dialogx2 = 406, which puts Yes on the left and Cancel 20 pixels to its right.
		dialogx1=Screen.width/4+Screen.width/4/6+20;
		dialogh=Screen.height/2/6;
		dialogy=Screen.height/2+dialogh;
		dialogw=Screen.width/2/3;
		dialogx2=dialogx1+20+dialogw;
		
		
		// Both rectangles are centred and use the same position. The frame is screenW/3 wide,
		// while the fill starts at zero width and OnGUI stretches it.
		rectLoading = new Rect(screenW/2-screenW/3/2,screenH/2-screenH/15/2,0,screenH/15);
		rectLoadBut = new Rect(screenW/2-screenW/3/2,screenH/2-screenH/15/2,screenW/3,screenH/15);
		load_flg=false;
		
	}
	
	// Update is called once per frame
	public void Update ()
	{
		// This only sets the flag; the dialog's Cancel button is the one place that clears it.
		if(Input.GetKey(KeyCode.Escape) ) show_quit_dialog=true;
	}
	
	 
	
	
	/// <summary>
	/// LoadLevelAsync swaps the scene once it finishes, and until then the loop copies its progress
	/// every frame. load_flg is set before the first yield, so it is already true on the frame of
	/// the click.
	/// </summary>
	public IEnumerator LoadLevelWithProgress(string levelToLoad)
	{
		AsyncOperation async = Application.LoadLevelAsync(levelToLoad);
		while(!async.isDone) {
			load_progress=async.progress*100;
			load_flg=true;
			yield return null;
		}
		load_flg=false;
	}
	
	public void OnGUI()
	{
		
		GUI.skin=skin;
		// The background is drawn first, so every later element, including the dialog and loading
		// overlays, appears on top of it.
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),bg);
		
		// Levels 1-5 form the top row and 6-10 the bottom. Every level loads the same "gamefire"
		// scene, and game_p_level says which one was picked. Locked gates use the "btn_gatec"
		// style and their clicks are ignored. While a level loads, no gate takes a click.
		GUI.enabled=!load_flg;
		if(game_level>=1){
			if( GUI.Button(new Rect(gate1X,gateRow1y,gateW,gateH),"","btn_gateo") ){
				audio.PlayOneShot(sound_btn);
				game_p_level=1;
				StartCoroutine(LoadLevelWithProgress("gamefire"));
			}
		}else
			GUI.Button(new Rect(gate1X,gateRow1y,gateW,gateH),"","btn_gatec");
		
		if(game_level>=2){
			if( GUI.Button(new Rect(gate2X,gateRow1y,gateW,gateH),"","btn_gateo") ){
				audio.PlayOneShot(sound_btn);
				game_p_level=2;
				StartCoroutine(LoadLevelWithProgress("gamefire"));
			}
		}else
			GUI.Button(new Rect(gate2X,gateRow1y,gateW,gateH),"","btn_gatec");
		
		if(game_level>=3){
			if( GUI.Button(new Rect(gate3X,gateRow1y,gateW,gateH),"","btn_gateo") ){
				audio.PlayOneShot(sound_btn);
				game_p_level=3;
				StartCoroutine(LoadLevelWithProgress("gamefire"));
			}
		}else
			GUI.Button(new Rect(gate3X,gateRow1y,gateW,gateH),"","btn_gatec");
		
		if(game_level>=4){
			if( GUI.Button(new Rect(gate4X,gateRow1y,gateW,gateH),"","btn_gateo") ){
				audio.PlayOneShot(sound_btn);
				game_p_level=4;
				StartCoroutine(LoadLevelWithProgress("gamefire"));
			}
		}else
			GUI.Button(new Rect(gate4X,gateRow1y,gateW,gateH),"","btn_gatec");
		
		if(game_level>=5){
			if( GUI.Button(new Rect(gate5X,gateRow1y,gateW,gateH),"","btn_gateo") ){
				audio.PlayOneShot(sound_btn);
				game_p_level=5;
				StartCoroutine(LoadLevelWithProgress("gamefire"));
			}
		}else
			GUI.Button(new Rect(gate5X,gateRow1y,gateW,gateH),"","btn_gatec");
		
		
		
		if(game_level>=6){
			if( GUI.Button(new Rect(gate1X,gateRow2y,gateW,gateH),"","btn_gateo") ){
				audio.PlayOneShot(sound_btn);
				game_p_level=6;
				StartCoroutine(LoadLevelWithProgress("gamefire"));
			}
 		}else
			GUI.Button(new Rect(gate1X,gateRow2y,gateW,gateH),"","btn_gatec");
		
		if(game_level>=7){
			if( GUI.Button(new Rect(gate2X,gateRow2y,gateW,gateH),"","btn_gateo") ){
				audio.PlayOneShot(sound_btn);
				game_p_level=7;
				StartCoroutine(LoadLevelWithProgress("gamefire"));
			}
 		}else
			GUI.Button(new Rect(gate2X,gateRow2y,gateW,gateH),"","btn_gatec");
		
		if(game_level>=8){
			if( GUI.Button(new Rect(gate3X,gateRow2y,gateW,gateH),"","btn_gateo") ){
				audio.PlayOneShot(sound_btn);
				game_p_level=8;
				StartCoroutine(LoadLevelWithProgress("gamefire"));
			}
 		}else
			GUI.Button(new Rect(gate3X,gateRow2y,gateW,gateH),"","btn_gatec");
		
		if(game_level>=9){
			if( GUI.Button(new Rect(gate4X,gateRow2y,gateW,gateH),"","btn_gateo") ){
				audio.PlayOneShot(sound_btn);
				game_p_level=9;
				StartCoroutine(LoadLevelWithProgress("gamefire"));
			}
 		}else
			GUI.Button(new Rect(gate4X,gateRow2y,gateW,gateH),"","btn_gatec");
		
		if(game_level>=10){
			if( GUI.Button(new Rect(gate5X,gateRow2y,gateW,gateH),"","btn_gateo") ){
				audio.PlayOneShot(sound_btn);
				game_p_level=10;
				StartCoroutine(LoadLevelWithProgress("gamefire"));
			}
 		}else
			GUI.Button(new Rect(gate5X,gateRow2y,gateW,gateH),"","btn_gatec");
		
		
		
		// Under the quit dialog the help icon takes no click, so Yes and Cancel get theirs.
		GUI.enabled=!show_quit_dialog;
		if( GUI.Button(new Rect(iconX1,iconY1,iconW,iconW),"","btn_help") ){
			audio.PlayOneShot(sound_btn);
			Application.LoadLevel("gamestore");
		}
		// Resetting here keeps the dialog buttons below clickable.
		GUI.enabled=true;
		
		// The dialog is drawn after the gates and help icon, so its dimming texture and panel
		// cover them.
		if(show_quit_dialog){ 
			   GUI.DrawTexture( rectDialogb, gui_dialogb );
			   GUI.DrawTexture( rectDialogf, gui_dialogf );
			   GUI.DrawTexture( rectDialogf, gui_dialogf );
				if( GUI.Button(new Rect(dialogx2,dialogy,dialogw,dialogh),"","dialog_cancel") ){
					audio.PlayOneShot(sound_btn);
					show_quit_dialog=false;
				}
				if( GUI.Button(new Rect(dialogx1,dialogy,dialogw,dialogh),"","dialog_yes") ){
					audio.PlayOneShot(sound_btn);
					Application.Quit();
				}
			  
		}
		
		
		if(load_flg){
			GUI.DrawTexture( rectDialogb, gui_dialogb );
			
			GUI.DrawTexture( rectLoadBut, gui_loadbot );
			
			// The fill width is the same share of the full bar as the progress percentage. At 50
			// percent on an 800-wide screen this is 50 * 266.7 / 100, about 133 pixels.
			rectLoading.width= load_progress*(screenW/3)/100;
			 
			GUI.DrawTexture( rectLoading, gui_load );
		}
			
	}
}
