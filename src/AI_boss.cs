/*
 * Drives a boss enemy that moves toward or wanders near the Player-tagged object, attacks on a
 * fixed timer and drops rewards when its health runs out. Each frame, Update first checks health.
 * It then either spends the cooldown moving and turning toward the target or, once the cooldown
 * expires, resets it and performs one attack. Ranged bosses wander in a random grid direction and
 * fire a projectile or launch a minion. Melee bosses close to within 2 units and hit directly.
 * death spawns a portal, three items and an effect, then credits the player with magic and saves
 * the total.
 */
using UnityEngine;

public class AI_boss : MonoBehaviour
{
	public int health = 100;
	public int power = 70;
	public int attackType;
	public bool ranged;
	public int mSpeed = 5;
	/// <summary>
	/// Seconds between attacks; this value is copied into cooldown each time the cooldown expires.
	/// </summary>
	public int slowness = 5;
	public GameObject target;
	public Animator animer;
	public Vector2 dirOfWalk;
	/// <summary>
	/// Seconds left before the next attack. It starts at zero, so the first Update that has a
	/// target attacks at once.
	/// </summary>
	float cooldown;
	public GUISkin gskin;
	public string projectileResourceName;
	
	void Start()
	{
		target = GameObject.FindGameObjectWithTag("Player");
		if (ranged == true)
		{
			// Each axis is -1, 0 or 1 times mSpeed, because the int Random.Range excludes its
			// upper bound. Both axes can be 0, which leaves the boss standing still.
			dirOfWalk = new Vector2(Random.Range(-1,2)*mSpeed,(Random.Range(-1,2)*mSpeed));
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (health <= 0)
		{
			// Destroy only takes effect at the end of the frame, so the rest of this Update still
			// runs once.
			death();
		}
		if (target != null)
		{
			if (cooldown > 0)
			{
				cooldown -= 1*Time.deltaTime;
				
				if (ranged == true)
				{
					rigidbody2D.velocity = dirOfWalk;
					if (dirOfWalk.x != 0 || dirOfWalk.y != 0)
					{
						animer.SetBool("walk",true);
					}
					else if (dirOfWalk.x == 0 && dirOfWalk.y == 0)
					{
						animer.SetBool("walk",false);
					}
				}
				else
				{
					if (Vector3.Distance(transform.position,target.transform.position) > 2)
					{
						// Melee bosses approach at half of mSpeed along their facing (5 gives 2.5)
						// and stop within 2 units of the target.
						rigidbody2D.velocity = transform.up * mSpeed/2;
						animer.SetBool("walk",true);
					}
					else
					{
						rigidbody2D.velocity = new Vector2(0,0);
						animer.SetBool("walk",false);
					}
				}
				
				// LookRotation with forward as the view axis aims transform.up at the target.
				// Using deltaTime as the slerp factor makes the turn ease in instead of snapping.
				transform.rotation = Quaternion.Slerp(transform.rotation,Quaternion.LookRotation(Vector3.forward, target.transform.position - transform.position),1*Time.deltaTime);
			}
			else
			{
				// The cooldown is reset even when a melee boss is out of reach, so a missed swing
				// waits a full slowness period. On this frame neither velocity nor rotation is
				// updated.
				cooldown = slowness;
				if (ranged == true)
				{
					if (attackType == 0)
					{
						// Each ranged attack also picks a new wander direction for the next
						// cooldown.
						dirOfWalk = new Vector2(Random.Range(-1,2)*mSpeed,(Random.Range(-1,2)*mSpeed));
						GameObject prog = (GameObject)Instantiate(Resources.Load(projectileResourceName),transform.position,transform.rotation);
						prog.GetComponent<Rigidbody2D>().AddForce(500*transform.up);
						prog.GetComponent<pjctl_bossSys>().owner = this.gameObject;
						prog.GetComponent<pjctl_bossSys>().dmg = power;
					}
					else if (attackType == 1)
					{
						dirOfWalk = new Vector2(Random.Range(-1,2)*mSpeed,(Random.Range(-1,2)*mSpeed));
						// The minion spawns at a local offset of 2 units along up and -10 on z.
						// bossMode keeps it chasing at any range and skips its loot and magic on
						// death.
						GameObject prog = (GameObject)Instantiate(Resources.Load("actor_shadow"),transform.position+transform.TransformDirection(0,2,-10),transform.rotation);
						prog.GetComponent<Rigidbody2D>().AddForce(2000*transform.up);
						
						prog.GetComponent<AI_meleeMob>().target = target;
						prog.GetComponent<AI_meleeMob>().inChase = true;
						prog.GetComponent<AI_meleeMob>().bossMode = true;
					}
					// Random.Range(0,3) yields 0, 1 or 2, which picks one of three attack
					// animations.
					int attackRand = Random.Range(0,3);
					if (attackRand == 0)
					{
						animer.SetBool("attack1",true);
					}
					if (attackRand == 1)
					{
						animer.SetBool("attack2",true);
					}
					if (attackRand == 2)
					{
						animer.SetBool("attack3",true);
					}
				}
				else
				{
					if (Vector3.Distance(transform.position,target.transform.position) < 2)
					{
						// Damage is an int from power/4 up to power-1; for power 70 that is 17 to
						// 69.
						StartCoroutine(target.GetComponent<actor_topMovement>().wound(transform.up,Random.Range(power/4,power)));
						int attackRand = Random.Range(0,3);
						if (attackRand == 0)
						{
							animer.SetBool("attack1",true);
						}
						if (attackRand == 1)
						{
							animer.SetBool("attack2",true);
						}
						if (attackRand == 2)
						{
							animer.SetBool("attack3",true);
						}
					}
				}
			}
			
		}
		else
		{
			animer.SetBool("walk",false);
		}
	}
	
	void death()
	{
		GameObject prog = (GameObject)Instantiate(Resources.Load("portal"),transform.position,transform.rotation);

		// The three items are laid out 1, 2 and 3 units along the boss's local x axis, each with a
		// type and value from 0 to 3.
		prog = (GameObject)Instantiate(Resources.Load("item"),transform.position+transform.TransformDirection(1,0,0),transform.rotation);
		prog.GetComponent<item_info>().type = Random.Range(0,4);
		prog.GetComponent<item_info>().value = Random.Range(0,4);
		
		prog = (GameObject)Instantiate(Resources.Load("item"),transform.position+transform.TransformDirection(2,0,0),transform.rotation);
		prog.GetComponent<item_info>().type = Random.Range(0,4);
		prog.GetComponent<item_info>().value = Random.Range(0,4);
		
		prog = (GameObject)Instantiate(Resources.Load("item"),transform.position+transform.TransformDirection(3,0,0),transform.rotation);
		prog.GetComponent<item_info>().type = Random.Range(0,4);
		prog.GetComponent<item_info>().value = Random.Range(0,4);

		Instantiate(Resources.Load("effect_explosionDeath"),transform.position,transform.rotation);
		GameObject.FindGameObjectWithTag("Player").GetComponent<actor_topMovement>().magic += 10;
		// The new total is stored under the key magic and saved immediately.
		PlayerPrefs.SetInt("magic", GameObject.FindGameObjectWithTag("Player").GetComponent<actor_topMovement>().magic);
		PlayerPrefs.Save();
		Destroy(gameObject);
	}

	void OnGUI()
	{		
		GUI.skin = gskin;
		// Health is drawn at the top of the screen, with the label starting at the horizontal
		// centre.
		GUI.Label(new Rect(Screen.width/2,0,200,50),""+health);
	}
}
