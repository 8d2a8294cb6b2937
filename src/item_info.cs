/*
 * A pickup that takes its sprite from the generator's actor_collection by type and value, spins,
 * and is consumed when the Player touches it. Equipment types swap with the player's current
 * piece: they drop it as a new item, save the new ID and refresh the look. Boost types add health
 * or magic or start timed effects. Consume then works out the damage bonuses again, saves
 * PlayerPrefs, shows floating text and removes itself.
 */
using UnityEngine;

public class item_info : MonoBehaviour {
	public int type;//0=chest,1=cape,2=gloves,3=hat,4=HPboost,5=Mboost,6=cDown,7=speedBoost
	/// <summary>
	/// For equipment, an index into the matching sprite array; for health and magic boosts, the
	/// amount added; unused by the timed boosts.
	/// </summary>
	public int value;
	public string txtString;
	public GameObject core;

	void Start () {
		if(core==null){
			core=GameObject.Find("generator");
		}
		if(type==0){
			GetComponent<SpriteRenderer>().sprite=core.GetComponent<actor_collection>().chest[value];
		}else if(type==1){
			GetComponent<SpriteRenderer>().sprite=core.GetComponent<actor_collection>().cape[value];
		}else if(type==2){
			GetComponent<SpriteRenderer>().sprite=core.GetComponent<actor_collection>().gloves[value];
		}else if(type==3){
			GetComponent<SpriteRenderer>().sprite=core.GetComponent<actor_collection>().hat[value];
		}else if(type==4){
			GetComponent<SpriteRenderer>().sprite=core.GetComponent<actor_collection>().effect[0];
		}else if(type==5){
			GetComponent<SpriteRenderer>().sprite=core.GetComponent<actor_collection>().effect[1];
		}else if(type==6){
			GetComponent<SpriteRenderer>().sprite=core.GetComponent<actor_collection>().effect[2];
		}else if(type==7){
			GetComponent<SpriteRenderer>().sprite=core.GetComponent<actor_collection>().effect[3];
		}
	}

	void Update () {
		transform.Rotate(transform.forward*150*Time.deltaTime);
	}

	void OnTriggerEnter2D(Collider2D victim){
		if(victim.gameObject.tag=="Player"){
			Consume(victim.gameObject);
		}
	}

	public void Consume(GameObject target){
		GameObject item;
		if(type==0){
			// Swap: the dropped item, one unit below the player, carries the chest ID the player
			// wore, so the old piece is exchanged rather than lost; capes, gloves and hats follow
			// the same pattern.
			item = (GameObject)Instantiate(Resources.Load("item"),target.transform.position+transform.TransformDirection(0,-1,0),transform.rotation);
			item.GetComponent<item_info>().type=type;
			item.GetComponent<item_info>().value=target.GetComponent<actor_topMovement>().chestID;
			target.GetComponent<actor_topMovement>().chestID=value;
			// loadLook runs after the ID changes so the new sprite shows at once.
			target.GetComponent<actor_topMovement>().loadLook();
			PlayerPrefs.SetInt("chestID",value);
			txtString=core.GetComponent<actor_collection>().chest[value].name;
		}else if(type==1){
			item = (GameObject)Instantiate(Resources.Load("item"),target.transform.position+transform.TransformDirection(0,-1,0),transform.rotation);
			item.GetComponent<item_info>().type=type;
			item.GetComponent<item_info>().value=target.GetComponent<actor_topMovement>().capeID;
			target.GetComponent<actor_topMovement>().capeID=value;
			target.GetComponent<actor_topMovement>().loadLook();
			PlayerPrefs.SetInt("capeID",value);
			txtString=core.GetComponent<actor_collection>().cape[value].name;
		}else if(type==2){
			item = (GameObject)Instantiate(Resources.Load("item"),target.transform.position+transform.TransformDirection(0,-1,0),transform.rotation);
			item.GetComponent<item_info>().type=type;
			item.GetComponent<item_info>().value=target.GetComponent<actor_topMovement>().glovesID;
			target.GetComponent<actor_topMovement>().glovesID=value;
			target.GetComponent<actor_topMovement>().loadLook();
			PlayerPrefs.SetInt("glovesID",value);
			txtString=core.GetComponent<actor_collection>().gloves[value].name;
		}else if(type==3){
			item = (GameObject)Instantiate(Resources.Load("item"),target.transform.position+transform.TransformDirection(0,-1,0),transform.rotation);
			item.GetComponent<item_info>().type=type;
			item.GetComponent<item_info>().value=target.GetComponent<actor_topMovement>().hatID;
			target.GetComponent<actor_topMovement>().hatID=value;
			target.GetComponent<actor_topMovement>().loadLook();
			PlayerPrefs.SetInt("hatID",value);
			txtString=core.GetComponent<actor_collection>().hat[value].name;
		}else if(type==4){
			// Health may go above 100 here; actor_topMovement's Update clamps it on its next
			// frame.
			target.GetComponent<actor_topMovement>().health+=value;
			txtString="+"+value;
		}else if(type==5){
			target.GetComponent<actor_topMovement>().magic+=value;
			// Magic is saved at once; it is the base damage for every projectile.
			PlayerPrefs.SetInt("magic",target.GetComponent<actor_topMovement>().magic);
			txtString="Magic";
		}else if(type==6){
			// The coroutine is started on the player so it keeps running after this item is
			// destroyed; integer Random.Range(5,15) gives 5 to 14 seconds.
			target.GetComponent<actor_topMovement>().StartCoroutine(target.GetComponent<actor_topMovement>().quicknessEffect(Random.Range(5,15)));
			txtString="Combat Speed";
		}else if(type==7){
			target.GetComponent<actor_topMovement>().StartCoroutine(target.GetComponent<actor_topMovement>().speedEffect(Random.Range(5,15)));
			txtString="Movement Speed";
		}
		// Runs for every type so that magicType and the bonuses follow any equipment change.
		target.GetComponent<actor_topMovement>().dmgAddings();
		PlayerPrefs.Save();
		// Started on core so the text keeps animating after this item is destroyed below.
		core.GetComponent<core_extraEffects>().StartCoroutine(core.GetComponent<core_extraEffects>().jumpText(transform.position,txtString));
		Instantiate(Resources.Load("effect_puff"),transform.position,transform.rotation);
		Destroy(this.gameObject);
	}
}
