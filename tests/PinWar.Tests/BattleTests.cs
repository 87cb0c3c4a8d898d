/*
 * BattleTests plays a whole quick battle from the menu through HostRun.Run and reads the printed
 * states. BattleRuleTests drives a Game in the engine collection and reaches into its objects to
 * check the rules: random match settings, which hole serves, goals and serves, and pickup slow
 * motion. It also checks how bumpers and breakable walls treat a ball made by Ball, hitting an
 * element copied by Element from the default theme.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
	[Fact]
	public void QuickBattleStartsOnFourTapsPausesAndQuitsToTheMenu()
	{
		var output = HostRun.Run(HostRun.NewDataFolder(), "wait 12", "tap 0.5 0.6", "wait 4", "show", "tap 0.5 0.9", "tap 0.2 0.2", "tap 0.8 0.2", "wait 3", "show",
			"tap 0.93 0.5", "wait 1", "show", "tap 0.3 0.3", "wait 3", "show");
		// Each show prints a block that begins with "state: ". Splitting on that and dropping the
		// first part leaves one entry per show: the battle intro, the running battle, the pause
		// screen and the menu.
		var shows = output.Split("state: ").Skip(1).ToArray();
		Assert.Contains("text CoolText(Clone)=\"Beat the A.I.\"", shows[0]);
		Assert.Matches(@"balls \(0\.0 -[0-9.]+ moving", shows[1]);
		Assert.Contains("button Pause", shows[1]);
		Assert.Contains("text CoolText(Clone)=\"Game Paused\"", shows[2]);
		Assert.Contains("button Continue", shows[2]);
		Assert.StartsWith("MenuState", shows[3]);
		Assert.DoesNotContain("Exception", output);
	}
}

[Collection("engine")]
public class BattleRuleTests
{
	static Game NewGame() { return new Game(HostRun.NewDataFolder()); }

	[Fact]
	public void MatchSettingsAreFixedTheFirstTimeAndConsistentAfter()
	{
		NewGame();
		var quick = (QuickBattleState)Object.FindObjectsOfType(typeof(QuickBattleState))[0];
		TempData.setItem("firsttime", true);
		quick.RandomizeLevelSettings();
		// The first time, the settings are fixed: 2 balls, 5 health for each side and 3 pickups.
		Assert.Equal(new object[] { 2, 5, 5, 3 }, new[] { "multiballs", "p1health", "p2health", "pickups" }.Select(TempData.getItem));
		PlayerWrapper.addUnlockedLevel(13); // a saved table that no table file has
		Assert.Equal("Arena", quick.RandomizeLevel()); // the first unlocked table
		TempData.setItem("firsttime", false);
		// Each of the fifty random draws must fit one rule, and both sides always get equal
		// health. With 10 balls there are 10 health and no pickups. With another count above 1
		// there are 5 health and 2 pickups under 4 balls, otherwise 1. Any other draw must be
		// exactly 1 ball, 3 health and 3 pickups.
		for (int i = 0; i < 50; i++)
		{
			Assert.Contains(quick.RandomizeLevel(), new[] { "Arena", "Twins" });
			quick.RandomizeLevelSettings();
			int balls = (int)TempData.getItem("multiballs"), health = (int)TempData.getItem("p1health"), pickups = (int)TempData.getItem("pickups");
			Assert.Equal(health, (int)TempData.getItem("p2health"));
			if (balls == 10) Assert.Equal((10, 0), (health, pickups));
			else if (balls > 1) Assert.Equal((5, balls < 4 ? 2 : 1), (health, pickups));
			else Assert.Equal((1, 3, 3), (balls, health, pickups));
		}
	}

	[Theory]
	[InlineData(2.2f)]  // the bottom player taps last: the ball comes from P1's hole
	[InlineData(-2.2f)] // the top player taps last: from P2's hole
	public void TheLastStartTapDecidesWhichHoleServes(float holeZ)
	{
		var game = NewGame();
		foreach (var step in new[] { "wait 12", "tap 0.5 0.45", "wait 4" }) game.Run(step);
		var last = holeZ > 0 ? "tap 0.8 0.2" : "tap 0.8 0.8";
		// The chosen last tap is left out of the first three and run on its own afterwards, so it
		// is always the last of the four start taps.
		foreach (var tap in new[] { "tap 0.2 0.2", "tap 0.8 0.2", "tap 0.2 0.8", "tap 0.8 0.8" }.Where(t => t != last)) game.Run(tap);
		game.Run(last);
		game.Wait(2.5f);
		var ball = (BallLogic)Object.FindObjectsOfType(typeof(BallLogic)).Single();
		// Multiplying by the sign of holeZ lets both rows expect the ball between 1.5 and 2.2 on
		// its own hole's side.
		Assert.InRange(ball.transform.position.z * Mathf.Sign(holeZ), 1.5f, 2.2f);
	}

	[Fact]
	public void AGoalCostsTheSideScoredOnOneHealthTakesTheBallOutAndServesThatSideUntilTheGameIsOver()
	{
		var game = NewGame();
		foreach (var step in new[] { "wait 12", "tap 0.5 0.6", "wait 4", "tap 0.2 0.2", "tap 0.8 0.2", "wait 2.5" }) game.Run(step);
		Transform InPlay() { return ((BallLogic)Object.FindObjectsOfType(typeof(BallLogic)).Single()).transform; }
		var spawner = GameState.ballSpawner;
		InPlay().position = new Vector3(-2, 0.1f, -1); // off the table over the side of P1's half
		game.Frame();
		// Both sides start this battle at 5, so a goal on P1's half leaves 4 and 5.
		Assert.Equal((4, 5), (Scoring.instance.P1_health, Scoring.instance.P2_health));
		Assert.Empty(Object.FindObjectsOfType(typeof(BallLogic)));
		Assert.Equal((1, 0, 0), (spawner.ballsInPlay, spawner.ballsOnSideOfP1, spawner.ballsOnSideOfP2)); // the next serve already counts
		game.Wait(2.5f);
		Assert.True(InPlay().position.z > 1.5f); // P1's side is served from the hole that faces it
		Assert.Equal((1, 0, 1), (spawner.ballsInPlay, spawner.ballsOnSideOfP1, spawner.ballsOnSideOfP2));
		// At 1 health the next goal on P2 ends the game. Three seconds later no ball is left and
		// every spawner count is back to 0.
		Scoring.instance.P2_health = 1;
		InPlay().position = new Vector3(0, 0.1f, 3); // past the A.I.'s flippers: its last health
		game.Frame();
		Assert.True(GameHud.instance.gameOver);
		game.Wait(3);
		Assert.Empty(Object.FindObjectsOfType(typeof(BallLogic)));
		Assert.Equal((0, 0, 0), (spawner.ballsInPlay, spawner.ballsOnSideOfP1, spawner.ballsOnSideOfP2));
	}

	[Fact]
	public void APickupsSlowMotionLastsItsSecondWhenAnEarlierPickupFadesOut()
	{
		var game = NewGame();
		foreach (var step in new[] { "wait 12", "tap 0.5 0.6", "wait 4", "tap 0.2 0.2", "tap 0.8 0.2", "wait 1" }) game.Run(step);
		PickupLogic Pickup() // one the ball does not reach
		{
			var pickup = (PickupLogic)((GameObject)Object.Instantiate(PickupSpawnLogic.instance.pickupPrefabs[1], new Vector3(1.2f, 0.5f, 0.3f), Quaternion.identity)).GetComponent(typeof(PickupLogic));
			pickup.PickupInit(2, 1, 1);
			return pickup;
		}
		var first = Pickup();
		game.Wait(2.5f);
		// Calling OnTriggerEnter directly collects the pickup without any ball touching it.
		first.OnTriggerEnter();
		game.Wait(1.5f);
		var second = Pickup();
		game.Wait(4.7f);
		second.OnTriggerEnter(); // while the first still fades
		while (first) game.Frame();
		// The loop above runs frames until the first pickup's object is destroyed, after which it
		// compares false. The second pickup's slow motion must still hold at that point.
		Assert.True(Time.timeScale < 1);
	}

	static Rigidbody Ball(Vector3 at, Vector3 velocity)
	{
		var ball = new GameObject("ball");
		ball.transform.position = at;
		ball.AddComponent<SphereCollider>().radius = 0.05f;
		var body = ball.AddComponent<Rigidbody>();
		body.velocity = velocity;
		return body;
	}
	static GameObject Element(string type, Vector3 at)
	{
		// Copies the child named type out of the default theme prefab, so the element comes with
		// that theme's parts and components.
		var theme = (GameObject)Resources.Load("themes/default");
		return (GameObject)Object.Instantiate(theme.transform.Find(type).gameObject, at, Quaternion.identity);
	}

	[Fact]
	public void ABumperPushesTheBallAwayWithItsImpulseCappedAtMaxForce()
	{
		var game = NewGame();
		// Each ball starts short of its bumper on the z axis and moves towards it along +z.
		Element("Bumper", new Vector3(5, 0, 0));
		var slow = Ball(new Vector3(5, 0, -0.3f), new Vector3(0, 0, 1));
		game.Wait(0.3f);
		Assert.Equal(1 - 2, slow.velocity.z, 2);  // force 2, under the cap
		Element("Bumper", new Vector3(10, 0, 0));
		var fast = Ball(new Vector3(10, 0, -0.5f), new Vector3(0, 0, 5));
		game.Wait(0.1f);
		Assert.Equal(5 - 7f / 5, fast.velocity.z, 2); // 5 * 2 > MAX_FORCE 7: impulse 7 / 5
	}

	[Fact]
	public void ABreakableWallBreaksOnTheSecondHardHitOnly()
	{
		var game = NewGame();
		var wall = Element("BreakableWall", new Vector3(5, 0, 0)).GetComponentInChildren(typeof(BreakableLogic)) as BreakableLogic;
		game.Frame();
		// The ball at speed 2 must leave the wall whole; the two at speed 5 that follow break it.
		foreach (var speed in new[] { 2f, 5f, 5f })
		{
			Ball(new Vector3(5, 0, -0.4f), new Vector3(0, 0, speed));
			game.Wait(0.3f);
			if (speed == 2) Assert.True(wall.fixedRenderer.enabled);
		}
		Assert.False(wall.collider.enabled);
		Assert.False(wall.brokenRenderer.enabled);
	}
}
