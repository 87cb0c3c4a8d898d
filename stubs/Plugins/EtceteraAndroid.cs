// Stand-in for the prime31 Etcetera plug-in for Android (EtceteraAndroid): prints the review question it would ask.
using System;

public static class EtceteraAndroid
{
    // Prints "review prompt: <title>: <message>" (every time; no launch counting).
    public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts,
        string title, string message, bool isAmazonAppStore)
    {
        Console.WriteLine("review prompt: " + title + ": " + message);
    }
}
