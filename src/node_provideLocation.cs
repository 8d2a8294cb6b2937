/*
 * When a mob or the player enters this node's trigger, writes the node's grid coordinates onto it:
 * sx and sy for AI_meleeMob, x and y for actor_topMovement.
 */
using UnityEngine;

public class node_provideLocation : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D enteror){
		if(enteror.transform.tag=="mob"){
			enteror.gameObject.GetComponent<AI_meleeMob>().sx=GetComponent<node>().x;
			enteror.gameObject.GetComponent<AI_meleeMob>().sy=GetComponent<node>().y;
		}else if(enteror.transform.tag=="Player"){
			enteror.gameObject.GetComponent<actor_topMovement>().x=GetComponent<node>().x;
			enteror.gameObject.GetComponent<actor_topMovement>().y=GetComponent<node>().y;
		}
	}
}
