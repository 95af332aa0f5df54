/*
 * Drives the two-stage startup load of the game's data tables. LoadVersionData fetches a version
 * bundle whose parsed contents set Version. LoadBundleData then compares Version with BuildVer to
 * pick the packaged streaming-assets copy or a versioned download, and has DataTableManager
 * decrypt and parse the game and localization data from it. Both coroutines wait on
 * IAsyncLoader.IsLoaded flags through WaitForAsyncLoadFinish and report through a bool callback.
 * InitBundleData has to run first, since DataTableManager's loaders go through
 * BundleManager.Instance.AssetLoadManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using com.alrivex.battlecat.data;

public class BundleManager : Singleton<BundleManager>
{
    public AssetLoadManager AssetLoadManager;
    public DataAssetBundle DataAssetBundle;
    public DataAssetBundle VersionAssetBundle;

    /// <summary>
    /// LoadBundleData reads the packaged copy only while these two are equal, which holds at the
    /// defaults of 1 until version data changes Version.
    /// </summary>
    public int BuildVer = 1;
    public int Version = 1;

    public void InitBundleData()
    {
        AssetLoadManager = new AssetLoadManager(this);
    }

    public static IEnumerator LoadVersionData(Action<bool> Result)
    {
        // Once a table is in memory, the whole stage is skipped and reported as success.
        if (DataTableManager.getInstance().isLoadTable)
        {
            if (Result != null)
                Result(true);
            yield break;
        }

        Instance.VersionAssetBundle = new DataAssetBundle();

        string URL = "https://assets.example/game/ANDROID/VersionTableData.unity3D";

        if (GameTimer.Instance.isConnectInternet)
        {
            Instance.VersionAssetBundle.LoadAssetBundle(URL, -1);
        }
        else
        {
            // Offline, Version takes GameData.TABLE_VERSION, which defaults to 1 like BuildVer, so
            // the following LoadBundleData reads the packaged copy.
            Instance.Version = GameData.TABLE_VERSION;
            if (Result != null)
                Result(true);
            yield break;
        }

        yield return Instance.StartCoroutine(WaitForAsyncLoadFinish(new DataAssetBundle[] { Instance.VersionAssetBundle }, true));
        if (!AllLoaded(new IAsyncLoader[] { Instance.VersionAssetBundle }))
        {
            if (Result != null)
                Result(false);
            yield break;
        }

        List<IAsyncLoader> asyncLoaders = new List<IAsyncLoader>();

        // Parsing writes BundleManager.Version and GameTimer.INIT_TIME; the callback then sets
        // DataTableManager.IsLoaded, which the next wait polls.
        DataTableManager.getInstance().LoadFromVersionData(Instance.VersionAssetBundle.AssetBundleData, "VersionTable");
        asyncLoaders.Add(DataTableManager.getInstance());

        yield return Instance.StartCoroutine(WaitForAsyncLoadFinish(asyncLoaders, true));
        if (!AllLoaded(asyncLoaders))
        {
            if (Result != null)
                Result(false);
            yield break;
        }

        if (Result != null)
            Result(true);
    }

    public static IEnumerator LoadBundleData(Action<bool> Result)
    {
        if (DataTableManager.getInstance().isLoadTable)
        {
            if (Result != null)
                Result(true);
            yield break;
        }

        Instance.DataAssetBundle = new DataAssetBundle();

        Singleton<DebugUtil>.Instance.Debug("[ ASSET _DATA _LOAD _START ]");

        string URL = "https://assets.example/game/ANDROID/TableData.unity3D";

        // Example: BuildVer 1 with a version table reporting 3 selects the download, cached under
        // version 3; a report of 1 keeps the packaged file.
        if (Instance.BuildVer == Instance.Version)
        {
            Instance.DataAssetBundle.LoadAssetBundle(AssetHelper.GetStreamingDataPath("GameData/TableData"), -1);
        }
        else
        {
            Instance.DataAssetBundle.LoadAssetBundle(URL, Instance.Version);
        }

        yield return Instance.StartCoroutine(WaitForAsyncLoadFinish(new DataAssetBundle[] { Instance.DataAssetBundle }, false));
        if (!AllLoaded(new IAsyncLoader[] { Instance.DataAssetBundle }))
        {
            if (Result != null)
                Result(false);
            yield break;
        }

        Singleton<DebugUtil>.Instance.Debug("[ BUNDLE _DATA _LOAD _START ]");

        List<IAsyncLoader> asyncLoaders = new List<IAsyncLoader>();

        // The flag is cleared first so a value left over from the version stage cannot end the
        // wait at once. Both loads report through this one flag, which the local-data callback
        // sets and the game-data callback leaves alone, so the list holds the same object twice.
        DataTableManager.getInstance().IsLoaded = false;
        DataTableManager.getInstance().LoadFromGameData(Instance.DataAssetBundle.AssetBundleData, "gameData");
        asyncLoaders.Add(DataTableManager.getInstance());

        Singleton<DebugUtil>.Instance.Debug("[ BUNDLE GAME_DATA _LOAD _START ]");

        DataTableManager.getInstance().LoadFromLocalData(Instance.DataAssetBundle.AssetBundleData, "LocalData");
        asyncLoaders.Add(DataTableManager.getInstance());

        yield return Instance.StartCoroutine(WaitForAsyncLoadFinish(asyncLoaders, false));
        if (!AllLoaded(asyncLoaders))
        {
            if (Result != null)
                Result(false);
            yield break;
        }

        if (Result != null)
            Result(true);

        Singleton<DebugUtil>.Instance.Debug("[ BUNDLE DATA LOAD SUCC ]");
    }

    private static bool AllLoaded(IEnumerable<IAsyncLoader> loaders)
    {
        foreach (IAsyncLoader loader in loaders)
        {
            if (!loader.IsLoaded)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Polls IsLoaded every frame for up to 10 s of Time.time. Time.time is scaled time, so with
    /// Time.timeScale at 0 the limit never passes. On timeout the wait ends and the loaders that
    /// are not done are logged; the caller then reports false.
    /// </summary>
    public static IEnumerator WaitForAsyncLoadFinish(IEnumerable<IAsyncLoader> AsyncAssetManagers, bool Version = false)
    {
        if (AsyncAssetManagers == null)
            yield break;

        float startTime = Time.time;
        float endTime = startTime + 10f;
        bool allLoaded = true;

        while (true)
        {
            if (Time.time > endTime)
            {
                break;
            }

            allLoaded = AllLoaded(AsyncAssetManagers);

            if (allLoaded)
                break;

            yield return null;
        }

        if (!allLoaded)
        {
            foreach (IAsyncLoader loader in AsyncAssetManagers)
            {
                if (!loader.IsLoaded)
                {
                    Singleton<DebugUtil>.Instance.Debug("Load Failed: " + loader.GetType());
                }
            }
        }
    }
}
