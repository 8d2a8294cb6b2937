/*
 * Calls the hero's dmgAddings and the path node's Hvalue directly on spawned objects to check
 * their values.
 */
using UnityEngine;
using Xunit;

public class RulesTests : Play
{
	static actor_topMovement Mage() => Spawn("actor_mage", 0, 0).GetComponent<actor_topMovement>();

	[Fact]
	public void GearGivesElementBonusesAndTheGlovesPickTheElement()
	{
		Run("load bossScene");
		var hero = Mage();
		// With all four gear slots set to 2, fire gets 9 and the other elements get 0.
		hero.chestID = hero.capeID = hero.hatID = hero.glovesID = 2;
		hero.dmgAddings();
		Assert.Equal((9, 0, 0, 0, 2), (hero.fireDmg, hero.frostDmg, hero.poisonDmg, hero.arcaneDmg, hero.magicType));
		hero.chestID = 1; hero.capeID = 3; hero.hatID = 0; hero.glovesID = 7;
		hero.dmgAddings();
		Assert.Equal((0, 1, 2, 1, 7), (hero.fireDmg, hero.frostDmg, hero.poisonDmg, hero.arcaneDmg, hero.magicType));
	}

	[Fact]
	public void HvalueIsTheManhattanDistance()
	{
		Run("load bossScene");
		var a = Spawn("blockEmpty", 0, 0);
		var b = Spawn("blockEmpty", 0, 0);
		a.GetComponent<node>().x = 2; a.GetComponent<node>().y = 3;
		b.GetComponent<node>().x = 5; b.GetComponent<node>().y = 1;
		// From (2,3) to (5,1): |2-5| + |3-1| = 3 + 2 = 5.
		a.GetComponent<node>().Hvalue(b);
		Assert.Equal(5, a.GetComponent<node>().H);
	}
}
