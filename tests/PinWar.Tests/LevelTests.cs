using System.Globalization;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class LevelTests
{
	// A table of the host's level prefab put on the scene from a bundled file or a saved user table.
	static Level Table(Game game, string file, int id = -1)
	{
		var level = ((GameObject)Object.Instantiate(game.scene.levelPrefab)).GetComponent<Level>();
		level.fileName = file;
		level.setID(id);
		level.LoadAndInit(id > 0);
		return level;
	}

	[Fact]
	public void TablePutOnAgainKeepsItsFlippersAndOnlyItsOwnCoinSpawner()
	{
		var game = new Game(HostRun.NewDataFolder());
		var arena = Table(game, "Arena");
		var twins = Table(game, "Twins");
		Assert.Equal(1, twins.spawnCoins(5, true));
		twins.init(); // the same elements again, in the same frame
		Assert.Equal(1, twins.spawnCoins(5, true));
		game.Frame();
		Assert.True(arena.transform.Find("Elements/CoinSpawner"));
		Assert.Equal(4, twins.transform.Find("Elements").GetComponentsInChildren(typeof(FlipperLogic)).Length);
	}

	[Fact]
	public void TableLoadsAndSavesWithDotsOnACommaDecimalDevice()
	{
		var game = new Game(HostRun.NewDataFolder());
		PlayerWrapper.saveLevel("2100", "name T\nid 2100\ntheme default\nprice 0\nelement Bumper 0.5 -1.25 90.5 0\n");
		var culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			var level = Table(game, "2100", 2100);
			var bumper = (Element)level.elements[0];
			Assert.Equal((0.5f, -1.25f, 90.5f), (bumper.position.x, bumper.position.y, bumper.rotation));
			level.Save();
			Assert.EndsWith("element Bumper 0.5 -1.25 90.5 0\n", PlayerWrapper.loadLevel("2100"));
		}
		finally { CultureInfo.CurrentCulture = culture; }
	}
}
