/*
 * Builds a random level at scene start: Start sets difficulty and size, then Generate fills tMap
 * and tiles cell by cell, places the player, an exit portal, sometimes a boss portal, and scatters
 * mobs and items. Every placement is redrawn until it lands on an empty cell, and pathClearP2P
 * carves a route from the player to each portal. tMap holds 0 for empty or 1 to 3 for a solid
 * sprite variant, and tiles holds the matching instance, so both must change together.
 */
using UnityEngine;
using System.Collections.Generic;

public class tilemap_setup : MonoBehaviour {

	public int sizeX = 100;
	public int sizeY = 100;

	/** 0 = blank space, 1 = dirt block **/
	public int[,] tMap = new int[50, 50];

	/** contains all the tiles **/
	public GameObject[,] tiles = new GameObject[50,50];

	/** sprite collection for tileMap texture to reference new tiles. **/
	public List<Sprite> spriteCollection = new List<Sprite> ();

	/// <summary>
	/// Player spawn cell, later reused as the scratch cell for each mob or item placement.
	/// </summary>
	private int sCx;
	private int sCy;

	public int pCx;
	public int pCy;

	/// <summary>
	/// Scales the share of mob spawns in Generate.
	/// </summary>
	public int defficulity = 1;

	// Use this for initialization
	void Start () {
		// Example: a stored magic of 3 gives floor(4.5) = 4; a missing key reads as 0, which gives
		// no mobs at all.
		defficulity = Mathf.FloorToInt (PlayerPrefs.GetInt ("magic") * 1.5f);
		// The integer Range excludes its max, so sizes run 10 to 49 and the inclusive loops reach
		// index 49, the last slot of the 50 by 50 arrays.
		sizeX = Random.Range (10, 50);
		sizeY = Random.Range (10, 50);
		Generate ();

		// Kept across scene loads so the music goes on when a portal loads another scene.
		GameObject music = GameObject.Find ("bgMusic");
		DontDestroyOnLoad (music);

	}




	/** step 1: create a blank area foundation **/
	public void Generate(){
		// Inclusive bounds make row sizeY and column sizeX the far border that borderTile checks.
		for (int i = 0; i <= sizeX; i++) {
			for(int j = 0; j <= sizeY; j++){
				spawnBlock(i, j);
			}
		}

		//random start point for character.
		int attempt = 99;
		// Draws never reach sizeX or sizeY, and row and column 0 are border and always solid, so
		// the accepted cell is interior.
		while (attempt != 0) {
			sCx = Random.Range (0, sizeX);
			sCy = Random.Range (0, sizeY);
			attempt = tMap [sCx, sCy];
		}

		GameObject characterr = (GameObject)Instantiate (Resources.Load ("actor_mage"), new Vector3(sCx, sCy, -10), transform.rotation);
		GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<camera_followObj>().target = characterr;

		//random end point for portal
		attempt = 99;
		while (attempt != 0) {
			pCx = Random.Range (0, sizeX);
			pCy = Random.Range (0, sizeY);
			attempt = tMap [pCx, pCy];
		}

		//place portal
		Instantiate (Resources.Load ("portal"), new Vector3(pCx, pCy, -10), transform.rotation);
		tiles[pCx,pCy].GetComponent<SpriteRenderer>().enabled = false;
		// Both ends are interior empty cells, so the walk stays inside their bounding box and
		// never carves a border tile.
		pathClearP2P (sCx, sCy, pCx, pCy);



		//random portal for lvl 5 boss
		int ran = Random.Range(0, 2);
		if (ran == 0) {
			attempt = 99;
			while (attempt != 0) {
				pCx = Random.Range (0, sizeX);
				pCy = Random.Range (0, sizeY);
				attempt = tMap [pCx, pCy];
			}
			
			//place portal
			GameObject por = (GameObject)Instantiate (Resources.Load ("portalBoss"), new Vector3(pCx, pCy, -10), transform.rotation);
			int ran2 = Random.Range(0,4);
			print(ran2);
			// ran2 of 0 to 3 gives type 1 to 4, one of the four boss scenes in potal_respawn.
			por.GetComponent<potal_respawn>().type = ran2+1;
			tiles[pCx,pCy].GetComponent<SpriteRenderer>().enabled = false;
			pathClearP2P (sCx, sCy, pCx, pCy);
		}



		// Example: sizes 30 and 20 give 50 / 5 = 10 spawns.
		int tNumber = (sizeX + sizeY) / 5;
		for(int i = 0; i < tNumber; i++){
			attempt = 99;
			while (attempt != 0) {
				sCx = Random.Range (0, sizeX);
				sCy = Random.Range (0, sizeY);
				attempt = tMap [sCx, sCy];
			}

			// ran spans 0 to defficulity + 64 in bands; with defficulity 4, 0 to 3 spawns a mob
			// and the rest make items, so mob odds grow with defficulity.
			ran = Random.Range(0,defficulity + 65);
			GameObject mob;

			if(ran < defficulity){
				ran = Random.Range(0,4);
				if(ran == 0){
					mob = (GameObject)Instantiate(Resources.Load ("actor_bluepig"), new Vector3(sCx, sCy, -10), transform.rotation);
				}else if(ran == 1){
					mob = (GameObject)Instantiate(Resources.Load ("actor_shadow"), new Vector3(sCx, sCy, -10), transform.rotation);
				}else if(ran == 2){
					mob = (GameObject)Instantiate(Resources.Load ("actor_wormMan"), new Vector3(sCx, sCy, -10), transform.rotation);
				}else{
					mob = (GameObject)Instantiate(Resources.Load ("actor_toughuk"), new Vector3(sCx, sCy, -10), transform.rotation);
				}
				mob.GetComponent<AI_meleeMob>().sx = sCx;
				mob.GetComponent<AI_meleeMob>().sy = sCy;
			}else if(ran < defficulity + 10){
				mob = (GameObject)Instantiate(Resources.Load ("item"), new Vector3(sCx, sCy, -10), transform.rotation);
				mob.GetComponent<item_info>().type = 5;
				mob.GetComponent<item_info>().value = 1;
			}else if(ran < defficulity + 30){
				mob = (GameObject)Instantiate(Resources.Load ("item"), new Vector3(sCx, sCy, -10), transform.rotation);
				mob.GetComponent<item_info>().type = Random.Range(0,4);
				mob.GetComponent<item_info>().value = Random.Range(0,4);
			}else if(ran < defficulity + 45){
				mob = (GameObject)Instantiate(Resources.Load ("item"), new Vector3(sCx, sCy, -10), transform.rotation);
				mob.GetComponent<item_info>().type = 4;
				mob.GetComponent<item_info>().value = Random.Range(25, 50);
			}else if(ran < defficulity + 55){
				mob = (GameObject)Instantiate(Resources.Load ("item"), new Vector3(sCx, sCy, -10), transform.rotation);
				mob.GetComponent<item_info>().type = 6;
			}else if(ran < defficulity + 65){
				mob = (GameObject)Instantiate(Resources.Load ("item"), new Vector3(sCx, sCy, -10), transform.rotation);
				mob.GetComponent<item_info>().type = 7;
			}	
		}

	}

	/**
	 *  spawn a block in a location.
	 */
	private void spawnBlock(int a, int b){
				// Border cells get 1 to 3, always solid; interior cells draw 0 to 10, where 0 to 2
				// become solid 1 to 3 and the rest empty, a 3 in 11 chance of solid.
				if (borderTile (a, b)) {
						tMap [a, b] = Random.Range (1, 4);
				} else {
						int randRate = Random.Range (0, 11);
						if (randRate <= 2) {
								tMap [a, b] = randRate + 1;
						} else {
								tMap [a, b] = 0;
						}
				}
		//instantiate tile.
		GameObject temp;
		if (tMap [a, b] == 0)
		{
			temp = Instantiate(Resources.Load("blockEmpty"), new Vector3(a, b, -10), Quaternion.identity) as GameObject;
			temp.GetComponent<node>().x = a;
			temp.GetComponent<node>().y = b;
			
		}else{
			temp = Instantiate(Resources.Load("blockSolid"), new Vector3(a, b, -10), Quaternion.identity) as GameObject;
		}
		tiles [a, b] = temp;
		// spriteCollection needs at least four entries; index 0 is not used here.
		if (tMap [a, b] == 1)
		{
			temp.GetComponent<SpriteRenderer>().sprite = spriteCollection[1];
		}
		else if(tMap[a,b] == 2)
		{
			temp.GetComponent<SpriteRenderer>().sprite = spriteCollection[2];
		}
		else if (tMap[a, b] == 3)
		{
			temp.GetComponent<SpriteRenderer>().sprite = spriteCollection[3];
		}
	}

	private bool borderTile(int x, int y){
		if (x == 0 || y == 0 || x == sizeX || y == sizeY) {
			return true;
		} else {
			return false;
		}
	}


	/// <summary>
	/// Like spawnBlock with chosen content: type 0 empty, type 1 a random solid variant; border
	/// cells stay solid. Callers destroy the old tile first, as tiles is overwritten.
	/// </summary>
	private void spawnSpecific(int a, int b, int type){
		if (borderTile (a, b)) {
						tMap [a, b] = Random.Range (1, 4);
				} else if (type == 0) {
						tMap [a, b] = 0;
				} else if (type == 1) {
						tMap [a, b] = Random.Range (1, 4);
				}
		//instantiate tile.
		GameObject temp;
		if (tMap [a, b] == 0) {
						temp = Instantiate (Resources.Load ("blockEmpty"), new Vector3 (a, b, -10), Quaternion.identity) as GameObject;
						temp.GetComponent<node>().x = a;
						temp.GetComponent<node>().y = b;
				} else {
						temp = Instantiate (Resources.Load ("blockSolid"), new Vector3 (a, b, -10), Quaternion.identity) as GameObject;
				}
		tiles [a, b] = temp;
		if (tMap [a, b] == 1) {
						temp.GetComponent<SpriteRenderer>().sprite = spriteCollection [1];
				} else if (tMap [a, b] == 2) {
			temp.GetComponent<SpriteRenderer>().sprite = spriteCollection[2];
				} else if (tMap [a, b] == 3) {
			temp.GetComponent<SpriteRenderer>().sprite = spriteCollection[3];
				}
	}

	/// <summary>
	/// Greedy walk toward the target one x or y step at a time, preferring empty cells; when
	/// neither way is open it steps into the solid cell and rebuilds it as empty.
	/// </summary>
	private void pathClearP2P(int x1, int y1, int x2, int y2){
		int currentX = x1;
		int currentY = y1;
		bool xPositive;
		
		if (x1 > x2) {
			xPositive = false;
				} else {
						xPositive = true;
				}

		bool yPositive;
		
		if (y1 > y2) {
			yPositive = false;
		} else {
			yPositive = true;
		}
		
		// The walk goes on until both coordinates match; one that already matches counts as
		// blocked, so the last straight stretch is carved too.
		while (currentX != x2 || currentY != y2) {
			
			
			bool blockx;
			if (xPositive == true) {
				// blockx is false only when x still differs from the target and the next cell in x
				// is empty.
				if (currentX != x2 && tMap [currentX + 1, currentY] == 0) {
					blockx = false;
				} else {
					blockx = true;
				}
			} else {
				if (currentX != x2 && tMap [currentX - 1, currentY] == 0) {
					blockx = false;
				} else {
					blockx = true;
				}
			}
			
			bool blocky;
			if (yPositive == true) {
				if (currentY != y2 && tMap [currentX, currentY + 1] == 0) {
					blocky = false;
				} else {
					blocky = true;
				}
			} else {
				if (currentY != y2 && tMap [currentX, currentY - 1] == 0) {
					blocky = false;
				} else {
					blocky = true;
				}
			}
			
			if(blockx == false && blocky == true && currentX != x2){
				
				if(xPositive == true){
					currentX ++;
				}else{
					currentX --;
				}
				
				
			}else if(blockx == true && blocky == false && currentY != y2){
				
				if(yPositive == true){
					currentY ++;
				}else{
					currentY --;
				}
				
				
			}else if(blockx == false && blocky == false){
				if(currentX != x2){
					if(xPositive == true){
						currentX ++;
					}else{
						currentX --;
					}
				}else if(currentY != y2){
					if(yPositive == true){
						currentY ++;
					}else{
						currentY --;
					}
				}else{
					print("Problemo");
				}
			}else if(blockx == true && blocky == true){
				// The entered cell is always solid here, because a blocked step toward a
				// coordinate that still differs means a nonzero tMap.
				if(currentX != x2){
					if(xPositive == true){
						currentX ++;
					}else{
						currentX --;
					}
				}else if(currentY != y2){
					if(yPositive == true){
						currentY ++;
					}else{
						currentY --;
					}
				}else{
					print("Problemo");
				}
				// tMap is rewritten too, so later checks in this walk see the cell as open.
				Destroy(tiles[currentX, currentY]);
				spawnSpecific(currentX, currentY, 0);
				print (currentX + "," + currentY);
			}
		}
	}

}
