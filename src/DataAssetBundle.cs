using UnityEngine;
using Data;

/// <summary>
/// One asset bundle fetched through BundleManager's AssetLoadManager. IsLoaded is set when the
/// download ends, whether or not it brought a bundle, so the wait also ends on a failed download.
/// </summary>
public class DataAssetBundle : DataManager, IAsyncLoader
{
    public bool IsLoaded { get; set; }

    public AssetBundle AssetBundleData { get; private set; }

    public override void LoadAssetBundle(string url, int Version = -1)
    {
        BundleManager.Instance.AssetLoadManager.LoadFromWww(url, Version, null, (WWW www) =>
        {
            if (www != null)
            {
                AssetBundleData = www.assetBundle;
            }
            IsLoaded = true;
        });
    }
}
