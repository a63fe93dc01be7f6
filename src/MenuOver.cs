/*
 * Shows the game-over screen with looping background audio and a full-screen image; Retry loads
 * "gamestart" and Escape quits.
 */
using UnityEngine;


[System.Serializable]
public class MenuOver : MonoBehaviour {

	public Texture2D bg;
	public GUISkin skin;
	public AudioClip sound_btn;
	public AudioClip sound_bg;
	
	void Start () 
	{
		if (sound_bg)
		{
			audio.clip=sound_bg;
			audio.Play();
			audio.volume=0.8f;
		}
		
	}
	
	void Update()
	{ 
		if (Input.GetKey(KeyCode.Escape)) 
		{
		 	Debug.Log("key back in");
		 	Application.Quit();
		}
	}
	void OnGUI ()
	{
		GUI.skin=skin;
		
		
		GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), bg);
		
		// Anchored 300 px from the right and flush with the bottom, using the skin's "btn_retry"
		// style.
		if (GUI.Button(new Rect((Screen.width-300),(Screen.height-74),278,74), "", "btn_retry"))
		{
			audio.PlayOneShot(sound_btn);
			Application.LoadLevel("gamestart");
		}
		
	}
		
}
