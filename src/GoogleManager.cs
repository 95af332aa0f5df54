using UnityEngine;
using System;

/// <summary>
/// The Android twin of GameCenterManager: the same achievements, ranking and logout over Social,
/// plus the Google sign-in that PlatformManager hands to Firebase.
/// </summary>
public class GoogleManager : GameCenterManager
{
    /// <summary>
    /// GameCenterManager.Instance would give the base type; this one gives the Google manager.
    /// </summary>
    public static new GoogleManager Instance
    {
        get { return Singleton<GoogleManager>.Instance; }
    }

    /// <summary>
    /// The platform id signed in with, kept by setGoogleId.
    /// </summary>
    string m_szGoogleId = string.Empty;

    /// <summary>
    /// Signs in and gives the access token and the id token of the signed-in user. The platform
    /// has no token service beyond the user's id, so that id stands for both; a failed sign-in
    /// gives two empty strings.
    /// </summary>
    public void GoogleAuth(Action<string, string> Callback)
    {
        Social.localUser.Authenticate((bool success) => {
            string szToken = string.Empty;

            if (success)
            {
                szToken = Social.localUser.id;
            }

            if (Callback != null)
            {
                Callback.Invoke(szToken, szToken);
            }
        });
    }

    /// <summary>
    /// Signs out of the platform, so its achievements and ranking need a new sign-in.
    /// </summary>
    public new void LogOut()
    {
        Social.SignOut();
    }

    public void setGoogleId()
    {
        m_szGoogleId = Social.localUser.id;
    }

    /// <summary>
    /// False when the platform user is no longer the one signed in with. Without a Google
    /// sign-in in this run there is nothing to compare, so it is true.
    /// </summary>
    public bool checkGoogleId()
    {
        if (string.IsNullOrEmpty(m_szGoogleId))
        {
            return true;
        }

        return Social.localUser.authenticated && Social.localUser.id == m_szGoogleId;
    }
}
