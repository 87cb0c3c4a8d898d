/*
 * Tests the table selection screen in two ways. One test runs the host as a separate process on a
 * shared data folder. The others start the game in-process through Game and read engine objects
 * directly; these share static engine state, so the "engine" collection stops xUnit from running
 * them in parallel. Tables() puts a new player on the selection screen, Label reads a button's
 * text there, and Call reaches the carousel's private list methods by reflection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class LevelSelectionTests
{
	// One drag from right to left: the next table comes to the middle.
	static readonly string[] NextTable = { "hold 0.8 0.5", "hold 0.5 0.5", "hold 0.2 0.5", "release", "wait 1" };

	/// <summary>
	/// Flattens single strings and string arrays in order, so Steps("wait 1", NextTable) gives six
	/// steps; a part of any other type throws an InvalidCastException.
	/// </summary>
	static string[] Steps(params object[] parts) { return parts.SelectMany(p => p as string[] ?? new[] { (string)p }).ToArray(); }

	[Fact]
	public void PlayerSetsTheMatchBuysTheLockedTableAndPlaysIt()
	{
		var dir = HostRun.NewDataFolder();
		// The in-process run writes a new player's data into dir, and the 600 coins set next are
		// what the host process reads: buying the 500-coin table leaves money="100".
		new Game(dir).Wait(10); // a new player
		PlayerWrapper.setGoldCoins(600);
		// One tap on each setting button along y 0.19 moves every option one step from the
		// defaults: lives 3 to 5, the AI opponent to a human, 1 ball to 2, and pickups to OFF.
		string output = HostRun.Run(dir, Steps("wait 13", "tap 0.5 0.58", "wait 3",
			"tap 0.15 0.19", "tap 0.38 0.19", "tap 0.62 0.19", "tap 0.85 0.19", "show", NextTable, NextTable, "show",
			"tap 0.5 0.6", "wait 1", "show", "tap 0.3 0.4", "wait 4", "tap 0.2 0.2", "tap 0.8 0.2", "tap 0.2 0.8", "tap 0.8 0.8", "wait 3",
			"show", "tap 0.93 0.5", "wait 1.5", "tap 0.3 0.3", "wait 3", "show"));
		// shows[0] is what was printed before the first show; shows[n] holds the output from the
		// nth show up to the next one.
		var shows = output.Split("> show");
		Assert.Contains("rewardAmount=\"9\"", shows[1]); // 5 lives, human, 2 balls, pickups OFF
		Assert.Contains("lives=\"5\"", shows[1]);
		Assert.Contains("multiballs=\"2\"", shows[1]);
		Assert.Contains("pickups=\"OFF\"", shows[1]);
		Assert.Contains("button Locked [lock] at 0.50 0.60 Price=\"500\"", shows[2]);
		Assert.Contains("text=\"Fortress\"", shows[3]);
		Assert.DoesNotContain("button Locked", shows[3]);
		Assert.Contains("money=\"100\"", shows[3]);
		Assert.Contains("event: Multi Battle STARTED", shows[3]);
		Assert.Contains("state: GameState", shows[4]);
		Assert.Contains("health P1 5 P2 5", shows[4]);
		Assert.Contains("state: LevelState", shows[5]);
		Assert.DoesNotContain("Exception", output);

		// A second start on the same folder: the purchase and the chosen lives were saved, so
		// after the same two drags Fortress is no longer in the middle.
		output = HostRun.Run(dir, Steps("wait 13", "tap 0.5 0.58", "wait 3", NextTable, NextTable, "show"));
		Assert.Contains("text=\"Twins Peak\"", output); // the bought table moved up among the unlocked ones
		Assert.DoesNotContain("button Locked", output);
		Assert.Contains("lives=\"5\"", output);
		Assert.Contains("coins: 100 ", output);
	}

	// A new player on the table selection screen (premade tables).
	static Game Tables()
	{
		var game = new Game(HostRun.NewDataFolder());
		game.Wait(10);
		StateManager.instance.SetState(typeof(LevelState), "PLAY");
		game.Wait(3);
		return game;
	}

	static string Label(string button)
	{
		var ui = (StateUI)GameObject.Find("LevelState").GetComponent(typeof(StateUI));
		return ((TextMesh)ui.getButton(button).GetComponentInChildren(typeof(TextMesh))).text;
	}

	[Fact]
	public void UnlockedTablesComeFirstThenTheLockedOnes()
	{
		Tables();
		var carousel = (LevelCarousel)GameObject.Find("LevelState/LevelCarousel").GetComponent(typeof(LevelCarousel));
		// listUnlockedLevels is private and returns a UnityScript array, which ToBuiltin turns
		// into string[].
		string[] Unlocked() { return (string[])((UnityScript.Lang.Array)Call(carousel, "listUnlockedLevels", carousel.levelList)).ToBuiltin(typeof(string)); }
		Assert.Equal(new[] { "Arena", "Twins" }, Unlocked());
		Assert.Equal(new[] { "Fortress" }, (string[])Call(carousel, "listLockedLevels", Unlocked()));
		// Table id 12 is Fortress: unlocking it puts it in the unlocked list between Arena and
		// Twins and empties the locked list.
		PlayerWrapper.addUnlockedLevel(12);
		Assert.Equal(new[] { "Arena", "Fortress", "Twins" }, Unlocked());
		Assert.Empty((string[])Call(carousel, "listLockedLevels", Unlocked()));
		carousel.levelList = new[] { "Arena", "Fortress" }; // Twins is bundled but not on the list
		Assert.Equal(new[] { "Arena", "Fortress" }, Unlocked());
	}

	[Fact]
	public void RemoveTakesTheShownTableWhenThereAreMoreTablesThanTheCarouselHolds()
	{
		var game = Tables();
		for (int i = 0; i < 22; i++) PlayerWrapper.saveLevel((2100 + i).ToString(), "name T" + i + "\nid " + (2100 + i) + "\ntheme default\nprice 0\n");
		game.Tap(0.7f, 0.85f); // the user tables
		game.Wait(5);
		foreach (var step in NextTable) game.Run(step);
		for (int n = 0; n < 2; n++)
		{
			// A middle table named T5 gives 2100 + 5 = 2105.
			string shown = (2100 + int.Parse(Label("LevelName").Substring(1))).ToString(); // the id of the table in the middle
			foreach (var step in new[] { "hold 0.38 0.07", "wait 0.1", "release", "wait 1", "tap 0.3 0.45", "wait 4" }) game.Run(step); // Remove, OK
			Assert.DoesNotContain(shown, PlayerWrapper.getLevelsKeyArray());
		}
	}

	static object Call(object target, string method, object arg)
	{
		// GetMethod returns null for a misspelt name, so the call then fails with a
		// NullReferenceException; an exception thrown inside the method comes back wrapped in a
		// TargetInvocationException.
		return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, new[] { arg });
	}

	[Fact]
	public void LockedTableRefusedOneCoinShortBoughtWithTheExactPrice()
	{
		var game = Tables();
		foreach (var step in Steps(NextTable, NextTable)) game.Run(step);
		Assert.Equal("Fortress", Label("LevelName"));
		PlayerWrapper.setGoldCoins(499);
		game.Tap(0.5f, 0.6f);
		game.Wait(1);
		Assert.Equal(499, PlayerWrapper.getGoldCoins());
		Assert.False(PlayerWrapper.isUnlockedLevel(12));
		Assert.Contains("button Locked", game.Show());
		Assert.Equal(0, PlayerWrapper.getStatistic(GameStatistics.TABLES_UNLOCKED));

		// Exactly 500 buys the table and spends all of it, so the price check accepts equality.
		PlayerWrapper.setGoldCoins(500);
		game.Tap(0.5f, 0.6f);
		game.Wait(1);
		Assert.Equal(0, PlayerWrapper.getGoldCoins());
		Assert.True(PlayerWrapper.isUnlockedLevel(12));
		Assert.DoesNotContain("button Locked", game.Show());
		Assert.Equal("0", Label("Xp"));
		Assert.Equal(1, PlayerWrapper.getStatistic(GameStatistics.TABLES_UNLOCKED));
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void SettingsCycleAndTheRewardFollows()
	{
		var game = Tables();
		// Taps the settings-row button at x count times and, after each tap, records the label and
		// the saved option as "label/option", so display and storage are checked together.
		List<string> Taps(float x, int count, string label, GameOptions option)
		{
			var seen = new List<string>();
			for (int i = 0; i < count; i++) { game.Tap(x, 0.19f); seen.Add(Label(label) + "/" + PlayerWrapper.getOption(option)); }
			return seen;
		}
		// Each list ends back at the default (HEALTH 3, MULTIBALLS 1, PICKUPS 3), which shows the
		// values wrap around.
		Assert.Equal(new[] { "5/5", "10/10", "3/3" }, Taps(0.15f, 3, "Lives", GameOptions.HEALTH));
		Assert.Equal(new[] { "2/2", "3/3", "4/4", "5/5", "1/1" }, Taps(0.62f, 5, "Multiballs", GameOptions.MULTIBALLS));
		Assert.Equal(new[] { "OFF/0", "MIN/1", "MED/2", "MAX/3" }, Taps(0.85f, 4, "Pickups", GameOptions.PICKUPS));
		Assert.Equal("12", Label("RewardAmount"));
		game.Tap(0.38f, 0.19f);
		Assert.Equal(0, PlayerWrapper.getOption(GameOptions.AGAINSTAI));
		Assert.Equal("6", Label("RewardAmount")); // against a human: half
		game.Tap(0.38f, 0.19f);
		Assert.Equal(1, PlayerWrapper.getOption(GameOptions.AGAINSTAI));
		Assert.Equal("12", Label("RewardAmount"));
	}
}
