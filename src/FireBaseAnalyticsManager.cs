/*
 * Forwards one named analytics event, with a single string parameter name and value, straight to
 * Firebase Analytics.
 */
using UnityEngine;

using Firebase.Analytics;

public class FireBaseAnalyticsManager : Singleton<FireBaseAnalyticsManager>
{
    public void LogEvent(string szName , string szParamName , string szParamValue)
    {
        FirebaseAnalytics.LogEvent(szName, szParamName, szParamValue);
    }
}
