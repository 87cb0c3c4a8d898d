/*
 * Checks what the first and second program starts open and save, and that a new player gets the
 * default game options.
 */
using System.IO;
using Xunit;

[Collection("engine")]
public class StartTests
{
	[Fact]
	public void FirstStartResetsThePlayerAndOpensQuickBattleTheNextOpensTheMenu()
	{
		var data = HostRun.NewDataFolder();
		var first = HostRun.Run(data, "wait 10", "show");
		Assert.Contains("event: Quick Battle Menu ENTERED", first);
		Assert.Contains("button sp [sp]", first);
		Assert.DoesNotContain("button Back", first);
		Assert.Contains("coins: 0  level: 1", first);
		var prefs = File.ReadAllText(Path.Combine(data, "playerprefs.txt"));
		Assert.Contains("playcredits=i:10", prefs);
		Assert.Contains("basicsettings0=i:1", prefs);

		var second = HostRun.Run(data, "wait 10", "show");
		Assert.Contains("event: Main Menu ENTERED", second);
		Assert.Contains("state: MenuState", second);
		Assert.Contains("coins: 0  level: 1", second);
		Assert.DoesNotContain("Exception", first + second);
	}

	[Fact]
	public void NewPlayersOptionsAreTheDefaults()
	{
		// Constructing Game without waiting is enough for the option defaults to be read.
		new Game(HostRun.NewDataFolder()); // a program start on a new player's data: no options saved yet
		Assert.Equal(new[] { 1, 3, 1, 3 }, new[] { PlayerWrapper.getOption(GameOptions.AGAINSTAI), PlayerWrapper.getOption(GameOptions.HEALTH),
			PlayerWrapper.getOption(GameOptions.MULTIBALLS), PlayerWrapper.getOption(GameOptions.PICKUPS) });
	}
}
