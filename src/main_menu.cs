/*
 * Main menu that keeps one background music object alive across scene loads and offers start,
 * how-to-play and quit buttons, with credit labels below.
 */
using UnityEngine;

public class main_menu : MonoBehaviour {
	public GUISkin gskin;
	public GUISkin gskin2;
	void Start () {
		PlayerPrefs.Save();
		GameObject music = GameObject.Find("bgMusic");
		DontDestroyOnLoad (music);
		// If music kept alive from an earlier scene is still present, a second one now exists; one
		// is destroyed and whichever remains is marked persistent again.
		if(GameObject.FindGameObjectsWithTag("bgmusic").Length>1){
			Destroy(GameObject.Find("bgMusic"));
		}
		music = GameObject.Find("bgMusic");
		DontDestroyOnLoad (music);
	}

	void OnGUI(){
		GUI.skin=gskin;
		GUILayout.BeginArea(new Rect(0,0,Screen.width,Screen.height));
		GUILayout.BeginVertical();
			if(GUILayout.Button("START")){
				GameObject music = GameObject.Find("bgMusic");
				DontDestroyOnLoad (music);
				Application.LoadLevel("generateTest");
			}
			if(GUILayout.Button("HOW TO PLAY")){
				Application.LoadLevel("howtoplay");
			}
			if(GUILayout.Button("QUIT")){
				Application.Quit();
			}
		// The second skin styles the credit labels, which the flexible space pushes to the bottom.
		GUI.skin=gskin2;
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label("Made by: Alex Miller - alex.miller@mail.example");
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label("Music by: Sam Carter - sam.carter@mail.example");
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		GUILayout.EndArea();
	}
}
