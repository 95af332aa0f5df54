using UnityEngine;
using System;
using System.Collections;
using LitJson;
using com.alrivex.battlecat.server;

/// <summary>
/// The player's save on the Firebase server, through FireBaseManager: each Save*Data uploads the
/// matching LocalServer container to UserId/&lt;container class name&gt;, and LoadAllData reads
/// them back into LocalServer.
/// </summary>
public class FirebaseServer : Singleton<FirebaseServer>
{
    /// <summary>
    /// The Google platform id, or the Firebase anonymous id of a guest (set by PlatformManager).
    /// </summary>
    public string UserId = string.Empty;

    public void SaveBaseData()          { upLoad(LocalServer.getInstance().getLocalPlayerBaseData); }
    public void SaveHeroData()          { upLoad(LocalServer.getInstance().getLocalHeroData); }
    public void SaveMerceanryData()     { upLoad(LocalServer.getInstance().getLocalMercenary); }
    public void SaveShopData()          { upLoad(LocalServer.getInstance().getLocalShopDataManager); }
    public void SaveSkillData()         { upLoad(LocalServer.getInstance().getLocalSkillDataManager); }
    public void SaveElfData()           { upLoad(LocalServer.getInstance().getLocalElfManager); }
    public void SaveTreasureData()      { upLoad(LocalServer.getInstance().getLocalTreasureManager); }
    public void SaveDailyMissionData()  { upLoad(LocalServer.getInstance().getLocalDailyMissionManager); }
    public void SaveDailyTutorialData() { upLoad(LocalServer.getInstance().getLocalTutorialManager); }
    public void SaveTodayAttendData()   { upLoad(LocalServer.getInstance().getLocalAttendData); }

    /// <summary>
    /// Everything above, plus the stage, the formations found and the records, which have no
    /// save of their own here. The login type and the options stay on the device.
    /// </summary>
    public void SaveAllData()
    {
        SaveBaseData();
        SaveHeroData();
        SaveMerceanryData();
        SaveShopData();
        SaveSkillData();
        SaveElfData();
        SaveTreasureData();
        SaveDailyMissionData();
        SaveDailyTutorialData();
        SaveTodayAttendData();
        upLoad(LocalServer.getInstance().getLocalStageData);
        upLoad(LocalServer.getInstance().getLocalCombineManager);
        upLoad(LocalServer.getInstance().getLocalGameRecord);
    }

    /// <summary>
    /// Each saved container replaces the local one and its file; with nothing saved on the server
    /// the local data stays as it is. The callback runs either way.
    /// </summary>
    public void LoadAllData(Action pLoadComplete)
    {
        StartCoroutine(loadAllData(pLoadComplete));
    }

    IEnumerator loadAllData(Action pLoadComplete)
    {
        bool bReceive = false;
        string szJson = null;

        // The answer may come on a task thread, so it is only taken here and applied on the next
        // frames.
        yield return StartCoroutine(Singleton<FireBaseManager>.Instance.GetUserAllData(UserId, (value) =>
        {
            szJson = value;
            bReceive = true;
        }));

        while (!bReceive)
        {
            yield return null;
        }

        JsonData pUserData = string.IsNullOrEmpty(szJson) ? null : JsonMapper.ToObject(szJson);
        if (pUserData != null && pUserData.IsObject)
        {
            foreach (string szName in pUserData.Keys)
            {
                LocalServer.getInstance().SaveServerData(szName, pUserData[szName].ToJson());
            }
            LocalServer.getInstance().LoadLocalData();
        }

        if (pLoadComplete != null)
        {
            pLoadComplete();
        }
    }

    void upLoad<T>(T pData)
    {
        Singleton<FireBaseManager>.Instance.UpLoadRawData(typeof(T).Name, UserId, pData);
    }
}
