/*
 * Wraps Firebase Auth and the Realtime Database behind a singleton. FireBaseInit checks the SDK
 * dependencies and, if they are missing, tries to fix them before NeedPackageLoad sets
 * AuthInstance, the database URL and RootReference. Login and data calls use these fields, so they
 * need initialization to have finished. Login coroutines start an asynchronous sign-in and report
 * a FirebaseUser, or null, through a callback run in the task continuation. Data sits under a
 * UserID/TargetDB path: writes are not awaited, and reads return the node as raw JSON or null.
 */
using UnityEngine;
using System;
using Firebase;
using Firebase.Auth;
using Firebase.Database;
using Firebase.Unity;
using System.Collections;
using System.Collections.Generic;
using Firebase.Unity.Editor;

public class FireBaseManager : Singleton<FireBaseManager> 
{
    /// <summary>
    /// Receives the signed-in user, or null when sign-in was cancelled or failed.
    /// </summary>
    public delegate void OnFirebaseAuthEvent(FirebaseUser value);
    /// <summary>
    /// Receives raw JSON, or null on failure or missing input.
    /// </summary>
    public delegate void OnObjectEvent(string value);

    public bool LoginValue = false;

    public FirebaseAuth AuthInstance;

    protected FirebaseDatabase DatabaseInstance;
    protected DatabaseReference RootReference;

    /// <summary>
    /// Default editor database URL, applied first and replaced in NeedPackageLoad when the app
    /// options carry their own URL.
    /// </summary>
    protected string FirebaseDataURL = "https://sample-project.example/";

    public void FireBaseInit()
    {
        DependencyStatus Status  = FirebaseApp.CheckDependencies();

        if (!Status.Equals(DependencyStatus.Available))
        {
            // After the fix attempt the check runs again. If dependencies are still unavailable,
            // it logs and stops, leaving AuthInstance and RootReference unset.
            FirebaseApp.FixDependenciesAsync().ContinueWith(task => {

                Status = FirebaseApp.CheckDependencies();

                if (!Status.Equals(DependencyStatus.Available)) 
                {
                    Singleton<DebugUtil>.Instance.Debug("FireBaseManager", "[FIREBASE_ERROR] Firebase Not Attach");
                    return;
                }

                NeedPackageLoad();
            });

            // Returning here means NeedPackageLoad runs only from the continuation in this branch.
            return;
        }

        NeedPackageLoad();
    }

    void NeedPackageLoad()
    {
        AuthInstance = FirebaseAuth.DefaultInstance;
        AuthInstance.App.SetEditorDatabaseUrl(FirebaseDataURL);

        // The configured URL is applied after the default, so it wins when present.
        if (AuthInstance.App.Options.DatabaseUrl != null)
        {
            AuthInstance.App.SetEditorDatabaseUrl(AuthInstance.App.Options.DatabaseUrl);
        }

        DatabaseInstance = FirebaseDatabase.DefaultInstance;
        RootReference = DatabaseInstance.RootReference;

        Singleton<DebugUtil>.Instance.Debug("FireBaseManager", "[FIREBASE_RULE] Firebase Init Succ");
    }

    public IEnumerator GuestLogin(OnFirebaseAuthEvent ReturnData)
    {
        Singleton<DebugUtil>.Instance.Debug("FireBaseManager", "[GuestLogin] Try Guest Login Fire Base Auth");

        if (LoginValue == true)
        {
            yield return null;
        }

        // The callback runs inside ContinueWith, which is not guaranteed to run on Unity's main
        // thread.
        AuthInstance.SignInAnonymouslyAsync().ContinueWith(task => { 
        
        if (task.IsCanceled || task.IsFaulted)
            {
                if(ReturnData != null)
                {
                    ReturnData.Invoke(null);
                }
            }
        else if(task.IsCompleted)
            {
                if (ReturnData != null)
                {
                    ReturnData.Invoke(task.Result);
                }
            }
        });

    }

    public IEnumerator GoogleLogin(string Access , string Token, OnFirebaseAuthEvent ReturnData)
    {
        if (string.IsNullOrEmpty(Access) || string.IsNullOrEmpty(Token))
        {
            yield return null;
        }

        // Token is passed as the ID token, the first argument of GetCredential, and Access as the
        // access token, the second.
        Credential credential = GoogleAuthProvider.GetCredential(Token, Access);

        AuthInstance.SignInWithCredentialAsync(credential).ContinueWith(task => {
            if (task.IsCanceled || task.IsFaulted)
            {
                if (ReturnData != null)
                {
                    ReturnData.Invoke(null);
                }
            }
            else if (task.IsCompleted)
            {
                if (ReturnData != null)
                {
                    ReturnData.Invoke(task.Result);
                }
            }
        });
    }

    public void UpLoadRawData<T>(string TargetDB , string UserID , T TargetData)
    {
        // JsonUtility serializes T's serializable fields, and SetRawJsonValueAsync replaces the
        // whole node; for example, TargetDB "Inventory" and UserID "u1" overwrite u1/Inventory.
        string JsonT = JsonUtility.ToJson (TargetData);
        RootReference.Child (UserID).Child (TargetDB).SetRawJsonValueAsync (JsonT);
    }

    public void UpdateData(string TargetDB , string UserID , string Target , object TargetValue)
    {
        // Sets one child only, such as u1/Inventory/Gold, and leaves its sibling values in place;
        // the returned task is not awaited.
        RootReference.Child (UserID).Child (TargetDB).Child (Target).SetValueAsync (TargetValue);
    }

    public IEnumerator GetUserAllData(string UserID ,  OnObjectEvent ReturnData)
    {
        // An empty UserID reports null and ends the coroutine without querying the database.
        if (string.IsNullOrEmpty (UserID)) 
        {
            if(ReturnData != null)
            {
                ReturnData.Invoke(null);
            }
            yield break;
        }

        RootReference.Child(UserID).GetValueAsync().ContinueWith(task => {
            if (task.IsFaulted)
            {
                if(ReturnData != null)
                {
                    ReturnData.Invoke(null);
                }
            }
            else if (task.IsCompleted)
            {
                DataSnapshot snapShot = task.Result;
                if(ReturnData != null)
                {
                    ReturnData.Invoke(snapShot.GetRawJsonValue());
                }
            }
        });
    }

    public IEnumerator GetUserData(string TargetDB , string UserID , OnObjectEvent ReturnData)
    {
        // Only TargetDB is checked here; UserID goes straight into the path.
        if (string.IsNullOrEmpty (TargetDB)) 
        {
            if(ReturnData != null)
            {
                ReturnData.Invoke(null);
            }
            yield break;
        }

        RootReference.Child(UserID).Child(TargetDB).GetValueAsync().ContinueWith(task => {
            if (task.IsFaulted)
            {
                if(ReturnData != null)
                {
                    ReturnData.Invoke(null);
                }
            }
            else if (task.IsCompleted)
            {
                DataSnapshot snapShot = task.Result;
                if(ReturnData != null)
                {
                    ReturnData.Invoke(snapShot.GetRawJsonValue());
                }
            }
        });
    }
}
