// Stand-in for the prime31 Flurry Analytics plug-in for Android (FlurryAndroid): prints each logged event.
using System;

public static class FlurryAndroid
{
    public static void onStartSession(string apiKey, bool initializeAds, bool enableTestAds) { }

    // Prints "event: <name>".
    public static void logEvent(string eventName, bool isTimed)
    {
        Console.WriteLine("event: " + eventName);
    }
}
