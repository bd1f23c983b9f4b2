// Stand-in for the Google Analytics v3 plugin for Unity (analytics service, not rebuilt): the component on the
// plugin's prefab records each hit it is sent in Hits and writes it to the log, with the tracking code of the
// platform and the product; nothing is sent anywhere.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public string androidTrackingCode;
    public string IOSTrackingCode;
    public string otherTrackingCode;
    public string productName;
    public string bundleIdentifier;

    public List<string> Hits = new List<string>();

    string TrackingCode
    {
        get
        {
            if (Application.platform == RuntimePlatform.Android) return androidTrackingCode;
            if (Application.platform == RuntimePlatform.IPhonePlayer) return IOSTrackingCode;
            return otherTrackingCode;
        }
    }

    public void StartSession() => Record("session start");

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Record("event " + eventCategory + "/" + eventAction + "/" + eventLabel + "/" + value);
    }

    void Record(string hit)
    {
        Hits.Add(hit);
        Debug.Log("Google Analytics " + TrackingCode + " (" + productName + ", " + bundleIdentifier + "): " + hit);
    }
}
