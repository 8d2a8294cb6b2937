/*
 * A grid cell whose Hvalue stores the Manhattan distance to a target node in H; from (1,2) to
 * (4,0) gives 3+2=5.
 */
using UnityEngine;

public class node : MonoBehaviour {
	public int x,y;
	public int H;
	public GameObject parentNode;

	public void Hvalue(GameObject targetNode){
		int tx = targetNode.GetComponent<node>().x;
		int ty = targetNode.GetComponent<node>().y;
		H=Mathf.Abs(tx-x);
		H+=Mathf.Abs(ty-y);
	}
}
