/*
 * As a coroutine Start, requests the text at url with WWW, waits for the download and logs the
 * response body.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using InternetTime;

public class TimeSynchronizer : MonoBehaviour
{
    public string url = "https://api.timeservice.example/etc/v1/utctime";
    private SNTPClient client;
    private float m_fDelay;

    IEnumerator Start()
    {
        WWW www = new WWW(url);

        yield return www;

        Debug.Log("www  : " + www.text);
    }
}
