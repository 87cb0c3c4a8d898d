/*
 * Checks how a battle ends and what it pays. One test plays a quick battle against the A.I. to its
 * end, then starts the program again on the same data folder to read the saved coins and
 * statistics. The other tests set health, options and temp data straight on the shared singletons
 * and call the scoring, reward and level-up methods. Every test first creates a new Game on a
 * fresh data folder, because Scoring.instance, GameState.instance, PlayerWrapper and TempData are
 * reached statically. SoloBattle supplies the scripted input that opens a battle, and Start
 * supplies a Scoring with chosen healths.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit runs the tests of one collection one at a time, and the tests here share static engine
/// state and the Engine.errors count.
/// </summary>
[Collection("engine")]
public class BattleEndTests
{
	/// <summary>
	/// As the pause test in BattleTests shows, these steps open the quick battle against the A.I.
	/// Then come the two start taps at height 0.2, which are the bottom player's (P1's), and after
	/// them the ball is served.
	/// </summary>
	static Game SoloBattle(string dir)
	{
		var game = new Game(dir);
		foreach (var step in new[] { "wait 12", "tap 0.5 0.6", "wait 4", "tap 0.2 0.2", "tap 0.8 0.2", "wait 3" }) game.Run(step);
		return game;
	}

	[Fact]
	public void ABattlePlayedToItsEndThroughGoalsShowsTheWinnerSavesCoinsAndStatisticsAndOffersRestartAndQuit()
	{
		var dir = HostRun.NewDataFolder();
		var game = SoloBattle(dir);
		game.Wait(55); // on the first table the serves get past one side's flippers and then the other's, the player's first
		var shown = game.Show();
		// P1 is at 0 while P2 keeps 1, so the player lost; the "You lost" text and the 1 coin
		// below agree with this.
		Assert.Contains("battle: health P1 0 P2 1", shown);
		Assert.Contains("text CoolText(Clone)=\"You lost\"", shown);
		Assert.Contains("text LevelText=\"Level 1\"", shown);
		Assert.Contains("button Restart [restart]", shown);
		Assert.Contains("button Quit [Quit]", shown);
		Assert.Equal(0, Engine.errors);

		new Game(dir); // the program starts again on the same data
		Assert.Equal(1, PlayerWrapper.getGoldCoins()); // a battle lost to the A.I. gives 1 coin
		Assert.Equal(10, PlayerWrapper.getLevelProgression());
		// The statistics are listed in this order: games, battles and single-player battles
		// played, then single-player battles won and multiplayer battles played. One lost solo
		// battle therefore reads 1, 1, 1, 0, 0.
		Assert.Equal(new[] { 1, 1, 1, 0, 0 }, new[] { GameStatistics.GAMES_PLAYED, GameStatistics.BATTLES_PLAYED, GameStatistics.SP_BATTLES_PLAYED,
			GameStatistics.SP_BATTLES_WON, GameStatistics.MP_BATTLES_PLAYED }.Select(PlayerWrapper.getStatistic));
	}

	[Fact]
	public void AMissionsEnergyLightsTakeTheirMedalColoursAndARefillGivesEachSideItsOwnFullHealth()
	{
		var dir = HostRun.NewDataFolder();
		new Game(dir).Wait(10);
		var game = new Game(dir);
		foreach (var step in new[] { "wait 12", "tap 0.5 0.7", "wait 5" }) game.Run(step);
		var missions = (MissionState)GameObject.Find("MissionState").GetComponent(typeof(MissionState));
		var hold = missions.SPmissions.Single(m => m.name == "Hold the Line").options; // health left: bronze, silver, gold
		hold.P2_health = 5;
		// Every single-player mission gets these options, so whichever mission the tap at 0.3 0.4
		// starts plays with P2 at 5.
		foreach (var mission in missions.SPmissions) mission.options = hold;
		foreach (var step in new[] { "tap 0.3 0.4", "wait 4", "tap 0.2 0.2", "tap 0.8 0.2", "wait 3" }) game.Run(step);
		var hud = GameHud.instance;
		var light = hud.energyBarP1[0];
		// The first three lights of P1's energy bar are expected to take the bronze, silver and
		// gold colours.
		Assert.Equal(new[] { light.bronzeColor, light.silverColor, light.goldColor }.Select(c => c.ToString()),
			hud.energyBarP1.Take(3).Select(l => l.renderer.material.color.ToString()));
		Scoring.instance.P2_health = 1;
		// With P2 left at 1, a refill brings it back to 5, the P2_health that the mission options
		// gave it.
		hud.RefillEnergy(1);
		Assert.Equal(5, Scoring.instance.P2_health);
	}

	[Theory]
	[InlineData(false, 0, true, 0, 3, true)]
	[InlineData(false, 0, true, 3, 0, true)]
	[InlineData(false, 0, true, 3, 3, false)]
	[InlineData(false, 0, false, 0, 3, false)] // scoring off (the editor's test run): never over
	[InlineData(true, 3, false, 3, 0, true)]   // a mission ignores scoringEnabled
	[InlineData(true, 3, true, 0, 3, true)]
	[InlineData(true, 3, true, 1, 1, false)]
	[InlineData(true, -1, true, 3, 0, false)]  // a mission opponent without health cannot lose
	[InlineData(true, -1, true, 0, 3, true)]
	public void TheGameIsOverWhenASideThatCanLoseHasNoHealthLeft(bool mission, int p2Max, bool scoring, int p1, int p2, bool over)
	{
		// In these rows, turning scoring off outside a mission means the game never ends. With
		// p2Max -1, P2 at 0 does not end the game, while P1 at 0 still does.
		var score = Start(mission, p2Max, p1, p2);
		score.scoringEnabled = scoring;
		Assert.Equal(over, score.GameIsOver());
	}

	[Theory]
	[InlineData(false, false, false, 3, 1, "P1")]
	[InlineData(false, false, false, 1, 3, "P2")]
	[InlineData(false, false, false, 2, 2, "P2")]
	[InlineData(true, false, true, 3, 0, "Mission Accomplished")]
	[InlineData(true, false, true, 0, 3, "Mission Failed")]
	[InlineData(true, true, true, 3, 3, "Mission Failed")]       // time ran out where time loses
	[InlineData(true, true, false, 3, 3, "Mission Accomplished")] // survived until the time ran out
	public void TheWinnerIsTheHealthierSideOrTheMissionsResult(bool mission, bool timeout, bool loseWithTime, int p1, int p2, string winner)
	{
		// Outside a mission the healthier side wins, and a tie (2, 2) goes to P2. In a mission the
		// result is a phrase, and a timeout fails the mission only when loseWithTime is set.
		var score = Start(mission, 3, p1, p2);
		score.timeout = timeout;
		score.loseWithTime = loseWithTime;
		Assert.Equal(winner, score.WhoWon());
	}

	/// <summary>
	/// Starts a fresh game, gives P1 a full health of 3 through the option and p1health, and gives
	/// P2 p2Max. The mission flag is set on GameState and Scoring alike before the current healths
	/// are written.
	/// </summary>
	static Scoring Start(bool mission, int p2Max, int p1, int p2)
	{
		new Game(HostRun.NewDataFolder());
		PlayerWrapper.setOption(GameOptions.HEALTH, 3);
		TempData.setItem("p1health", 3);
		TempData.setItem("p2health", p2Max);
		GameState.instance.isMission = Scoring.instance.mission = mission;
		Scoring.instance.P1_health = p1;
		Scoring.instance.P2_health = p2;
		return Scoring.instance;
	}

	[Fact]
	public void HealthLeftIsTheWeakerSidesShareOfItsOwnFullHealth()
	{
		var score = Start(false, 0, 5, 1);
		// The option is raised to 5 only after Start, so the expected 0.2 (P2's 1 of 5) relies on
		// the full health being read when HealthLeft is called.
		PlayerWrapper.setOption(GameOptions.HEALTH, 5);
		Assert.Equal(0.2f, score.HealthLeft(), 3);
		score = Start(true, 10, 3, 5); // P1 full of 3, P2 5 of its mission's 10
		Assert.Equal(0.5f, score.HealthLeft(), 3);
	}

	[Fact]
	public void TheAIsDifficultyRisesWhenThePlayerIsHitFallsWhenTheAIIsHitAndStaysWithin0To10()
	{
		SoloBattle(HostRun.NewDataFolder());
		var state = GameState.instance;
		Scoring.instance.TakeDamage(PlayerType.P2, Vector3.zero);
		Assert.Equal(10, state.currentAIdifficulty); // the first game is played at the hardest
		// After this the game no longer counts as the first one. Each of the 24 hits (4 health
		// pairs, 2 sides, 3 starting levels) may only raise the level when P1 is hit and only
		// lower it when P2 is hit.
		PlayerWrapper.setStatistic(GameStatistics.GAMES_PLAYED, 1);
		foreach (var (p1, p2) in new[] { (5, 5), (2, 5), (2, 1), (5, 1) })
			foreach (var side in new[] { PlayerType.P1, PlayerType.P2 })
				foreach (int before in new[] { 0, 5, 10 })
				{
					Scoring.instance.P1_health = p1;
					Scoring.instance.P2_health = p2;
					state.currentAIdifficulty = before;
					Scoring.instance.TakeDamage(side, Vector3.zero);
					Assert.InRange(state.currentAIdifficulty, side == PlayerType.P1 ? before : 0, side == PlayerType.P1 ? 10 : before);
				}
	}

	[Theory]
	[InlineData(5, 1, 1, true, 20)]
	[InlineData(5, 2, 1, true, 18)]  // 20 / (2 * 0.55)
	[InlineData(10, 4, 1, true, 18)] // 40 / (4 * 0.55)
	[InlineData(1, 1, 1, true, 10)]  // at least 10 against the A.I. on a premade table
	[InlineData(5, 1, 0, true, 10)]  // half between two players
	[InlineData(5, 1, 1, false, 10)] // half on a table that is not premade
	[InlineData(1, 1, 0, true, 5)]   // but at least 5
	public void TheBattleRewardGrowsWithHealthShrinksWithBallsAndIsHalvedForTwoPlayersOrOwnTables(int health, int balls, int ai, bool premade, int reward)
	{
		// Nothing is played: only the options and the static LevelState.premade decide the reward.
		// For example, 10 health over 4 balls gives 40 / 2.2 = 18.18, which the row expects as 18.
		new Game(HostRun.NewDataFolder());
		PlayerWrapper.setOption(GameOptions.HEALTH, health);
		PlayerWrapper.setOption(GameOptions.MULTIBALLS, balls);
		PlayerWrapper.setOption(GameOptions.AGAINSTAI, ai);
		LevelState.premade = premade;
		Assert.Equal(reward, GameHud.instance.CountBattleReward());
	}

	[Fact]
	public void AFullLevelBarRaisesTheLevelGivesCoinsAndGrowsTheStepUpTo300()
	{
		var game = new Game(HostRun.NewDataFolder());
		var bar = ((CoinText)GameState.instance.coinText.GetComponent(typeof(CoinText))).levelBar;
		PlayerWrapper.setLevelProgression(10);
		// A new copy of the level bar, run for one frame, applies the progression; at 10 of a step
		// of 20 there is no level-up.
		Object.Instantiate(bar);
		game.Frame();
		Assert.Equal((1, 20, 10), (PlayerWrapper.getCurrentLevel(), PlayerWrapper.getLevelUpStep(), PlayerWrapper.getLevelProgression()));
		int level = 1;
		// Each full bar adds one level and 50 coins and resets progression to 0. The step grows
		// from 20 to 80, 170 and 290, rising by 60, 90 and 120, and then stays at 300.
		foreach (int step in new[] { 80, 170, 290, 300, 300 })
		{
			float coins = PlayerWrapper.getGoldCoins();
			PlayerWrapper.setLevelProgression(PlayerWrapper.getLevelUpStep());
			Object.Instantiate(bar);
			game.Frame();
			Assert.Equal((++level, step, 0, coins + 50), (PlayerWrapper.getCurrentLevel(), PlayerWrapper.getLevelUpStep(), PlayerWrapper.getLevelProgression(), PlayerWrapper.getGoldCoins()));
		}
		Assert.Equal(0, Engine.errors);
	}
}
