/*
 * Tests the coin store. StoreTests runs it in a host process, where the unpaid purchase fails.
 * StoreBillingTests works in-process and sets static GoogleIAB test flags to make the store pay or
 * stay silent.
 */
using UnityEngine;
using Xunit;

public class StoreTests
{
	[Fact]
	public void StoreShowsPacksAndUnpaidPurchaseFails()
	{
		string output = HostRun.Run(HostRun.NewDataFolder(), "wait 12", "tap 0.8 0.93", "wait 3", "show",
			"tap 0.5 0.5", "wait 0.2", "show", "wait 3", "tap 0.15 0.93", "wait 3", "show");
		Assert.Contains("button 5000 [platinum] at 0.50 0.50 Ammount=\"+5000\" Price=\"$1.99\"", output);
		Assert.Contains("text text=\"Error: Purchase failed.\"", output);
		Assert.DoesNotContain("Exception", output);
		Assert.DoesNotContain("\nerr\n", output);
		// Three shows each print "coins: 0 ", so the failed purchase added no coins.
		Assert.Equal(3, output.Split("coins: 0 ").Length - 1);
		Assert.Contains("state: QuickBattleState", output.Substring(output.LastIndexOf("> show")));
	}
}

[Collection("engine")]
public class StoreBillingTests
{
	// A new player after the splash (billing answered supported), on the quick battle screen.
	static Game NewPlayer()
	{
		var game = new Game(HostRun.NewDataFolder());
		game.Wait(12);
		return game;
	}

	[Fact]
	public void PaidPurchaseAddsCoinsAndCountsThePack()
	{
		var game = NewPlayer();
		game.Tap(0.8f, 0.93f);
		game.Wait(3);
		int packs = PlayerWrapper.getStatistic(GameStatistics.INAPP_PACKS_BOUGHT);
		// The finally resets the static flag even if the tap throws, so later tests in the
		// collection are not paid for.
		GoogleIAB.testPays = true;
		try { game.Tap(0.5f, 0.5f); game.Wait(0.2f); }
		finally { GoogleIAB.testPays = false; }
		Assert.Contains("Purchase successful!", game.Show());
		Assert.Equal(5000, PlayerWrapper.getGoldCoins());
		Assert.Equal(1.99f, PlayerWrapper.getMoneySpent(), 3);
		Assert.Equal(packs + 1, PlayerWrapper.getStatistic(GameStatistics.INAPP_PACKS_BOUGHT));
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void SilentStoreTimesOutAndBackStillWorks()
	{
		var game = NewPlayer();
		GoogleIAB.testSilent = true;
		try
		{
			game.Tap(0.8f, 0.93f);
			// The store is still connecting after 9 seconds and reports failure 2 seconds later.
			game.Wait(9);
			Assert.Contains("Connecting to store", game.Show());
			game.Wait(2);
			Assert.Contains("Error: Connection failed.", game.Show());
			game.Tap(0.15f, 0.93f);
			Assert.Equal(typeof(QuickBattleState), StateManager.instance.GetCurrentStateType());
		}
		finally { GoogleIAB.testSilent = false; }
	}
}
