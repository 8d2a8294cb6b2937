/*
 * Shows two instruction sprites in turn, advancing on each tap, and loads the main menu once phase
 * passes 1.
 */
using UnityEngine;

public class howToPlay : MonoBehaviour {
	public GUISkin gskin;
	public int phase;
	public Sprite explanation1;
	public Sprite explanation2;

	void Start () {
		GameObject music = GameObject.Find("bgMusic");
		DontDestroyOnLoad (music);
	}

	void OnGUI(){
		GUI.skin=gskin;
		// An invisible full-screen button makes a tap anywhere advance the phase.
		if(GUI.Button(new Rect(0,0,Screen.width,Screen.height),"")){
			phase++;
		}
	}

	void Update () {
		if(phase==0){
			GetComponent<SpriteRenderer>().sprite=explanation1;
		}else if(phase==1){
			GetComponent<SpriteRenderer>().sprite=explanation2;
		}else if(phase>1){
			Application.LoadLevel("mainmenu");
		}
	}
}
