/*
 * Eases this object toward the target each frame, faster with higher stress.
 */
using UnityEngine;

public class camera_followObj : MonoBehaviour {
	public GameObject target;
	public float stress=5;

	void Update () {
		transform.position = Vector3.Slerp(transform.position,target.transform.position,stress*Time.deltaTime);
	}
}
