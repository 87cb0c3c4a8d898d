/*
 * Tests the missions screen and the scoring done by MissionState.rankMission. One test plays a
 * whole mission in a host process and reads the saved stars back in-process. The others use
 * OnMissionsScreen to reach the screen in-process, with an optional hook that runs before the
 * screen opens. They then call rankMission directly and check stars, play counts and the saved
 * played table.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class MissionTests
{
	[Fact]
	public void SoloMissionPlayedToTheTimeOutSavesStarsAndCoins()
	{
		var dir = HostRun.NewDataFolder();
		HostRun.Run(dir, "wait 10");
		var shows = HostRun.Run(dir, "wait 12", "tap 0.5 0.7", "wait 5", "show", "tap 0.3 0.4", "wait 4", "tap 0.2 0.2", "tap 0.8 0.2",
			"wait 36", "show", "tap 0.5 0.42", "wait 8", "show").Split("> show");
		// the survive mission is won at the time-out with one health left after two goals (1 star, 3 coins); a lost mission gives 1 coin
		string played = Regex.Match(shows[1], "type2 \\[stype2\\].* text=\"(.*)\"").Groups[1].Value;
		bool survived = played == "Hold the Line";
		Assert.Contains(survived ? "Mission Accomplished" : "Mission Failed", shows[2]);
		Assert.Contains("button Accept", shows[2]);
		Assert.Contains("state: MissionState", shows[3]);
		Assert.Contains(survived ? "Count=\"Mission  2\"" : "Count=\"Mission  1\"", shows[3]);
		Assert.Contains(survived ? "coins: 3" : "coins: 1", shows[3]);
		// Resets the in-process engine onto the folder the host wrote, so the star count read next
		// is the saved one.
		Engine.Reset(dir);
		Assert.Equal(survived ? 1 : 0, PlayerWrapper.getCurrentStars());
	}

	/// <summary>A second program start on a new player's data folder, on the missions screen (something may be set first).</summary>
	static (Game, MissionState) OnMissionsScreen(System.Action first = null)
	{
		// The first Game creates the player; the second is the start under test. first runs after
		// the menu wait but before the tap, so its changes are in place when the missions screen
		// opens.
		var dir = HostRun.NewDataFolder();
		new Game(dir).Wait(10);
		var game = new Game(dir);
		game.Wait(12);
		first?.Invoke();
		game.Tap(0.5f, 0.7f);
		game.Wait(5);
		return (game, GameObject.Find("MissionState").GetComponent<MissionState>());
	}

	[Fact]
	public void WithoutJackpotsTheScreenStillOffersItsMissions()
	{
		var (game, _) = OnMissionsScreen(() =>
		{
			var missions = GameObject.Find("MissionState").GetComponent<MissionState>();
			missions.SPJPmissions = new Mission[0];
			missions.MPJPmissions = new Mission[0];
		});
		Assert.Contains("button type1 [stype1]", game.Show());
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void RankMissionGivesStarsByTheThresholdsOfEachRankingSystem()
	{
		var (game, missions) = OnMissionsScreen();
		game.Tap(0.3f, 0.52f);
		var options = GameState.instance.getOptions();
		int Stars(RSystemType system, bool win, float time, int p1, int p2)
		{
			options.rankingSystem = new RankingSystem { rsystem = system, stars2 = 2, stars3 = 4 };
			missions.rankMission(win, time, p1, p2);
			return (int)TempData.getItem("starstoadd");
		}
		// With thresholds 2 and 4: time 4 reaches 4 for 3 stars, 3.9 and 2 reach 2 for 2 stars,
		// and 1.9 gives 1.
		Assert.Equal(new[] { 3, 2, 2, 1 }, new[] { 4, 3.9f, 2, 1.9f }.Select(time => Stars(RSystemType.TimeLeft, true, time, 0, 0)));
		Assert.Equal(new[] { 3, 2, 1 }, new[] { 4, 2, 1 }.Select(p1 => Stars(RSystemType.HealthLeft, true, 99, p1, 9)));
		// The results match p1 + p2 against the thresholds: 3+1=4 gives 3 stars, 1+1=2 gives 2,
		// 0+1=1 gives 1.
		Assert.Equal(new[] { 3, 2, 1 }, new[] { 3, 1, 0 }.Select(p1 => Stars(RSystemType.TotalHealthLeft, true, 0, p1, 1)));
		Assert.Equal(0, Stars(RSystemType.TimeLeft, false, 99, 9, 9));
		// Each call adds its stars to the saved total: (3+2+2+1) + (3+2+1) + (3+2+1) + 0 = 20.
		Assert.Equal(20, PlayerWrapper.getCurrentStars());
	}

	[Fact]
	public void AMissionCountsSixPlaysOnItsFirstPlayThenOneMore()
	{
		var (game, missions) = OnMissionsScreen();
		game.Tap(0.7f, 0.52f);
		var mission = missions.MPmissions.Single(m => m.options == GameState.instance.getOptions());
		missions.rankMission(false, 0, 3, 3);
		// The first ranking sets the count to 6, the second adds one, and the saved table matches.
		Assert.Equal(6, mission.options.played);
		missions.rankMission(false, 0, 3, 3);
		Assert.Equal(7, mission.options.played);
		Assert.Equal(7, PlayerWrapper.getMissionsPlayed()[mission.id.ToString()]);
	}

	[Fact]
	public void AJackpotCountsThreePlaysAndEmptiesTheStarMeter()
	{
		var (game, missions) = OnMissionsScreen(() => PlayerWrapper.setCurrentStars(99));
		game.Tap(0.3f, 0.52f);
		Assert.True(Scoring.instance.jackpot);
		Assert.All(((starbar)Object.FindObjectsOfType(typeof(starbar))[0]).stars, star => Assert.True(star.enabled)); // the saved full meter, on the first visit after a start
		var jackpot = missions.SPJPmissions.Single(m => m.options == GameState.instance.getOptions());
		missions.rankMission(false, 0, 3, 3);
		// A jackpot counts as 3 plays, empties the star meter and clears the jp flag.
		Assert.Equal(3, jackpot.options.played);
		Assert.Equal(0, PlayerWrapper.getCurrentStars());
		Assert.Equal(false, TempData.getItem("jp"));
		missions.rankMission(false, 0, 3, 3);
		Assert.Equal(4, PlayerWrapper.getMissionsPlayed()[jackpot.id.ToString()]);
	}

	[Fact]
	public void SyncingThePlayedTableKeepsTheLargerCount()
	{
		MissionState missions = null;
		Mission saved = null, counted = null;
		OnMissionsScreen(() =>
		{
			missions = GameObject.Find("MissionState").GetComponent<MissionState>();
			saved = missions.SPmissions[0];
			counted = missions.SPmissions[1];
			counted.options.played = 6;
			var table = PlayerWrapper.getMissionsPlayed();
			table[saved.id.ToString()] = 9;
			table[counted.id.ToString()] = 2;
			PlayerWrapper.setMissionsPlayed(table);
		});
		// On opening, each mission and the saved table take the larger count (9 from the table, 6
		// from the mission), and a mission missing from the table is entered with 0.
		Assert.Equal(9, saved.options.played);
		Assert.Equal(6, PlayerWrapper.getMissionsPlayed()[counted.id.ToString()]);
		Assert.Equal(0, PlayerWrapper.getMissionsPlayed()[missions.MPJPmissions[0].id.ToString()]);
	}
}
