/*
 * Game-over screen that keeps the background music alive across loads and offers a restart in the
 * generateTest scene or a return to the main menu.
 */
using UnityEngine;

public class deathMenu : MonoBehaviour {
	public Texture2D restarter;
	public Texture2D menu;
	public GUISkin gskin;

	void Start () {
		GameObject music = GameObject.Find("bgMusic");
		DontDestroyOnLoad (music);
	}

	void OnGUI(){
			GUI.skin=gskin;
			GUI.Label(new Rect(Screen.width/4,0,Screen.width/4,Screen.height/4),"Game Over");
			// Each button is a quarter of the screen, and the two sit side by side below the
			// title.
			if(GUI.Button(new Rect(Screen.width/4,Screen.height/4,Screen.width/4,Screen.height/4),restarter)){
				Application.LoadLevel("generateTest");
			}
			if(GUI.Button(new Rect(Screen.width/4*2,Screen.height/4,Screen.width/4,Screen.height/4),menu)){
				Application.LoadLevel("mainmenu");
			}
	}
}
