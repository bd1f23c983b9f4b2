/*
 * Runs as a coroutine and tries each URL in Urls in order; the first response without an error
 * wins. The result is reported through DownloadFinished, as true with the text, or as false with
 * null when every URL fails or the list is empty.
 */
using UnityEngine;
using System.Collections;

public class DownloadComponent : MonoBehaviour
{
    public string[] Urls;
    public BoolStringUnityEvent DownloadFinished;

    public string Data{ get; private set;}

    public void StartDownload()
    {
        StartCoroutine(Download());
    }

    public IEnumerator Download()
    {
        // With three URLs where the first fails and the second succeeds, the third is never
        // requested.
        foreach (var url in Urls)
        {
            using (var www = new WWW(url))
            {
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    Data = www.text;
                    OnDownloadFinished(true, Data);
                    yield break;
                }
            }
        }
        Data = null;
        OnDownloadFinished(false, Data);
    }

    protected virtual void OnDownloadFinished(bool success, string data)
    {
        var handler = DownloadFinished;
        if (handler != null) handler.Invoke(success, data);
    }
}
