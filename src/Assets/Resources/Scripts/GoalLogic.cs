using UnityEngine;

// The goal behind a player's flippers (a trigger at that player's end of the table): a ball that enters it is a goal
// against that player; the ball leaves play and, unless the game is over, that player's side is served the next ball.
[System.Serializable]
public class GoalLogic : MonoBehaviour {
	public PlayerType player = PlayerType.P1;

	public virtual void OnTriggerEnter(Collider other) {
		if (!other.GetComponent(typeof(BallLogic)))
			return;
		Scoring.instance.TakeDamage(player, other.transform.position);
		GameState.ballSpawner.BallOut(other.gameObject);
		if (!Scoring.instance.GameIsOver())
			GameState.ballSpawner.Spawn(player);
	}
}
