// Stand-in for the Google Analytics plug-in (GoogleAnalyticsV4), which can't be had here: only the
// screen call AnalyticsManager makes. Each screen is printed.
using UnityEngine;

public class GoogleAnalyticsV4
{
    static readonly GoogleAnalyticsV4 instance = new GoogleAnalyticsV4();

    public static GoogleAnalyticsV4 getInstance() => instance;

    public void LogScreen(string title) => Engine.Print("analytics", "screen " + title);
}
