using UnityEngine;

// Under the GameState (GameState.ballSpawner): counts the balls, and has a player's ball hole spawn a ball.
[System.Serializable]
public class BallSpawner : MonoBehaviour {
	public int ballsInPlay;
	public int ballsOnSideOfP1;
	public int ballsOnSideOfP2;

	public virtual void Spawn(PlayerType player) {
		BallHoleLogic hole = (player == PlayerType.P1) ? BallHoleLogic.holeP1 : BallHoleLogic.holeP2;
		if (hole)
			hole.SpawnBall(player);
	}
}
