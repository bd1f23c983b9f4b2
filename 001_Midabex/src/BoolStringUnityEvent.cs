/*
 * Serializable UnityEvent carrying a success flag and a text, so listeners can be wired in the
 * inspector; DownloadComponent raises it.
 */
using UnityEngine.Events;

[System.Serializable]
public class BoolStringUnityEvent : UnityEvent<bool, string>
{
}
