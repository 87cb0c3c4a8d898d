using System;
using System.IO;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

[Collection("engine")]
public class BattleEndTests
{
	readonly ITestOutputHelper output;
	public BattleEndTests(ITestOutputHelper output) { this.output = output; }

	[Fact]
	public void Scratch()
	{
		var dir = HostRun.NewDataFolder();
		var log = new StringWriter();
		Engine.Out = log;
		try
		{
			var game = new Game(dir);
			void R(params string[] steps) { foreach (var st in steps) game.Run(st); }
			void Hit(PlayerType p, int n) { for (int i = 0; i < n; i++) { Scoring.instance.TakeDamage(p, Vector3.zero); game.Wait(0.3f); } }
			string Stats() { return "coins " + PlayerWrapper.getGoldCoins() + " prog " + PlayerWrapper.getLevelProgression() + " step " + PlayerWrapper.getLevelUpStep() + " games " + PlayerWrapper.getStatistic(GameStatistics.GAMES_PLAYED) + " battles " + PlayerWrapper.getStatistic(GameStatistics.BATTLES_PLAYED) + " sp " + PlayerWrapper.getStatistic(GameStatistics.SP_BATTLES_PLAYED) + " mp " + PlayerWrapper.getStatistic(GameStatistics.MP_BATTLES_PLAYED) + " won " + PlayerWrapper.getStatistic(GameStatistics.SP_BATTLES_WON) + " ai " + GameState.instance.currentAIdifficulty; }
			R("wait 12", "tap 0.5 0.45", "wait 4", "tap 0.2 0.2", "tap 0.8 0.2", "tap 0.2 0.8", "tap 0.8 0.8", "wait 3", "show");
			Hit(PlayerType.P1, 2);
			var hud = GameHud.instance;
			foreach (var l in hud.energyBarP1) if (l) log.Write(" " + l.renderer.material.color);
			log.WriteLine(" shake " + UnityEngine.Camera.main.transform.position);
			Hit(PlayerType.P1, 3);
			R("wait 10", "show");
			log.WriteLine(Stats());
			R("tap 0.3 0.3", "wait 4", "show", "tap 0.5 0.46", "wait 3", "show", "tap 0.5 0.6", "wait 4", "tap 0.2 0.2", "tap 0.8 0.2", "wait 3");
			Hit(PlayerType.P1, 5);
			R("wait 10", "show");
			log.WriteLine(Stats());
		}
		finally { Engine.Out = Console.Out; File.WriteAllText("/tmp/end-scratch/out.txt", log.ToString()); }
	}
}
