/*
 * A player projectile that is destroyed after lifetime seconds or on hitting solids. On a mob or
 * baws it deals damage equal to the shooter's magic plus the element bonus that matches type.
 */
using UnityEngine;
using System.Collections;

public class pjctl_system : MonoBehaviour {
	public GameObject explosion;
	public GameObject player;
	public int type;
	public int lifetime=5;

	void Start () {
		StartCoroutine(lifeTime());	
	}

	IEnumerator lifeTime(){
		yield return new WaitForSeconds(lifetime);
		Destroy(this.gameObject);
	}

	void OnTriggerEnter2D(Collider2D victim){
		if(victim.gameObject.tag=="solids"){
			explode();
		}else if(victim.gameObject.tag=="mob"||victim.gameObject.tag=="baws"){
			int dmg=player.GetComponent<actor_topMovement>().magic;
			if(type==0){
				dmg+=player.GetComponent<actor_topMovement>().frostDmg;
			}else if(type==1){
				dmg+=player.GetComponent<actor_topMovement>().poisonDmg;
			}else if(type==2){
				dmg+=player.GetComponent<actor_topMovement>().fireDmg;
			}else if(type==3){
				dmg+=player.GetComponent<actor_topMovement>().arcaneDmg;
			}
			// Damage is an integer in [dmg/4, dmg): magic 10 with fire bonus 8 gives dmg 18, so 4
			// to 17. Mobs also get knockback along the player's facing, while baws only lose
			// health.
			if(victim.gameObject.tag=="mob"){
				victim.GetComponent<AI_meleeMob>().StartCoroutine(victim.GetComponent<AI_meleeMob>().wound(player.transform.up,Random.Range(dmg/4,dmg)));
			}else if(victim.gameObject.tag=="baws"){
				victim.GetComponent<AI_boss>().health-=Random.Range(dmg/4,dmg);
			}
			explode();
		}
	}

	void explode(){
		Instantiate(explosion,transform.position,transform.rotation);
		Destroy(this.gameObject);
	}
}
