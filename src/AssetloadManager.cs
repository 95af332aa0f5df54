/*
 * Runs WWW downloads and asynchronous asset-bundle loads as coroutines on a MonoBehaviour supplied
 * at construction. Progress is reported every frame, and the finished request is handed to a
 * callback. LoadFromWww and LoadFromAssetBundle create the request immediately, then the matching
 * coroutine polls isDone until completion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AssetLoadManager
{
    private Dictionary<string, AssetBundle> _AssetBundleDictionary;

    public AssetLoadManager(MonoBehaviour runner)
    {
        // Coroutines are started on this component, so they stop if its GameObject is deactivated
        // or destroyed.
        Runner = runner;
    }

    public MonoBehaviour Runner { get; private set; }

    public delegate void OnWwwLoaded(WWW www);
    public delegate void OnAssetBundleRequsetLoaded(AssetBundleRequest assetReq);
    public delegate void OnAssetLoading(float progress);

    public void LoadFromWww(string url, int Version, OnAssetLoading onLoading = null, OnWwwLoaded onLoaded = null)
    {
        WWW www;

        if (Version != -1)
            www = WWW.LoadFromCacheOrDownload(url, Version);
        else
            www = new WWW(url);

        Runner.StartCoroutine(LoadFromWwwCoroutine(www, onLoading, onLoaded));
    }

    public void LoadFromAssetBundle(AssetBundle assetBundle, string name, OnAssetLoading onLoading = null, OnAssetBundleRequsetLoaded onLoaded = null)
    {
        AssetBundleRequest assetReq = assetBundle.LoadAssetAsync(name);

        Runner.StartCoroutine(LoadFromAssetBundleCoroutine(assetReq, name, onLoading, onLoaded));
    }

    public IEnumerator LoadFromWwwCoroutine(WWW www, OnAssetLoading onLoading, OnWwwLoaded onLoaded)
    {
        // A null request ends the coroutine without calling either callback.
        if (www == null)
            yield break;

        while (www.isDone == false)
        {
            if (onLoading != null)
            {
                onLoading(www.progress);
            }

            yield return null;
        }

        // On error onLoaded receives null rather than the failed WWW, so callbacks must check for
        // null, and the error text is not passed on.
        if (string.IsNullOrEmpty(www.error) == false)
        {
            if (onLoaded != null)
            {
                onLoaded(null);
            }
            yield break;
        }

        if (onLoaded != null)
        {
            onLoaded(www);
        }
    }

    public IEnumerator LoadFromAssetBundleCoroutine(AssetBundleRequest assetReq, string url, OnAssetLoading onLoading, OnAssetBundleRequsetLoaded onLoaded)
    {
        if (assetReq == null)
            yield break;

        while (assetReq.isDone == false)
        {
            if (onLoading != null)
            {
                onLoading(assetReq.progress);
            }

            yield return null;
        }

        // There is no error check here: onLoaded gets the request once it is done, and a missing
        // asset shows only as a null asset on it.
        if (onLoaded != null)
        {
            onLoaded(assetReq);
        }
    }
}
