/*
 * Checks the main menu and the how-to-play pages by clicking their GUI buttons and finding the
 * objects each scene creates.
 */
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void MainMenuButtonsLoadTheirScenesAndOneMusicObjectLivesOn()
	{
		string menu = Run("load mainmenu", "frames 1", "show");
		Assert.Contains("gui Button START\ngui Button HOW TO PLAY\ngui Button QUIT\n", menu.Replace("\r", ""));
		Assert.Contains("gui Label Made by:", menu);
		Assert.Contains("gui Label Music by:", menu);

		Run("click START", "frames 2");
		Assert.NotNull(GameObject.Find("generator"));
		Assert.NotNull(GameObject.Find("bgMusic"));
		Run("click menu", "frames 3");
		// Going back to the menu must leave exactly one music object, even after a second round
		// trip.
		Assert.Single(GameObject.FindGameObjectsWithTag("bgmusic"));
		Run("click START", "frames 2", "click menu", "frames 3");
		Assert.Single(GameObject.FindGameObjectsWithTag("bgmusic"));

		Run("click HOW TO PLAY", "frames 2");
		Assert.NotNull(GameObject.Find("howtoplay"));
		Run("load mainmenu", "click QUIT", "frames 2");
		// QUIT sets Host.quit and does not leave the program.
		Assert.True(Host.quit);
	}

	[Fact]
	public void HowToPlayShowsTwoPagesThenReturnsToTheMenu()
	{
		Assert.Contains("howtoplay [Untagged] (0.0, 0.0, 0.0) explanation1", Run("load howtoplay", "frames 2", "show"));
		// The first click turns to the second page, and the next click returns to the menu.
		Assert.Contains("explanation2", Run("click ", "frames 2", "show"));
		Run("click ", "frames 3");
		Assert.NotNull(GameObject.Find("menu"));
		Assert.Null(GameObject.Find("howtoplay"));
	}
}
