/*
 * Keeps the bgMusic object across scene loads and, when a Player-tagged collider enters this
 * trigger, loads a scene by type: 0 loads generateTest, 1 to 4 the boss scenes, other values
 * nothing.
 */
using UnityEngine;

public class potal_respawn : MonoBehaviour {

	public int type;

	// Use this for initialization
	void Start () {
		GameObject music = GameObject.Find ("bgMusic");
		DontDestroyOnLoad (music);
	}

	void OnTriggerEnter2D(Collider2D victim) {
		if (victim.transform.tag == "Player") {
			if(type == 0){
				Application.LoadLevel ("generateTest");
			}else if(type == 1){
				Application.LoadLevel ("bossScene");
			}else if(type == 2){
				Application.LoadLevel("bossScene2");
			}else if(type == 3){
				Application.LoadLevel("bossScene3");
			}else if(type == 4){
				Application.LoadLevel("bossScene4");
			}
		}
	}
}
