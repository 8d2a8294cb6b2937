/*
 * Spawns a random boost item here whenever the previous one is gone, then waits a random 10 to 39
 * seconds before the next spawn.
 */
using UnityEngine;

public class boostSpawner : MonoBehaviour {
	public GameObject item;
	public float timer;

	void Update () {
		if(item==null){
			if(timer>0){
				timer-=1*Time.deltaTime;
			}else{
				// ran is 0 to 3 and maps to item_info types 4 to 7; health boosts carry 25 to 49,
				// the others 1.
				int ran = Random.Range(0,4);
				item = (GameObject)Instantiate(Resources.Load("item"),transform.position,transform.rotation);
				
				if(ran==0){
					item.GetComponent<item_info>().type=4;
					item.GetComponent<item_info>().value=Random.Range(25,50);
				}else if(ran==1){
					item.GetComponent<item_info>().type=5;
					item.GetComponent<item_info>().value=1;
				}else if(ran==2){
					item.GetComponent<item_info>().type=6;
					item.GetComponent<item_info>().value=1;
				}else if(ran==3){
					item.GetComponent<item_info>().type=7;
					item.GetComponent<item_info>().value=1;
				}
				timer=Random.Range(10,40);
			}
		}
	}
}
