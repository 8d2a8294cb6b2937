/*
 * Lets callers switch a named Animator bool on or off, using the Animator on the same object if
 * none is assigned.
 */
using UnityEngine;

public class anim_controller : MonoBehaviour {
	public Animator animer;

	void Start () {
		if(animer==null){
			animer=GetComponent<Animator>();
		}
	}

	public void stopAnim(string var){
		animer.SetBool(var,false);
	}

	public void startAnim(string var){
		animer.SetBool(var,true);
	}
}
