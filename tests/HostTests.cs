/*
 * Runs the game through the host end to end: booting lands on the main menu, a new game shows
 * section 1 with its active links, and six taps with pop-up closes finish character creation so
 * the road link opens section 2. A second Host.Run over the same directory reads commands from a
 * string, returns 0 after quit and starts again at the main menu.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class HostTests
{
	[Fact]
	public void StartGoesToTheMainMenuAndALinkTurnsToTheNextSection()
	{
		string dir = TestGame.Fresh();
		TestGame.Boot();
		Assert.Contains("scene: mainMenu", TestGame.Commands("show"));

		string first = TestGame.Commands("scene newGame", "show");
		Assert.Contains("page 1 of", first);
		Assert.Contains("(section 1)", first);
		Assert.Contains("[Roll your skill] (active: tap Autoplay_activeLink 0)", first);

		// Roll the three scores and take the three marks; each closes with the popup's first button.
		for (int i = 0; i < 6; i++) Assert.DoesNotContain("error", TestGame.Commands("tap Autoplay_activeLink 0", "tap popupButton0"));
		Assert.Contains("(section 2)", TestGame.Commands(TestGame.ActiveLink("set out on the road"), "show"));
		Assert.Empty(Engine.errors);

		StringWriter output = new StringWriter();
		Assert.Equal(0, Host.Run(new StringReader("show\nquit\n"), output, dir));
		Assert.Contains("scene: mainMenu", output.ToString());
	}
}
