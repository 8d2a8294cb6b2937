/*
 * Checks level generation: the map printed by "show" has to be walled all round, with a hero
 * marker and a share of inner walls in range, and the generator's difficulty, mob count and boss
 * portals have to follow saved magic. Reachable runs an iterative flood fill over tMap to show
 * that every portal can be walked to from the hero's cell.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : Play
{
	static int Starting(string prefix) => Host.scene.Count(g => g.name.StartsWith(prefix));

	// Whether free cells lead, four ways, from one point to the other.
	static bool Reachable(tilemap_setup level, Vector3 from, Vector3 to)
	{
		var seen = new HashSet<(int, int)>();
		var todo = new Stack<(int x, int y)>();
		todo.Push(((int)from.x, (int)from.y));
		while (todo.Count > 0)
		{
			var (x, y) = todo.Pop();
			// Blocked cells and cells already seen are skipped when popped, not when pushed; the
			// walled border stops the fill before any index leaves the map.
			if (level.tMap[x, y] != 0 || !seen.Add((x, y))) continue;
			todo.Push((x + 1, y)); todo.Push((x - 1, y)); todo.Push((x, y + 1)); todo.Push((x, y - 1));
		}
		return seen.Contains(((int)to.x, (int)to.y));
	}

	[Fact]
	public void StartGeneratesAWalledMapWithTheHeroPortalsMobsAndItems()
	{
		PlayerPrefs.SetInt("magic", 20);
		// Only the printed lines that start with '#' are kept, which are the map rows.
		string[] map = Run("load mainmenu", "click START", "frames 2", "show").Replace("\r", "").Split('\n').Where(l => l.StartsWith("#")).ToArray();
		var level = Find<tilemap_setup>("generator");
		Assert.InRange(level.sizeX, 10, 49);
		Assert.InRange(level.sizeY, 10, 49);
		// The map prints sizeY + 1 rows, each sizeX + 1 characters wide, so for example a size of
		// 20 by 30 gives 31 rows of 21 characters.
		Assert.Equal(level.sizeY + 1, map.Length);
		Assert.All(map, row => Assert.Equal(level.sizeX + 1, row.Length));
		Assert.All(new[] { map[0], map[^1] }, row => Assert.DoesNotContain(row, c => c != '#'));
		Assert.All(map, row => Assert.True(row[0] == '#' && row[^1] == '#'));
		string inner = string.Concat(map.Skip(1).SkipLast(1).Select(r => r[1..^1]));
		// Between 15% and 40% of the cells inside the border must be walls.
		Assert.InRange(inner.Count(c => c == '#') / (double)inner.Length, 0.15, 0.4);
		Assert.Single(map, row => row.Contains('@'));

		var hero = GameObject.FindGameObjectWithTag("Player");
		Assert.Equal(0, level.tMap[(int)hero.transform.position.x, (int)hero.transform.position.y]);
		Assert.Same(hero, Find<camera_followObj>("Main Camera").target);
		Assert.Equal(1, Starting("portal(Clone)"));
		Assert.Equal(30, level.defficulity);
		// For example, with sizeX 20 and sizeY 30 the actor count minus one plus the item count
		// must come to 50 / 5 = 10.
		Assert.Equal((level.sizeX + level.sizeY) / 5, Starting("actor_") - 1 + Starting("item("));
		foreach (var boss in Host.scene.Where(g => g.name == "portalBoss(Clone)"))
			Assert.InRange(boss.GetComponent<potal_respawn>().type, 1, 4);
	}

	[Fact]
	public void DifficultyFromSavedMagicSetsTheMobShareAndBossPortalsComeHalfTheTime()
	{
		int mobs0 = 0, mobs60 = 0, bossPortals = 0;
		for (int seed = 0; seed < 10; seed++)
		{
			// Each seed is used twice, once for magic 0 and once for magic 60.
			Random.seed = seed;
			PlayerPrefs.SetInt("magic", 0);
			Run("load generateTest", "frames 1");
			mobs0 += GameObject.FindGameObjectsWithTag("mob").Length;
			bossPortals += Starting("portalBoss");
			foreach (var portal in Host.scene.Where(g => g.name.StartsWith("portal")))
				Assert.True(Reachable(Find<tilemap_setup>("generator"), Hero.transform.position, portal.transform.position), "seed " + seed);
			PlayerPrefs.SetInt("magic", 60);
			Run("load generateTest", "frames 1");
			mobs60 += GameObject.FindGameObjectsWithTag("mob").Length;
			Assert.Equal(90, Find<tilemap_setup>("generator").defficulity);
		}
		Assert.Equal(0, mobs0);
		Assert.True(mobs60 > 20, "mobs at difficulty 90: " + mobs60);
		// Across ten seeds, between two and eight boss portals means that they appear about half
		// the time.
		Assert.InRange(bossPortals, 2, 8);
	}
}
