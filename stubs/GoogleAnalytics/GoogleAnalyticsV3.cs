// Stand-in for the Google Analytics v3 plugin for Unity (analytics service, not rebuilt): the component on the
// plugin's prefab records each hit it is sent in Hits and writes it to the log; nothing is sent anywhere.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public List<string> Hits = new List<string>();

    public void StartSession() => Record("session start");

    public void StopSession() => Record("session stop");

    public void LogScreen(string title) => Record("screen " + title);

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Record("event " + eventCategory + "/" + eventAction + "/" + eventLabel + "/" + value);
    }

    void Record(string hit)
    {
        Hits.Add(hit);
        Debug.Log("Google Analytics: " + hit);
    }
}
