/*
 * Checks the hero controller: loading saved gear and magic, walking after a touch and the camera
 * that follows, fire mode and its cooldown, which spell magicType picks, spell damage, walls and
 * lifetime, the HUD, and death. Most tests use Arena, a boss scene with the boss, items and
 * spawner removed, where the hero stands at (0, -3, -10).
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HeroTests : Play
{

	[Fact]
	public void SavedGearAndMagicAreReadWhenTheLevelStarts()
	{
		PlayerPrefs.SetInt("magic", 5);
		PlayerPrefs.SetInt("points", 3);
		PlayerPrefs.SetInt("chestID", 1);
		PlayerPrefs.SetInt("capeID", 2);
		PlayerPrefs.SetInt("hatID", 3);
		PlayerPrefs.SetInt("glovesID", 1);
		string screen = Run("load bossScene", "frames 1", "show");
		// A saved magic of 5 comes back as 10, both in the field and on disk, while the saved
		// points are kept as they are.
		Assert.Equal((10, 3), (Hero.magic, Hero.points));
		Assert.Equal(10, Saved("magic"));
		// Each saved gear id shows up as the sprite name on its body part, and the gloves id is
		// used on both hands.
		foreach (string part in new[] { "chest [Untagged] (0.0, -3.0, -10.0) chest1", "cape [Untagged] (0.0, -3.0, -10.0) cape2", "head [Untagged] (0.0, -3.0, -10.0) hat3", "hand1 [Untagged] (0.0, -3.0, -10.0) gloves1", "hand2 [Untagged] (0.0, -3.0, -10.0) gloves1" })
			Assert.Contains(part, screen);
		// Here magicType equals glovesID, and RulesTests shows the same with gloves 2 and 7.
		Assert.Equal((4, 1, 0, 2, 1), (Hero.poisonDmg, Hero.fireDmg, Hero.frostDmg, Hero.arcaneDmg, Hero.magicType));
	}

	[Fact]
	public void TheHeroWalksTowardTheFingerAndStopsWhenItIsLifted()
	{
		Arena();
		// The touch is followed by 11 frames, after which the hero moves right at speed 5 with no
		// vertical speed.
		Run("frames 100", "touch 640 240", "frames 11");
		var hero = Hero;
		Assert.Equal(5, hero.GetComponent<Rigidbody2D>().velocity.x, 1);
		Assert.Equal(0, hero.GetComponent<Rigidbody2D>().velocity.y, 1);
		Assert.InRange(hero.transform.position.x, 0.85f, 0.95f); // the first step still goes up, before the turn
		Assert.True(hero.animer.GetBool("walk"));
		float cameraX = GameObject.Find("Main Camera").transform.position.x;
		// The camera lags behind the hero and is still between 0.1 and 0.9 at this point.
		Assert.InRange(cameraX, 0.1f, 0.9f);

		// The hero stops two frames after the release, while the camera keeps moving after it.
		Run("release", "frames 2");
		Vector3 stopped = hero.transform.position;
		Run("frames 20");
		Assert.Equal(stopped, hero.transform.position);
		Assert.False(hero.animer.GetBool("walk"));
		Assert.True(GameObject.Find("Main Camera").transform.position.x > cameraX);
	}

	[Fact]
	public void FireModeStopsTheHeroAndFiresOnceEachCooldown()
	{
		Arena();
		Run("click fireMode", "frames 1");
		Assert.True(Hero.fireMode);
		// At 50 frames a second, as the spawner test assumes, 76 frames is about 1.5 s; with the
		// default cooldown of 1 that allows a shot at once and one more, two in all, counted
		// either as a projectile or as its explosion.
		Run("touch 400 400", "frames 1", "frames 75");
		Assert.Equal(new Vector2(0, 0), Hero.GetComponent<Rigidbody2D>().velocity);
		Assert.Equal(new Vector3(0, -3, -10), Hero.transform.position);
		Assert.Equal(2, Count("frostProjectile(Clone)") + Count("effect_explosionGood(Clone)"));
		Run("release", "frames 1", "click fireMode", "frames 1");
		Assert.False(Hero.fireMode);
	}

	[Fact]
	public void TheGlovesPickTheSpell()
	{
		Arena();
		// magicType 0 to 4 maps to frost, poison, fire, arcane and arcane.
		string[] spells = { "frostProjectile(Clone)", "poisonProjectile(Clone)", "fireProjectile(Clone)", "arcaneProjectile(Clone)", "arcaneProjectile(Clone)" };
		for (int magicType = 0; magicType < spells.Length; magicType++)
		{
			Hero.magicType = magicType;
			Hero.fireProjectile();
			// The last object in Host.scene is the projectile that was just fired.
			Assert.Equal(spells[magicType], Host.scene.Last().name);
		}
	}

	[Fact]
	public void SpellsWoundMobsAndBossesExplodeOnWallsAndEndAfterTheirLifetime()
	{
		Arena();
		var hero = Hero;
		// Gloves 2 give magicType 2, so this hero fires fire spells.
		hero.glovesID = 2;
		hero.dmgAddings();
		// The mob stands two units above the hero, in the direction the first shot travels.
		var mob = Spawn("actor_toughuk", 0, -1).GetComponent<AI_meleeMob>();
		Run("frames 1");
		hero.fireProjectile();
		Run("frames 15");
		Assert.InRange(mob.health, 100 - 12, 100 - 3); // magic 10 + fire 3
		Assert.True(mob.inChase);
		Assert.Equal(0, Count("fireProjectile(Clone)"));
		Object.Destroy(mob.gameObject);

		// A wall above the hero makes the next shot explode as a good explosion and not reach its
		// lifetime.
		Spawn("blockSolid", 0, 2);
		hero.fireProjectile();
		Run("frames 60");
		Assert.Equal(0, Count("fireProjectile(Clone)"));
		Assert.Equal(1, Count("effect_explosionGood(Clone)"));

		// A shot with nothing to hit still exists after 249 frames and is gone by 251, so its
		// lifetime is about 250 frames.
		Spawn("fireProjectile", 100, 100).GetComponent<pjctl_system>().player = hero.gameObject;
		Run("frames 249");
		Assert.Equal(1, Count("fireProjectile(Clone)"));
		Run("frames 2");
		Assert.Equal(0, Count("fireProjectile(Clone)"));

		Run("load bossScene", "frames 1");
		GameObject.Find("boss").transform.position = new Vector3(0, 0, -10);
		Hero.fireProjectile();
		Run("frames 20");
		Assert.InRange(Find<AI_boss>("boss").health, 100 - 14, 100 - 3); // magic 10 + frost 5
	}

	[Fact]
	public void TheHudShowsHealthAndMagicAndItsMenuButtonLoadsTheMenu()
	{
		Arena();
		// A health of 150 is shown on the HUD as 100.
		Hero.health = 150;
		string hud = Run("frames 1", "show");
		Assert.Contains("gui Box heart\ngui Box 100\ngui Box magic\ngui Box 10\ngui Button menu\n", hud.Replace("\r", ""));
		Run("click menu", "frames 2");
		Assert.NotNull(GameObject.Find("menu"));
	}

	[Fact]
	public void AtZeroHealthTheHeroDiesToTheDeathScreenAndSavedGearIsReset()
	{
		PlayerPrefs.SetInt("glovesID", 3);
		PlayerPrefs.SetInt("magic", 30);
		Arena();
		Hero.health = 0;
		string screen = Run("frames 2", "show");
		Assert.Null(GameObject.FindGameObjectWithTag("Player"));
		Assert.Contains("gui Label Game Over\ngui Button restart\ngui Button menu\n", screen.Replace("\r", ""));
		Assert.Equal(1, Count("deader(Clone)"));
		Assert.Equal(1, Count("effect_explosionDeath(Clone)"));
		// Death writes glovesID 0 and magic 10 to disk, replacing the saved 3 and 30.
		Assert.Equal((0, 10), (Saved("glovesID"), Saved("magic")));

		Run("click restart", "frames 2");
		Assert.NotNull(GameObject.Find("generator").GetComponent<tilemap_setup>());
		// A negative health also kills the hero, and the death screen's menu button then loads the
		// menu.
		Hero.health = -5;
		Run("frames 2", "click menu", "frames 2");
		Assert.NotNull(GameObject.Find("menu"));
	}
}
