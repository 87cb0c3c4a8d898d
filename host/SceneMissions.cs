// The host's scene, part: the missions (MissionState with its missions and UI, the star meter).
using UnityEngine;

public partial class Scene
{
	partial void MissionScreens()
	{
		var plain = Button("Button", "text");
		// One star meter prefab, used both by this screen's StarBar button and, below, by the
		// battle's Stars button.
		var stars = StarBar();
		// The jackpot buttons sit on the type1 and type3 spots and share their commands.
		var missions = State<MissionState>(
			B("Title", "title", 0.5f, 0.86f, Button("Button", "text", "Count")), B("StarBar", "stars", 0.5f, 0.76f, stars),
			B("SP", "sp", 0.3f, 0.64f, plain), B("MP", "mp", 0.7f, 0.64f, plain),
			B("type1", "stype1", 0.3f, 0.52f, plain), B("type2", "stype2", 0.3f, 0.4f, plain),
			B("type3", "mtype1", 0.7f, 0.52f, plain), B("type4", "mtype2", 0.7f, 0.4f, plain),
			B("jackpot1", "stype1", 0.3f, 0.52f, plain), B("jackpot2", "mtype1", 0.7f, 0.52f, plain),
			B("Xp", "xp", 0.8f, 0.93f, Button("MoneyButtonPrefab", "money")), B("Audio", "audio", 0.15f, 0.2f, Toggle<AudioToggle>()),
			B("back", "back", 0.15f, 0.93f, plain));
		// The mission screen uses the same level prefab as the table screens.
		missions.levelPrefab = levelPrefab;
		missions.randomNames = new[] { "Xq!ro Vel", "Mnoz Ark", "Pil#ba Tor", "Grev Uun", "Oktar Sil" };
		// solo missions against the A.I., two-player missions, and the jackpots (gather coins until the time runs out)
		missions.SPmissions = new[] {
			M(100, "Hold the Line", "Bastion", MissionType.SurviveTimeLimit2P, RSystemType.HealthLeft, 2, 3, 20, true, "Survive 20 seconds"),
			M(101, "Blitz", "Duel", MissionType.DefeatP2BeforeTimeRunsOut, RSystemType.TimeLeft, 10, 20, 30, true, "Defeat the A.I. in time"),
			M(102, "Gold Rush", "Vault", MissionType.CoinsBeforeTimeRunsOut, RSystemType.TimeLeft, 10, 20, 30, true, "Collect 3 coins", 3) };
		missions.MPmissions = new[] {
			M(200, "Side by Side", "Bastion", MissionType.SurviveTimeLimit2P, RSystemType.TotalHealthLeft, 4, 6, 20, false, "Both survive 20 seconds"),
			M(201, "Showdown", "Duel", MissionType.DefeatP2BeforeTimeRunsOut, RSystemType.TimeLeft, 10, 20, 30, false, "Defeat each other in time"),
			M(202, "Coin Brawl", "Vault", MissionType.CoinsBeforeDefeat, RSystemType.TotalHealthLeft, 4, 6, 0, false, "Collect 3 coins before you fall", 3) };
		// Jackpots aim at 999 coins, with both star thresholds 0.
		missions.SPJPmissions = new[] { M(300, "Jackpot", "Vault", MissionType.CoinsBeforeTimeRunsOut, RSystemType.TimeLeft, 0, 0, 20, true, "Jackpot! Collect all you can", 999) };
		missions.MPJPmissions = new[] { M(301, "Jackpot Duel", "Vault", MissionType.CoinsBeforeTimeRunsOut, RSystemType.TimeLeft, 0, 0, 20, false, "Jackpot! Collect all you can", 999) };

		// the battle shows the stars to win on its Stars button
		var game = stateManager.transform.Find("GameState").GetComponent<GameState>();
		// GameState must already exist, which Build ensures by running BattleScreens first; its
		// Stars button's prefab is swapped for the meter.
		foreach (var button in UI(game).buttons) if (button.name == "Stars") button.prefab = stars.transform;
	}

	/// <summary>
	/// Builds one mission: a coin target goes to missionParameter and three times it to
	/// NumberOfCoins, at most 2 at once; e.g. Gold Rush, target 3, has 9 coins, and missions
	/// without a target have none. Health and ball count keep MissionOptions' defaults.
	/// </summary>
	static Mission M(int id, string name, string level, MissionType type, RSystemType ranking, int stars2, int stars3, int time, bool ai, string info, int coins = 0)
	{
		var options = new MissionOptions { missionType = type, info = info, Against_AI = ai, Time_limit = time, missionParameter = coins, MaxCoinsAtOnce = 2, NumberOfCoins = coins * 3 };
		options.rankingSystem = new RankingSystem { rsystem = ranking, stars2 = stars2, stars3 = stars3 };
		return new Mission { id = id, name = name, level = level, options = options };
	}

	/// <summary>A button holding the star meter: child "starbar" with six star renderers and the gold bar.</summary>
	GameObject StarBar()
	{
		// A copy of the plain button, so adding the meter does not change the shared prefab.
		var prefab = CopyOf(Button("Button", "text"));
		var bar = Add<starbar>(Obj("starbar", prefab.transform.GetChild(0)));
		bar.starmax = 6;
		bar.stars = new Renderer[bar.starmax];
		for (int i = 0; i < bar.starmax; i++) bar.stars[i] = Plane("star" + i, bar.transform);
		// Stars sit one unit apart, centred on the meter: star0 at x -2.5, star5 at 2.5.
		for (int i = 0; i < bar.starmax; i++) bar.stars[i].transform.localPosition = new Vector3(i - 2.5f, 0, 0);
		bar.goldBar = Plane("goldBar", bar.transform);
		// The gold bar starts hidden.
		bar.goldBar.enabled = false;
		return Asset(prefab);
	}
}
