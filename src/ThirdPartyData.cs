using UnityEngine;
using com.alrivex.battlecat.data;

/// <summary>
/// The ad unit ids AdmobManager asks for. The real ids are not part of this project; these are
/// placeholders, as the other SDK keys are.
/// </summary>
public class ThirdPartyData : Singleton<ThirdPartyData>
{
    public string m_RectAdsID = "RECT_ADS_ID";
    public string m_InterstitialAdsID = "INTERSTITIAL_ADS_ID";

    /// <summary>
    /// One rewarded video unit per ADS_CALL_STATE, in its order.
    /// </summary>
    public string[] m_RewardAdsID = new string[]
    {
        "REWARD_ADS_ID_NONE",
        "REWARD_ADS_ID_PRESENT",
        "REWARD_ADS_ID_BUFF",
        "REWARD_ADS_ID_SHOP",
        "REWARD_ADS_ID_ROULETTE",
        "REWARD_ADS_ID_STONE",
        "REWARD_ADS_ID_SKILL",
    };

    public string GetRectAdsID()
    {
        return m_RectAdsID;
    }

    public string GetInterstitialAdsID()
    {
        return m_InterstitialAdsID;
    }

    public string GetAdsRewardID(ADS_CALL_STATE State)
    {
        return m_RewardAdsID[(int)State];
    }
}
