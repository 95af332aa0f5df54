// Stands in for the Facebook Audience Network Unity SDK, native ads (AudienceNetwork.NativeAd).
// No ad is fetched: LoadAd raises NativeAdDidLoad and then NativeAdWillLogImpression on the next
// frame with stand-in texts; LoadIconImage gives a blank icon a frame later. Loads never fail.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace AudienceNetwork
{
    public delegate void FBNativeAdBridgeCallback();
    public delegate void FBNativeAdBridgeErrorCallback(string error);

    public class NativeAd : IDisposable
    {
        bool m_bDisposed;

        public FBNativeAdBridgeCallback NativeAdDidLoad { get; set; }
        public FBNativeAdBridgeCallback NativeAdWillLogImpression { get; set; }
        public FBNativeAdBridgeErrorCallback NativeAdDidFailWithError { get; set; }
        public FBNativeAdBridgeCallback NativeAdDidClick { get; set; }

        public string Title { get; private set; }
        public string SocialContext { get; private set; }
        public string CallToAction { get; private set; }
        public string IconImageURL { get; private set; }
        public Sprite IconImage { get; private set; }

        public NativeAd(string placementId)
        {
        }

        /// <summary>
        /// This body is empty in this stub. The real SDK uses this call to track the ad's
        /// impression and make the given buttons open the ad, so here no click is handled and
        /// NativeAdDidClick is never raised.
        /// </summary>
        public void RegisterGameObjectForImpression(GameObject gameObject, Button[] clickableButtons)
        {
        }

        public void LoadAd()
        {
            StandInFrames.Later(() =>
            {
                if (m_bDisposed)
                    return;
                Title = "Stand-in Ad";
                SocialContext = "";
                CallToAction = "Install Now";
                IconImageURL = "about:blank";
                NativeAdDidLoad?.Invoke();
                NativeAdWillLogImpression?.Invoke();
            });
        }

        public IEnumerator LoadIconImage(string url, Action<bool> callback)
        {
            yield return null;
            Texture2D texture = new Texture2D(64, 64);
            IconImage = Sprite.Create(texture, new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
            callback?.Invoke(true);
        }

        public void Dispose()
        {
            m_bDisposed = true;
        }

        public static implicit operator bool(NativeAd obj)
        {
            return obj != null && !obj.m_bDisposed;
        }
    }
}
