/*
 * Checks world objects in the boss-scene Arena: item pickups and the gear they swap, boosts and
 * their timers, the boost spawner, portals by type, and effects, the light, and animation events.
 * Drop creates an item of a given type and value on the hero's position, so it is picked up on the
 * next frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : Play
{

	static void Drop(int type, int value)
	{
		var item = (GameObject)Object.Instantiate(Resources.Load("item"), Hero.transform.position, Quaternion.identity);
		item.GetComponent<item_info>().type = type;
		item.GetComponent<item_info>().value = value;
	}

	[Fact]
	public void GearIsSwappedAndSavedWithItsNameRisingAsJumpText()
	{
		Arena();
		// Type 0 with value 2 puts on chest 2, and the chest the hero wore before (0) is dropped
		// as an item (0, 0) about one unit away.
		Drop(0, 2);
		string screen = Run("frames 1", "show");
		Assert.Equal(2, Hero.chestID);
		Assert.Contains("chest [Untagged] (0.0, -3.0, -10.0) chest2", screen);
		var worn = Host.scene.Single(g => g.name == "item(Clone)").GetComponent<item_info>();
		Assert.Equal((0, 0), (worn.type, worn.value));
		Assert.Equal(1, Vector3.Distance(worn.transform.position, Hero.transform.position), 3);
		Assert.Equal(2, Saved("chestID"));
		Assert.Equal(1, Count("effect_puff(Clone)"));

		var text = GameObject.Find("jumpText(Clone)");
		Assert.Equal("chest2", text.GetComponent<TextMesh>().text);
		// After 250 frames the jump text has grown to about 1.25 and faded to about half alpha,
		// and it is gone by frame 510.
		Run("frames 250");
		Assert.InRange(text.transform.localScale.x, 1.2f, 1.3f);
		Assert.InRange(text.renderer.material.color.a, 0.45f, 0.55f);
		Run("frames 260");
		Assert.True(text == null);
	}

	[Fact]
	public void BoostsHealAddMagicAndSpeedUpForAWhile()
	{
		Arena();
		Hero.health = 50;
		Drop(4, 30);
		Run("frames 1");
		// Type 4 heals by its value: 50 + 30 = 80.
		Assert.Equal(80, Hero.health);
		Drop(5, 1);
		Run("frames 1");
		// Type 5 adds magic: the fresh 10 plus 1 makes 11, which is also saved.
		Assert.Equal(11, Hero.magic);
		Assert.Equal(11, Saved("magic"));
		Assert.Equal("Magic", GameObject.Find("jumpText(Clone)").GetComponent<TextMesh>().text);

		var effecter = Hero.effecter;
		Drop(6, 1);
		Drop(7, 1);
		Run("frames 1");
		// Types 6 and 7 halve the cooldown to 0.5 and double the speed to 10, and the effect's
		// particles and trail are turned on.
		Assert.Equal((0.5f, 10), (Hero.cooldown, Hero.mSpeed));
		Assert.True(effecter.GetComponent<ParticleSystem>().IsAlive());
		Assert.True(effecter.GetComponent<TrailRenderer>().enabled);
		Run("frames 750");
		// After 750 frames the boosts have worn off, back to cooldown 1 and speed 5 with the
		// effects off.
		Assert.Equal((1f, 5), (Hero.cooldown, Hero.mSpeed));
		Assert.False(effecter.GetComponent<ParticleSystem>().IsAlive());
		Assert.False(effecter.GetComponent<TrailRenderer>().enabled);
	}

	[Fact]
	public void TheSpawnerWaitsForPickupAndItsTimerBeforeTheNextBoost()
	{
		Arena(spawner: true);
		var spawner = Find<boostSpawner>("boostSpawner");
		Assert.NotNull(spawner.item);
		Assert.InRange(spawner.item.GetComponent<item_info>().type, 4, 7);
		Assert.InRange(spawner.timer, 10, 39);
		Run("frames 2500");
		Assert.Equal(1, Count("item(Clone)"));

		Hero.transform.position = spawner.transform.position;
		// The timer is in seconds at 50 frames a second; for example, a timer of 20 means 1000
		// frames, so the test checks for no item at 995 frames and for one item 10 frames later.
		int wait = (int)(spawner.timer * 50);
		Run("frames 2");
		Hero.transform.position = new Vector3(0, 0, -10);
		Run("frames " + (wait - 5));
		Assert.Equal(0, Count("item(Clone)"));
		Run("frames 10");
		Assert.Equal(1, Count("item(Clone)"));
	}

	[Fact]
	public void PortalsLoadTheLevelOrTheBossSceneOfTheirType()
	{
		for (int type = 0; type <= 4; type++)
		{
			Arena();
			var portal = (GameObject)Object.Instantiate(Resources.Load(type == 0 ? "portal" : "portalBoss"), Hero.transform.position, Quaternion.identity);
			portal.GetComponent<potal_respawn>().type = type;
			Run("frames 2");
			var boss = GameObject.Find("boss")?.GetComponent<AI_boss>();
			var loaded = boss == null ? (0, false, 0, 0) : (type, boss.ranged, boss.attackType, boss.slowness);
			// Type 0 loads a generated level, and types 1 to 4 load bosses with the ranged,
			// attackType and slowness values listed here.
			Assert.Equal(new[] { (0, false, 0, 0), (1, false, 0, 5), (2, true, 0, 5), (3, true, 1, 5), (4, true, 0, 2) }[type], loaded);
			Assert.Equal(type == 0, GameObject.Find("generator").GetComponent<tilemap_setup>() != null);
		}
	}

	[Fact]
	public void EffectsEndTheLightSwingsAndAnimationEventsSetBools()
	{
		Run("load generateTest", "frames 1");
		var effect = Spawn("effect_puff", 0, 0);
		var light = Find<Light>("light");
		float low = 5, high = 5;
		for (int frame = 0; frame < 1100; frame++)
		{
			Run("frames 1");
			// A Lerp with t set to 1 takes the new intensity and a Lerp with t 0 keeps the old
			// value, so low and high track the lowest and highest light intensity seen.
			low = Mathf.Lerp(low, light.intensity, light.intensity < low ? 1 : 0);
			high = Mathf.Lerp(high, light.intensity, light.intensity > high ? 1 : 0);
			// The puff effect still exists at frame 48 and is destroyed by frame 52.
			if (frame == 48) Assert.False(effect == null);
			if (frame == 52) Assert.True(effect == null);
		}
		// Over 1100 frames the light swings from about 0 up to about 10.
		Assert.InRange(low, -0.03f, 0);
		Assert.InRange(high, 10, 10.03f);

		foreach (var animated in new[] { Hero.gameObject, Spawn("actor_wormMan", 0, 0) })
		{
			Run("frames 1");
			// The startAnim and stopAnim messages set and clear the Animator bool they are given,
			// on both the hero and a mob.
			animated.SendMessage("startAnim", "attack2");
			Assert.True(animated.GetComponent<Animator>().GetBool("attack2"));
			animated.SendMessage("stopAnim", "attack2");
			Assert.False(animated.GetComponent<Animator>().GetBool("attack2"));
		}
	}
}
