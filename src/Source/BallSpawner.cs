using UnityEngine;

// Under the GameState (GameState.ballSpawner): counts the balls, has a player's ball hole spawn a ball, and takes a ball out of play.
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

	public virtual void BallOut(GameObject ball) {
		ballsInPlay--;
		if (ball.transform.position.z < 0)
			ballsOnSideOfP1--;
		else
			ballsOnSideOfP2--;
		ball.active = false; // out of play at once: no second goal, and DestroyBalls no longer finds it
		Destroy(ball);
	}
}
