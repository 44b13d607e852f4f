/*
 * Sends GET or form POST requests with Unity's WWW and waits for them in a coroutine. On success
 * the body is stored in Results and onComplete runs; on error it is only logged and onComplete is
 * never called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RestAPIHelper : Singleton<RestAPIHelper>
{
    /// <summary>
    /// Shared by every request, so the last one to finish overwrites it; read it inside onComplete.
    /// </summary>
    private string results;

    public string Results
    {
        get { return results; }
    }

    public WWW GET(string url, System.Action onComplete)
    {
        WWW www = new WWW(url);
        StartCoroutine(WaitForRequest(www, onComplete));
        return www;
    }

    public WWW POST(string url, Dictionary<string, string> post, System.Action onComplete)
    {
        WWWForm form = new WWWForm();
        foreach (KeyValuePair<string, string> post_arg in post)
        {
            form.AddField(post_arg.Key, post_arg.Value);
        }
        WWW www = new WWW(url, form);
        StartCoroutine(WaitForRequest(www, onComplete));
        return www;
    }

    private IEnumerator WaitForRequest(WWW www, System.Action onComplete)
    {
        yield return www;
        // check for errors
        if (www.error == null)
        {
            results = www.text;
            Debug.Log("RESULT: " + results);
            onComplete();
        }
        else
        {
            Debug.Log(www.error);
        }
    }
}
