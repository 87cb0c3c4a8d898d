// Stand-in for the prime31 Google Play Game Services plug-in (PlayGameServices, GPGToastPlacement): never signed in; every call is accepted and changes nothing.
public enum GPGToastPlacement
{
    TOP,
    BOTTOM
}

public static class PlayGameServices
{
    public static bool isSignedIn() => false;
    public static void authenticate() { }
    public static void setWelcomeBackToastSettings(GPGToastPlacement placement, int offset) { }
    public static void setAchievementToastSettings(GPGToastPlacement placement, int offset) { }
    public static void showAchievements() { }
    public static void showLeaderboards() { }
    public static void submitScore(string leaderboardId, long score) { }
    public static void incrementAchievement(string achievementId, int numSteps) { }
    public static void unlockAchievement(string achievementId, bool showsCompletionNotification) { }
}
