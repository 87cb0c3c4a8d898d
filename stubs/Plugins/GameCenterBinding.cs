// Stand-in for the prime31 iOS Game Center plug-in (GameCenterBinding): the player is never authenticated; calls change nothing.
public static class GameCenterBinding
{
    public static bool isPlayerAuthenticated() => false;
    public static void resetAchievements() { }
}
