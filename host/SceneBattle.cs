// The host's scene, part: the battle (GameState, its HUD, the level prefab and the table's themes).
using UnityEngine;

public partial class Scene
{
	partial void BattleScreens()
	{
		var game = State<GameState>();
		Add<BallSpawner>(Obj("BallSpawner", game.transform));
		mainCamera.GetComponent<CameraTilting>().cameraLocator = UI(game).cam.transform;
	}
}
