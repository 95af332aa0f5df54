using UnityEngine;

/// <summary>
/// Native ad slot that popups and lists hold and refresh with UpdateNativeAds; FAN_NativeAds and
/// ChartBoost_NativeAds fill it from their ad network.
/// </summary>
public class Native_ADS : MonoBehaviour
{
    public virtual void UpdateNativeAds()
    {
    }
}
