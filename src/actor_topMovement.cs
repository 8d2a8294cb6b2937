/*
 * Drives the touch-controlled player. In Start, the generator's core_saved copies saved stats and
 * equipment IDs from PlayerPrefs, then loadLook picks sprites and dmgAddings works out per-element
 * bonus damage and the projectile type from those IDs. Update tracks whether a touch is held and
 * counts the fire cooldown down. While a touch is held, FixedUpdate turns toward the pointer and
 * either walks along the facing or, in fire mode, stands still and shoots when the cooldown runs
 * out. Other scripts start coroutines that apply wounds and timed boosts, and OnGUI draws the
 * fire-mode toggle, health, magic and a menu button.
 */
using UnityEngine;
using System.Collections;

public class actor_topMovement : MonoBehaviour {
	public int health=100;
	public int magic=10;
	public int mSpeed;
	public Animator animer;
	public float cooldown;
	/// <summary>
	/// Seconds left before the next shot; Update subtracts deltaTime and FixedUpdate resets it to
	/// cooldown after each shot.
	/// </summary>
	private float cCooldown;
	/// <summary>
	/// Grid coordinates of the last node trigger entered, written by node_provideLocation.
	/// </summary>
	public int x,y;
	/// <summary>
	/// True from a touch's Began phase until its Ended phase; FixedUpdate only moves, aims or fires
	/// while it is set.
	/// </summary>
	public bool touch;
	/// <summary>
	/// Flipped by the on-screen button; when true the player stands still and shoots instead of
	/// walking.
	/// </summary>
	public bool fireMode;
	public GameObject effecter;
	public GameObject core;

	//Images
	public GameObject chest;
	public GameObject cape;
	public GameObject hand1;
	public GameObject hand2;
	public GameObject head;
	public Texture2D fireModeGUI;
	public Texture2D heartGUI;
	public Texture2D magicGUI;

	public Texture2D menu;
	public GUISkin gskin;

	public int fireDmg;
	public int frostDmg;
	public int arcaneDmg;
	public int poisonDmg;
	public int points;

	/// <summary>
	/// Equipment indices into the actor_collection sprite arrays; the values 0 to 3 also choose the
	/// element bonuses in dmgAddings.
	/// </summary>
	public int chestID;
	public int capeID;
	public int hatID;
	public int glovesID;
	/// <summary>
	/// Chooses the projectile prefab in fireProjectile; dmgAddings overwrites it with glovesID.
	/// </summary>
	public int magicType;

	void Start () {
		if(core==null){
				core=GameObject.Find("generator");
		}
		// A stored magic below 10, including the 0 that GetInt returns for a key never saved, is
		// raised to 10 before provideSaved copies it into this actor.
		if(PlayerPrefs.GetInt("magic")<10){
			PlayerPrefs.SetInt("magic",10);
			PlayerPrefs.Save();
		}
		// provideSaved must run before loadLook and dmgAddings, since both read the equipment IDs
		// it sets.
		core.GetComponent<core_saved>().provideSaved(this.gameObject);
		loadLook();
		dmgAddings();
		GameObject music = GameObject.Find("bgMusic");
		DontDestroyOnLoad (music);
	}

	public void loadLook(){
		chest.GetComponent<SpriteRenderer>().sprite=core.GetComponent<actor_collection>().chest[chestID];
		cape.GetComponent<SpriteRenderer>().sprite=core.GetComponent<actor_collection>().cape[capeID];
		head.GetComponent<SpriteRenderer>().sprite=core.GetComponent<actor_collection>().hat[hatID];
		hand1.GetComponent<SpriteRenderer>().sprite=core.GetComponent<actor_collection>().gloves[glovesID];
		hand2.GetComponent<SpriteRenderer>().sprite=core.GetComponent<actor_collection>().gloves[glovesID];
	}

	void FixedUpdate(){
		if(health<=0){
			death();
		}
		// Both movement branches need an active touch; with no touches the velocity is left as it
		// was.
		if(Input.touches.Length>0){
			if(touch){
				if(fireMode){
					rigidbody2D.velocity= new Vector2(0,0);
					if(cCooldown<=0){
						fireProjectile();
						cCooldown=cooldown;
						// Integer Random.Range excludes the upper bound, so ran is 1 to 4,
						// matching attack1 to attack4.
						int ran = Random.Range(1,5);
						if(!animer.GetBool("attack1")&&!animer.GetBool("attack2")&&!animer.GetBool("attack3")&&!animer.GetBool("attack4")){//If animation's not occuring then activate attack
							animer.SetBool("attack"+ran,true);
						}
					}
				}else{
					rigidbody2D.velocity=transform.up*mSpeed;
				}
				// Turning around Vector3.forward points the local up axis, which walking and shots
				// both use, at the pointer's world position.
				Vector3 viewPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				transform.rotation=Quaternion.LookRotation(Vector3.forward,viewPos-transform.position);
			}else{
				rigidbody2D.velocity=new Vector2(0,0);
			}
		}
	}

	void Update(){
		animerizing();
		if(cCooldown>0){
			// The countdown runs in frame time, so a cooldown of 1 means one second between shots.
			cCooldown-=1*Time.deltaTime;
		}
		if(Input.touches.Length>0){
			if(Input.GetTouch(0).phase==TouchPhase.Began){
				touch=true;
			}
			if(Input.GetTouch(0).phase==TouchPhase.Ended && touch){
				touch=false;
				rigidbody2D.velocity=new Vector2(0,0);
			}
		}
		// Holds health at 100 after pickups such as the health boost push it higher.
		if(health>100){
			health=100;
		}
	}

	void animerizing(){
		// Exact comparison: any nonzero velocity, however small, keeps the walk animation on.
		if(rigidbody2D.velocity==new Vector2(0,0)){
			animer.SetBool("walk",false);
		}else{
			animer.SetBool("walk",true);
		}
	}

	public void fireProjectile(){
		GameObject shot;
		if(magicType==0){
			shot = (GameObject)Instantiate(Resources.Load("frostProjectile"),transform.position,transform.rotation);
		}else if(magicType==1){
			shot = (GameObject)Instantiate(Resources.Load("poisonProjectile"),transform.position,transform.rotation);
		}else if(magicType==2){
			shot = (GameObject)Instantiate(Resources.Load("fireProjectile"),transform.position,transform.rotation);
		}else{
			shot = (GameObject)Instantiate(Resources.Load("arcaneProjectile"),transform.position,transform.rotation);
		}
		// The shot is pushed along the player's facing, and pjctl_system reads the player
		// reference back to compute damage from magic and the element bonuses.
		shot.GetComponent<Rigidbody2D>().AddForce(500*transform.up);
		shot.GetComponent<pjctl_system>().player = this.gameObject;
	}

	/// <summary>
	/// Resets the four bonuses before adding, so repeated calls after an equipment change never
	/// stack. Example: chest 2, cape 0, hat 2, gloves 2 gives fire 3+2+3=8, frost 1 and magicType
	/// 2. IDs outside 0 to 3 add nothing.
	/// </summary>
	public void dmgAddings(){
		frostDmg=0;
		fireDmg=0;
		arcaneDmg=0;
		poisonDmg=0;
		if(chestID==0){
			frostDmg+=1;
		}else if(chestID==1){
			poisonDmg+=2;
		}else if(chestID==2){
			fireDmg+=3;
		}else if(chestID==3){
			arcaneDmg+=4;
		}
		if(capeID==0){
			frostDmg+=1;
		}else if(capeID==1){
			poisonDmg+=1;
		}else if(capeID==2){
			fireDmg+=1;
		}else if(capeID==3){
			arcaneDmg+=1;
		}
		if(hatID==0){
			frostDmg+=1;
		}else if(hatID==1){
			poisonDmg+=1;
		}else if(hatID==2){
			fireDmg+=2;
		}else if(hatID==3){
			arcaneDmg+=2;
		}
		if(glovesID==0){
			frostDmg+=2;
		}else if(glovesID==1){
			poisonDmg+=2;
		}else if(glovesID==2){
			fireDmg+=3;
		}else if(glovesID==3){
			arcaneDmg+=3;
		}
		magicType=glovesID;
	}

	/// <summary>
	/// The whole power is taken as damage at once, then a push along dir continues over several
	/// frames while power drops by 100 per second; power 20 pushes for about 0.2 seconds.
	/// </summary>
	public IEnumerator wound(Vector3 dir, float power){
		Instantiate(Resources.Load("effect_explosionWound"),transform.position,transform.rotation);
		health-=(int)power;
		while(power>0){
			rigidbody2D.AddForce(dir*power*1000*Time.deltaTime);
			power-=100*Time.deltaTime;
			yield return 0;
		}
	}
	
	/// <summary>
	/// Besides spawning effects and removing the player, resets the saved equipment IDs to 0 and
	/// magic to 10, so the next run starts with base gear.
	/// </summary>
	void death(){
		Instantiate(Resources.Load("effect_explosionDeath"),transform.position,transform.rotation);
		Instantiate(Resources.Load("deader"),transform.position,transform.rotation);
		Destroy(this.gameObject);
		enabled=false;
		PlayerPrefs.SetInt("chestID",0);
		PlayerPrefs.SetInt("capeID",0);
		PlayerPrefs.SetInt("hatID",0);
		PlayerPrefs.SetInt("glovesID",0);
		PlayerPrefs.SetInt("magic",10);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Shortens cooldown to 0.5 for the given time, then sets it to 1 rather than restoring the
	/// earlier value; speedEffect works the same way with mSpeed 10 and 5.
	/// </summary>
	public IEnumerator quicknessEffect(float time){
		cooldown=0.5f;
		effecter.GetComponent<ParticleSystem>().loop=true;
		effecter.GetComponent<ParticleSystem>().Play();
		yield return new WaitForSeconds(time);
		effecter.GetComponent<ParticleSystem>().loop=false;
		cooldown=1;
	}

	public IEnumerator speedEffect(float time){
		mSpeed=10;
		effecter.GetComponent<TrailRenderer>().enabled=true;
		yield return new WaitForSeconds(time);
		effecter.GetComponent<TrailRenderer>().enabled=false;
		mSpeed=5;
	}

	void OnGUI(){
		GUI.skin=gskin;
		// The toggle fills the bottom fifth of the screen height and a seventh of its width, at
		// the left edge.
		if(GUI.Button(new Rect(0,Screen.height-(Screen.height/5),(Screen.width/7),Screen.height/5),fireModeGUI)){
			GetComponent<AudioSource>().Play();
			if(fireMode){
				fireMode=false;
			}else{
				fireMode=true;
			}
		}
		// Health and magic each draw an icon box with a text box on top of it in the same rect.
		GUI.Box(new Rect(Screen.width-(Screen.width/11),0,(Screen.width/12),Screen.height/10),heartGUI);
		GUI.Box(new Rect(Screen.width-(Screen.width/11),0,(Screen.width/12),Screen.height/10),""+health);
		GUI.Box(new Rect(Screen.width/18,0,(Screen.width/12),Screen.height/10),magicGUI);
		GUI.Box(new Rect(Screen.width/18,0,(Screen.width/12),Screen.height/10),""+magic);
		if(GUI.Button(new Rect(Screen.width/18*2,0,(Screen.width/12),Screen.height/10),menu)){
			Application.LoadLevel("mainmenu");
		}
	}
}
