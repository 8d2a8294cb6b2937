/*
 * Checks melee mobs and bosses by driving the game with text commands through the Play helpers,
 * running frames, and then reading or setting public fields on mob, boss and hero components.
 * AssertWalkable checks the path a mob has stored in pathway. Routines uses reflection to count
 * how many of Host's coroutines belong to one behaviour, which tells whether a knockback is
 * running beside the wander loop. A test that never runs a "seed" command uses the seed 7 set by
 * Play's constructor, and every test gets a fresh prefs file.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class EnemyTests : Play
{
	/// <summary>
	/// Every Spawn also places objects at z -10, so positions built here compare equal to spawned
	/// positions under Vector3 equality.
	/// </summary>
	static Vector3 At(int x, int y) => new Vector3(x, y, -10);
	/// <summary>
	/// Reads Host's private static "routines" sequence and counts the entries whose "owner" field
	/// is the given behaviour; if either field is renamed, GetField returns null and the next
	/// GetValue throws.
	/// </summary>
	static int Routines(MonoBehaviour owner) => ((IEnumerable)typeof(Host).GetField("routines", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Cast<object>().Count(r => r.GetType().GetField("owner").GetValue(r) == owner);

	static void AssertWalkable(tilemap_setup level, AI_meleeMob mob, int tx, int ty)
	{
		var path = mob.pathway.Select(t => t.GetComponent<node>()).ToList();
		// The path must start on the tile at the mob's start cell (sx, sy).
		Assert.Same(level.tiles[mob.sx, mob.sy], path[0].gameObject);
		Assert.Same(level.tiles[tx, ty], path[^1].gameObject);
		// Every cell on the path must be 0 in tMap, the value that Reachable in LevelTests also
		// treats as open.
		Assert.All(path, n => Assert.Equal(0, level.tMap[n.x, n.y]));
		// Consecutive nodes must be exactly one four-way step apart: (3,4) to (3,5) sums to 1 and
		// passes, a diagonal (3,4) to (4,5) sums to 2 and fails, and a repeated node sums to 0 and
		// fails.
		for (int i = 1; i < path.Count; i++)
			Assert.Equal(1, Mathf.Abs(path[i].x - path[i - 1].x) + Mathf.Abs(path[i].y - path[i - 1].y));
	}

	[Fact]
	public void MobsWanderSpotTheHeroAttackItAndDieForMagic()
	{
		// LevelTests show that saved magic 60 gives difficulty 90 and that magic 0 spawns no mobs,
		// so this value makes sure the level has mobs.
		PlayerPrefs.SetInt("magic", 60);
		Run("seed 3", "load generateTest", "frames 1");
		var level = Find<tilemap_setup>("generator");
		var mobs = GameObject.FindGameObjectsWithTag("mob").Select(g => g.GetComponent<AI_meleeMob>()).ToList();
		var start = mobs.Select(m => m.transform.position).ToList();
		// The target is taken from the path's own last node, so this checks only the path's shape
		// and not where it leads.
		foreach (var mob in mobs.Where(m => m.pathway.Count > 0))
			AssertWalkable(level, mob, mob.pathway[^1].GetComponent<node>().x, mob.pathway[^1].GetComponent<node>().y);
		// The hero is put far off the map so that no mob can spot it while the 300 frames run, and
		// any movement seen afterwards comes from wandering.
		Hero.transform.position = At(-100, -100);
		Run("frames 300");
		Assert.Contains(mobs, m => !m.inChase && m.transform.position != start[mobs.IndexOf(m)]);

		// A spell's hit from afar knocks the mob back, then one wander loop goes on.
		var hunter = mobs[0];
		// The spell is spawned on the hunter itself, so it hits on the next frame.
		Spawn("frostProjectile", hunter.transform.position.x, hunter.transform.position.y).GetComponent<pjctl_system>().player = Hero.gameObject;
		Run("frames 1");
		// One frame after the hit, the hunter owns two coroutines: the wander loop and the
		// knockback.
		Assert.Equal(2, Routines(hunter));
		Run("frames 60");
		Assert.False(hunter.inChase);
		// After 60 frames the knockback has ended and only the wander loop is left.
		Assert.Equal(1, Routines(hunter));

		// Out of the map, where only the hero is there to be seen.
		hunter.transform.position = At(-50, -50);
		// The hero is placed two units above the hunter, and both are off the map, so nothing else
		// can be seen.
		Hero.transform.position = At(-50, -48);
		Run("frames 2");
		Assert.True(hunter.inChase);
		Assert.Same(Hero.gameObject, hunter.target);
		Run("frames 100");
		// The hero starts these scenes with 100 health, so any loss here shows that the hunter
		// landed a hit.
		Assert.True(Hero.health < 100);

		int magic = Hero.magic;
		hunter.health = 0;
		// Unity's overloaded == reports the destroyed mob as null, but its C# fields such as
		// magicGiven can still be read below.
		Run("frames 1");
		Assert.True(hunter == null);
		Assert.Equal(magic + hunter.magicGiven, Hero.magic);
		// Saved reloads the prefs file, so this checks that the gain was written to disk and not
		// only held in memory.
		Assert.Equal(magic + hunter.magicGiven, Saved("magic"));
		Assert.Equal(1, Count("effect_explosionGreat(Clone)"));
	}

	[Fact]
	public void CalcPathCrossesCarvedCellsLikeAnyOtherFreeCell()
	{
		// calcPath is private and takes the start cell and the target cell as four ints.
		var calcPath = typeof(AI_meleeMob).GetMethod("calcPath", BindingFlags.Instance | BindingFlags.NonPublic);
		int carved = 0;
		for (int seed = 0; seed < 5; seed++)
		{
			Run("seed " + seed, "load generateTest", "frames 1");
			var level = Find<tilemap_setup>("generator");
			var hero = Hero.transform.position;
			// Host.scene is read here in creation order, so objects that come after the hero in
			// the list were made after it.
			var made = Host.scene.ToList();
			// Tiles made after the hero are the ones that pathClearP2P carved from the hero's cell.
			foreach (var tile in made.Skip(made.IndexOf(Hero.gameObject)).Where(g => g.name == "blockEmpty(Clone)"))
			{
				carved++;
				var mob = Spawn("actor_bluepig", tile.transform.position.x, tile.transform.position.y).GetComponent<AI_meleeMob>();
				// The mob is spawned outside level generation, so its core and start cell are set
				// by hand; AssertWalkable then requires the path to start at (sx, sy).
				mob.core = GameObject.Find("generator");
				mob.sx = (int)tile.transform.position.x;
				mob.sy = (int)tile.transform.position.y;
				calcPath.Invoke(mob, new object[] { mob.sx, mob.sy, (int)hero.x, (int)hero.y });
				AssertWalkable(level, mob, (int)hero.x, (int)hero.y);
			}
		}
		// This keeps the test from passing vacuously if none of the five seeds carved a tile.
		Assert.True(carved > 0);
	}

	[Fact]
	public void OnlyABossModeMobKeepsChasingFarAway()
	{
		Run("load bossScene", "frames 1");
		Object.Destroy(GameObject.Find("boss"));
		foreach (bool bossMode in new[] { false, true })
		{
			// At x 30 the mob is far from the hero, and after three frames it is still chasing
			// only when bossMode is on.
			var mob = Spawn("actor_shadow", 30, 0).GetComponent<AI_meleeMob>();
			mob.target = Hero.gameObject;
			mob.inChase = true;
			mob.bossMode = bossMode;
			Run("frames 3");
			Assert.Equal(bossMode, mob.inChase);
			Object.Destroy(mob.gameObject);
		}
	}

	[Fact]
	public void TheMeleeBossWalksAtTheHeroAndHitsIt()
	{
		string screen = Run("load bossScene", "frames 1", "show");
		// The printed screen has to include a GUI label that reads 100.
		Assert.Contains("gui Label 100", screen);
		var boss = GameObject.Find("boss");
		Run("frames 100");
		// The boss has to move down toward the hero, which stands at y -3.
		Assert.True(boss.transform.position.y < 3);
		Hero.transform.position = boss.transform.position + new Vector3(0, 1.5f, 0);
		Run("frames 300");
		Assert.True(Hero.health < 100);
	}

	[Fact]
	public void RangedBossesFireProjectilesOrSummonShadows()
	{
		// Seed 1 fixes the boss's random choices so that the projectile counts below repeat.
		Run("seed 1", "load bossScene2", "frames 1");
		var boss = Find<AI_boss>("boss");
		Assert.Equal(1, Count("bossProjectile(Clone)"));
		Run("frames 300");
		Assert.NotEqual(At(0, 3), boss.transform.position);
		Assert.True(Count("bossProjectile(Clone)") + Count("effect_explosionWound(Clone)") >= 1);

		var shot = (GameObject)Object.Instantiate(Resources.Load("bossProjectile"), Hero.transform.position + new Vector3(0, 0.2f, 0), Quaternion.identity);
		shot.GetComponent<pjctl_bossSys>().owner = boss.gameObject;
		shot.GetComponent<pjctl_bossSys>().dmg = boss.power;
		Run("frames 1");
		// The hero starts at 100, so it must have lost between 17 and 69 health from this one
		// shot.
		Assert.InRange(Hero.health, 100 - 69, 100 - 17);
		Assert.True(shot == null);
		// The knockback goes on after the shot is gone.
		float push = Vector3.Distance(new Vector3(0, 0, 0), Hero.rigidbody2D.velocity);
		Run("frames 5");
		Assert.True(Vector3.Distance(new Vector3(0, 0, 0), Hero.rigidbody2D.velocity) > push);

		// The shot is placed so that it overlaps a solid block, and it must disappear within one
		// frame and leave a wound explosion at its own position.
		Spawn("blockSolid", 50, 50);
		shot = Spawn("bossProjectile", 50, 49.5f);
		Run("frames 1");
		Assert.True(shot == null);
		Assert.Contains(Host.scene, g => g.name == "effect_explosionWound(Clone)" && g.transform.position == new Vector3(50, 49.5f, -10));

		Run("load bossScene3", "frames 1");
		var shadow = GameObject.Find("actor_shadow(Clone)").GetComponent<AI_meleeMob>();
		// The shadow that bossScene3 summons starts in boss mode and is already chasing the hero,
		// so it does not give up at a distance.
		Assert.True(shadow.bossMode && shadow.inChase);
		Assert.Same(Hero.gameObject, shadow.target);
	}

	[Fact]
	public void ADeadBossLeavesAPortalItemsAndMagic()
	{
		Run("load bossScene4", "frames 1");
		Find<AI_boss>("boss").health = 0;
		Run("frames 1");
		Assert.Null(GameObject.Find("boss"));
		Assert.Equal(1, Count("portal(Clone)"));
		Assert.Equal(3 + 1, Count("item(Clone)"));
		Assert.Equal(1, Count("effect_explosionDeath(Clone)"));
		// With a fresh prefs file the hero starts with 10 magic (see the HUD test), so the boss's
		// death adds 10, and the new total is also saved to disk.
		Assert.Equal(20, Hero.magic);
		Assert.Equal(20, Saved("magic"));
	}
}
