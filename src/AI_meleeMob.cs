/*
 * Runs an enemy that wanders a tile map until it sees or is hit by the player, then chases and
 * strikes it. The behave coroutine, started in Start, switches between standing still and walking
 * a route that calcPath builds over the grid held by core. behave ends itself once inChase becomes
 * true. While chasing, Update calls attack within 1 unit and Chase within 10, and drops back to
 * wandering beyond that unless bossMode is set. wound applies damage and knockback and forces a
 * chase; death rolls loot, credits magic and removes the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class AI_meleeMob : MonoBehaviour
{
	/// <summary>
	/// Object holding the tilemap_setup grid; when not assigned, Start finds it by the name
	/// generator.
	/// </summary>
	public GameObject core;
	public GameObject targetTracker;
	public GameObject target;
	public Animator animer;
	/// <summary>
	/// Tiles of the current wander route in walking order, start tile first. The list is empty when
	/// no route was found.
	/// </summary>
	public List <GameObject> pathway = new List <GameObject>();
	/// <summary>
	/// Grid coordinates of the start tile, used both to begin each path search and to end the trace
	/// back in calcPath.
	/// </summary>
	public int sx, sy;
	/// <summary>
	/// Index into pathway of the tile currently being walked toward.
	/// </summary>
	public int currentPoint;
	public int health = 100;
	
	public int speed;
	public int endurance = 5;
	public int strenght = 25;
	public int slowness = 3;
	/// <summary>
	/// Time left before the next strike; attack lowers it by two per second.
	/// </summary>
	public float coolDown;
	//loot gen variables
	public int magicGiven;
	
	/// <summary>
	/// Set by the tracker check, by wound or by a spawning boss. While it is true, behave stops and
	/// Update drives movement.
	/// </summary>
	public bool inChase;
	
	/// <summary>
	/// Keeps the chase going beyond 10 units and skips loot and magic on death.
	/// </summary>
	public bool bossMode;
	// Use this for initialization
	void Start ()
	{
		if (core == null)
		{
			core = GameObject.Find("generator");
		}
		// Started by name so that Update can stop and restart it with the same string.
		StartCoroutine("behave");
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (health <= 0)
		{
			death();
		}
	
		// Chase starts only when the player is inside the tracker trigger and a 10-unit raycast
		// toward the player hits something.
		if (targetTracker.GetComponent<AI_targetTracker>().inTrigger == true && Physics2D.Raycast(transform.position,targetTracker.GetComponent<AI_targetTracker>().target.transform.position - transform.position,10))
		{
			target = targetTracker.GetComponent<AI_targetTracker>().target;
			inChase = true;
		}
		if (inChase == true)
		{
			// The closest range is tested first, so within 1 unit the mob attacks instead of
			// calling Chase.
			if (Vector3.Distance(transform.position,target.transform.position) < 1)
			{
				attack();
				print("Attacking!!!");
			}
			else if (Vector3.Distance(transform.position,target.transform.position) < 10)
			{
				Chase();
			}
			else
			{
				if(!bossMode)
				{
					inChase = false;
					// behave() exits its loop once chasing starts, so a fresh coroutine is needed
					// to resume wandering; one that never saw the chase is stopped first.
					StopCoroutine("behave");
					StartCoroutine("behave");
				}
				else
				{
					Chase();
				}
			}
		}
	}
	
	IEnumerator behave()
	{
		// actionState 0 chooses the next action, 1 stands still until the timer runs out, and 2
		// walks the current path.
		int actionState = 0;
		float timer = 0;
		while (this.enabled == true)
		{
			//idle
			if (actionState == 0)
			{
				if (inChase == true)
				{
					break;
				}
				// rnd runs from 0 to 9, so only 0 and 1 give the 20% wait.
				int rnd = Random.Range(0,10);
				//00-20% chance to wait
				if (rnd < 2)
				{
					actionState = 1;
					// Waits last 1 to 4 seconds, because the int Random.Range excludes its upper
					// bound.
					timer = Random.Range(1,5);
				}
				//or exploring
				else
				{
					actionState = 2;
					// This timer only counts down on outer-loop frames, and the walk loop below
					// yields on its own. The walk therefore ends by reaching its path, not by
					// time.
					timer = Random.Range(2,15);

					int tx = 0;
					int ty = 0;
					int type = 99;

					
					// Random cells are drawn until one has map value 0, which marks a walkable
					// tile, so the map must contain at least one such cell.
					while (type != 0)
					{
						tx = Random.Range(0,core.GetComponent<tilemap_setup>().sizeX);
						ty = Random.Range(0,core.GetComponent<tilemap_setup>().sizeY);
						type = core.GetComponent<tilemap_setup>().tMap[tx,ty];
					}
					
					// The route starts at sx, sy; currentPoint is reset so walking begins at the
					// first tile.
					calcPath(sx,sy,tx,ty);
					currentPoint = 0;
				}
			}
			//stehen
			else if (actionState == 1)
			{
				standStill();


				
				if (inChase == true)
				{
					break;
				}
			}
			//gehen
			else if (actionState == 2)
			{
				// The loop ends when currentPoint reaches the last index, so it stops on arriving
				// at the tile before the final one; a chase also ends it. With an empty pathway,
				// Count-1 is -1 and the loop is skipped.
				while (currentPoint < pathway.Count-1 && inChase != true)
				{
					// A tile counts as reached within 0.1 units, and the next tile becomes the
					// goal on the following pass.
					if (Vector3.Distance(transform.position,pathway[currentPoint].transform.position) < 0.1f)
					{
						currentPoint++;
					}
					else
					{
						walkToPoint(pathway[currentPoint]);
					}
					// There is no yield once the last index is reached, so control leaves the loop
					// in the same frame.
					if (currentPoint != pathway.Count-1)
					{
						yield return 0;
					}
					else
					{
						actionState = 0;
					}
				}
				actionState = 0;
			}
			//basic ass timer
			if (timer > 0)
			{
				// Counts down in seconds; at zero the state returns to 0 so a new action is
				// picked.
				timer -= 1*Time.deltaTime;
			}
			else
			{
				actionState = 0;
			}
			yield return 0;
		}
		
		
		// Reached after a break or when the component is disabled. In the chase case, one last
		// value is yielded before the coroutine ends.
		if (inChase == true)
		{
			yield return true;
		}
	}

	void Chase()
	{
		//left
		if (Physics2D.Raycast(transform.position - transform.TransformDirection(0.4f,0,0),transform.up,0.5f))
		{
			// The left feeler starts 0.4 units left of centre and reaches 0.5 units along
			// transform.up. A hit on a solids-tagged collider turns the mob right at speed*30
			// degrees per second (90 for speed 3). A hit with any other tag changes nothing this
			// frame and leaves the last velocity in place.
			print("Encountered");
			RaycastHit2D hit = Physics2D.Raycast(transform.position - transform.TransformDirection(0.4f,0,0),transform.up,0.5f);
			Debug.DrawRay(transform.position - transform.TransformDirection(0.4f,0,0),transform.up,Color.red);
			if (hit.transform.tag == "solids")
			{
				print("Very g00d");
				transform.Rotate(-transform.forward*Time.deltaTime*speed*30);
				animer.SetBool("walk",false);
			}
		}
		//right
		else if (Physics2D.Raycast(transform.position + transform.TransformDirection(0.4f,0,0),transform.up,0.5f))
		{
			// The mirrored feeler on the right turns the mob left, away from its hit.
			print("Encountered");
			RaycastHit2D hit = Physics2D.Raycast(transform.position + transform.TransformDirection(0.4f,0,0),transform.up,0.5f);
			Debug.DrawRay(transform.position + transform.TransformDirection(0.4f,0,0),transform.up,Color.green);
			if (hit.transform.tag == "solids")
			{
				print("Very g00d");
				transform.Rotate(transform.forward*Time.deltaTime*speed*30);
				animer.SetBool("walk",false);
			}
		}
		else if (Physics2D.Raycast(transform.position,target.transform.position - transform.position,10))
		{
			// The mob steers straight at the target only when the first hit within 10 units is
			// Player-tagged; otherwise it keeps moving along its facing.
			if (Physics2D.Raycast(transform.position,target.transform.position - transform.position,10).collider.gameObject.tag == "Player")
			{
				walkToPoint(target);
			}
			else
			{
				print("walking forward in stupidity");
				Debug.DrawRay(transform.position - transform.TransformDirection(0.4f,0,0),transform.up,Color.red);
				Debug.DrawRay(transform.position + transform.TransformDirection(0.4f,0,0),transform.up,Color.green);
				// Mathf.Lerp(0, 1, 0.8f) is 0.8, so blind movement runs at 80% of speed.
				rigidbody2D.velocity = transform.up*speed*Mathf.Lerp(0, 1, 0.8f);
				animer.SetBool("walk",true);
			}
		}
		else
		{
			rigidbody2D.velocity = transform.up*speed*Mathf.Lerp(0, 1, 0.8f);
			animer.SetBool("walk",true);
		}
	}
	
	void attack()
	{
		animer.SetBool("walk",false);
		
		if (coolDown > 0)
		{
			// The cooldown drains at two per second, so each unit of it lasts half a second of
			// real time.
			coolDown -= 2*Time.deltaTime;
		}
		else
		{
			int attackRand = Random.Range(0,3);
			if (attackRand == 0)
			{
				animer.SetBool("attack1",true);
			}
			else if (attackRand == 1)
			{
				animer.SetBool("attack2",true);
			}
			else if (attackRand == 2)
			{
				animer.SetBool("attack3",true);
			}
			// Damage is an int from 0 to strenght-1; for 25 that is 0 to 24.
			StartCoroutine(target.GetComponent<actor_topMovement>().wound(transform.up,Random.Range(0,strenght)));
			// With slowness 3 this gives 1 or 2, which the double-speed drain turns into 0.5 or 1
			// second.
			coolDown = Random.Range(slowness/2,slowness);
		}
	}
	
	void standStill()
	{
		animer.SetBool("walk",false);
		rigidbody2D.velocity = new Vector2(0,0);
	}
	
	void walkToPoint(GameObject point)
	{
		animer.SetBool("walk",true);
		// Faces the point at once by aiming transform.up at it, then moves at full speed along
		// that facing.
		transform.rotation = Quaternion.LookRotation(Vector3.forward, point.transform.position - transform.position);
		rigidbody2D.velocity = transform.up*speed;
	}
	
	void calcPath(int a1,int a2,int b1,int b2)
	{
		// open holds discovered tiles waiting to be expanded and closed holds the start plus
		// expanded tiles. Each tile's node stores its parent and H value.
		List <GameObject> open = new List <GameObject>();
		List <GameObject> closed = new List <GameObject>();
		open.Add(core.GetComponent<tilemap_setup>().tiles[a1,a2]);
		closed.Add(core.GetComponent<tilemap_setup>().tiles[a1,a2]);
		GameObject target = core.GetComponent<tilemap_setup>().tiles[b1,b2];
		bool pathFound = false;
		
		pathway.Clear();
		
		//gerneral path finding
		while (!pathFound && open.Count > 0)
		{
			// The bound is open.Count, which changes as tiles are removed and added, so several
			// tiles can be expanded before the goal check below.
			for (int q = 0; q < open.Count; q++)
			{
				//setting temporary best value
				GameObject minValue = open[0];
				//testing temporary best value with others
				for (int x = 0; x < open.Count; x++)
				{
					// Tiles are ranked only by node.H; no cost from the start is added, so route
					// length plays no part in the choice.
					if (open[x].GetComponent<node>().H < minValue.GetComponent<node>().H)
					{
						minValue = open[x];
					}
					else if (open[x].GetComponent<node>().H == minValue.GetComponent<node>().H)
					{
						// On a tie, the later tile replaces the current pick half the time. Among
						// three equal H values in open, the last is picked 50% of the time and
						// each of the others 25%.
						int rnd = Random.Range(0,2);
						if (rnd == 0)
						{
							minValue = open[x];
						}
					}
				}
				//the start tile is already in closed, so it is not added again
				if (closed[0] != minValue)
				{
					closed.Add(minValue);
				}
				//removing the best value for itself... to itself.. *evil voice*
				open.Remove(minValue);
				int x1x = minValue.GetComponent<node>().x;
				int x1y = minValue.GetComponent<node>().y;
				
				
				
				GameObject cacheTile;
				bool alreadyParsed = false;
				
				//4 directions depicting 4 possible path to explore for new candidates to parse.
				//left
				if (core.GetComponent<tilemap_setup>().tMap[x1x-1,x1y] == 0)
				{
					// Neighbours are read at x±1 and y±1 with no bounds check, so every walkable
					// cell needs grid cells on all four sides.
					cacheTile = core.GetComponent<tilemap_setup>().tiles[x1x-1,x1y];
					alreadyParsed = false;
					//checks all parsed tiles for if the cache node is one of the parsed
					for (int z = 0; z < closed.Count; z++)
					{
						if (closed[z] == cacheTile)
						{
							alreadyParsed = true;
						}
					}
					//checks all open tiles for if the cache node is one of the opened
					for (int z = 0; z < open.Count; z++)
					{
						if (open[z] == cacheTile)
						{
							alreadyParsed = true;
						}
					}
					//if cache was not parsed, parse it, add it to open
					if (alreadyParsed == false)
					{
						// A tile is parented only when it is first discovered, so its parent is
						// the first expanded tile that reached it.
						cacheTile.GetComponent<node>().parentNode = minValue;
						// Parent and H are stored on the tile objects themselves, so each search
						// overwrites values left by earlier searches.
						cacheTile.GetComponent<node>().Hvalue(target);
						open.Add(cacheTile);
					}
				}
				//right
				if (core.GetComponent<tilemap_setup>().tMap[x1x+1,x1y] == 0)
				{
					cacheTile = core.GetComponent<tilemap_setup>().tiles[x1x+1,x1y];
					alreadyParsed = false;
					for (int z = 0; z < closed.Count; z++)
					{
						if (closed[z] == cacheTile)
						{
							alreadyParsed = true;
						}
					}
					for (int z = 0; z < open.Count; z++)
					{
						if (open[z] == cacheTile)
						{
							alreadyParsed = true;
						}
					}
					if (alreadyParsed == false)
					{
						cacheTile.GetComponent<node>().parentNode = minValue;
						cacheTile.GetComponent<node>().Hvalue(target);
						open.Add(cacheTile);
					}
				}
				//up
				if (core.GetComponent<tilemap_setup>().tMap[x1x,x1y+1] == 0)
				{
					cacheTile = core.GetComponent<tilemap_setup>().tiles[x1x,x1y+1];
					alreadyParsed = false;
					for (int z = 0; z < closed.Count; z++)
					{
						if (closed[z] == cacheTile)
						{
							alreadyParsed = true;
						}
					}
					for (int z = 0; z < open.Count; z++)
					{
						if (open[z] == cacheTile)
						{
							alreadyParsed = true;
						}
					}
					if (alreadyParsed == false)
					{
						cacheTile.GetComponent<node>().parentNode = minValue;
						cacheTile.GetComponent<node>().Hvalue(target);
						open.Add(cacheTile);
					}
				}
				//down
				if (core.GetComponent<tilemap_setup>().tMap[x1x,x1y-1] == 0)
				{
					cacheTile = core.GetComponent<tilemap_setup>().tiles[x1x,x1y-1];
					alreadyParsed = false;
					for (int z = 0; z < closed.Count; z++)
					{
						if (closed[z] == cacheTile)
						{
							alreadyParsed = true;
						}
					}
					for (int z = 0; z < open.Count; z++)
					{
						if (open[z] == cacheTile)
						{
							alreadyParsed = true;
						}
					}
					if (alreadyParsed == false)
					{
						cacheTile.GetComponent<node>().parentNode = minValue;
						cacheTile.GetComponent<node>().Hvalue(target);
						open.Add(cacheTile);
					}
				}
			}
			
			//pathway found (or not)?
			for (int z = 0; z < closed.Count; z++)
			{
				// The goal counts as found only once it has been moved into closed, not when it is
				// first discovered.
				if (closed[z] == target)
				{
					pathFound = true;
				}
			}
			
		}

		//see what path was found
		for (int x = 0; x < closed.Count; x++)
		{
			if (closed[x] == target)
			{
				// Follows parentNode links from the goal back to the tile at sx, sy. For example,
				// goal←B←A←start gives [goal, B, A, start], which the Reverse below turns into
				// start-first order. If the search failed, nothing is added.
				pathway.Add(closed[x]);
				GameObject trace = pathway[0];
				while (pathway[pathway.Count-1] != core.GetComponent<tilemap_setup>().tiles[sx,sy])
				{
					pathway.Add(trace.GetComponent<node>().parentNode);
					trace = trace.GetComponent<node>().parentNode;
				}
			}
		}
		
		pathway.Reverse();
	}
	
	public IEnumerator wound(Vector3 dir, float power)
	{
		// Any hit starts a chase on the Player-tagged object, even if the tracker never saw it.
		if (inChase == false)
		{
			inChase = true;
			target = GameObject.FindGameObjectWithTag("Player");
		}
		
		Instantiate(Resources.Load("effect_explosionGood"),transform.position,transform.rotation);
		// Damage is truncated to an int. Death happens on the next Update that sees health at or
		// below zero.
		health -= (int)power;
		int rnd = Random.Range(0,2);
		if (rnd == 0)
		{
			animer.SetBool("wound1",true);
		}
		else if (rnd == 1)
		{
			animer.SetBool("wound2",true);
		}
		// Each frame pushes along dir with a force proportional to the remaining power, which
		// drops by 100 per second. For example, power 50 pushes for about half a second with
		// fading force.
		while (power > 0)
		{
			rigidbody2D.AddForce(dir*power*1000*Time.deltaTime);
			power -= 100*Time.deltaTime;
			yield return 0;
		}
	}
	
	void death()
	{
		// With bossMode set, no loot or magic is given; only the effect and the removal below
		// happen.
		if (!bossMode)
		{
			GameObject prog;
			// The roll runs from 0 to 229. Below 30 gives a random item with type and value 0 to
			// 3, and 30 to 49 gives type 4 worth 25 to 49. Then come 10-wide bands for types 5, 6
			// and 7. A roll of 80 or more drops nothing, about 65% of the time.
			int lootRand = Random.Range(0,230);
			
			if (lootRand < 30)
			{
				prog = (GameObject)Instantiate(Resources.Load("item"),transform.position,transform.rotation);
				prog.GetComponent<item_info>().type = Random.Range(0,4);
				prog.GetComponent<item_info>().value = Random.Range(0,4);
			}
			else if (lootRand < 50)
			{
				prog = (GameObject)Instantiate(Resources.Load("item"),transform.position,transform.rotation);
				prog.GetComponent<item_info>().type = 4;
				prog.GetComponent<item_info>().value = Random.Range(25,50);
			}
			else if (lootRand < 60)
			{
				prog = (GameObject)Instantiate(Resources.Load("item"),transform.position,transform.rotation);
				prog.GetComponent<item_info>().type = 5;
				prog.GetComponent<item_info>().value = 1;
			}
			else if (lootRand < 70)
			{
				prog = (GameObject)Instantiate(Resources.Load("item"),transform.position,transform.rotation);
				prog.GetComponent<item_info>().type = 6;
				prog.GetComponent<item_info>().value = 1;
			}
			else if (lootRand < 80)
			{
				prog = (GameObject)Instantiate(Resources.Load("item"),transform.position,transform.rotation);
				prog.GetComponent<item_info>().type = 7;
				prog.GetComponent<item_info>().value = 1;
			}
			
			GameObject.FindGameObjectWithTag("Player").GetComponent<actor_topMovement>().magic += magicGiven;
			// The new total is saved under the key magic immediately.
			PlayerPrefs.SetInt("magic", GameObject.FindGameObjectWithTag("Player").GetComponent<actor_topMovement>().magic);
			PlayerPrefs.Save();
		}
		Instantiate(Resources.Load("effect_explosionGreat"),transform.position,transform.rotation);
		Destroy(gameObject);
	}
}
