// The host's scene, part: table selection (LevelState with its LevelCarousel).
using UnityEngine;

public partial class Scene
{
	partial void LevelScreens()
	{
		var levels = State<LevelState>();
		var carousel = Add<LevelCarousel>(Obj("LevelCarousel", levels.transform));
		carousel.levelList = new[] { "Arena", "Twins", "Fortress" };
		carousel.levelPrefab = levelPrefab;
		carousel.levelCarouselLocator = levelLocator;
		carousel.gameObject.active = false;
	}
}
