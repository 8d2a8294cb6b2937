using UnityEngine;
using System.Collections;

public class pjctl_bossSys : MonoBehaviour {
	public GameObject explosion;
	public GameObject owner;
	public int lifetime=5;
	public int dmg=10;

	void Start () {
		StartCoroutine(lifeTime());	
	}

	IEnumerator lifeTime(){
		// Projectiles that hit nothing are removed after lifetime seconds.
		yield return new WaitForSeconds(lifetime);
		Destroy(this.gameObject);
	}

	void OnTriggerEnter2D(Collider2D victim){
		if(victim.gameObject.tag=="solids"){
			explode();
		}else if(victim.gameObject.tag=="Player"){
			// Knockback points along the shooter's facing, or the shot's own once the shooter is
			// gone, and runs on the victim; damage is an integer in [dmg/4, dmg), so 2..9 for dmg 10.
			victim.GetComponent<actor_topMovement>().StartCoroutine(victim.GetComponent<actor_topMovement>().wound((owner!=null?owner.transform:transform).up,Random.Range(dmg/4,dmg)));
			explode();
		}
	}

	void explode(){
		Instantiate(explosion,transform.position,transform.rotation);
		Destroy(this.gameObject);
	}
}
