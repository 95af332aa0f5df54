// Stands in for the Google Mobile Ads Unity plugin, legacy API (GoogleMobileAds.Api: BannerView,
// InterstitialAd, RewardBasedVideoAd, AdRequest, AdSize, AdPosition, Reward,
// AdFailedToLoadEventArgs). No ad is fetched or drawn: a load raises OnAdLoaded on a later frame;
// Show raises, on a later frame, OnAdOpening, OnAdStarted, OnAdRewarded (rewarded video) and
// OnAdClosed, in that order; the rewarded video pauses the app (OnApplicationPause true, then
// false) after OnAdOpening and until after OnAdClosed, as its own activity does on Android.
// Loads never fail.
using System;
using UnityEngine;

#pragma warning disable CS0067 // events for failures and leaving the app, which the stand-in never raises

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static AdSize MediumRectangle { get; } = new AdSize();
    }

    public enum AdPosition
    {
        Center
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class BannerView
    {
        bool m_bDestroyed;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
            StandInFrames.Later(() => { if (!m_bDestroyed) OnAdLoaded?.Invoke(this, EventArgs.Empty); });
        }

        public void Show()
        {
            Debug.Log("[Google Mobile Ads stand-in] banner shown");
        }

        public void Destroy()
        {
            m_bDestroyed = true;
        }
    }

    public class InterstitialAd
    {
        bool m_bLoaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            StandInFrames.Later(() => { m_bLoaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); });
        }

        public bool IsLoaded()
        {
            return m_bLoaded;
        }

        public void Show()
        {
            if (!m_bLoaded)
                return;
            m_bLoaded = false;
            StandInFrames.Later(() =>
            {
                OnAdOpening?.Invoke(this, EventArgs.Empty);
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }

    public class RewardBasedVideoAd
    {
        bool m_bLoaded;

        static RewardBasedVideoAd s_Instance;
        static int s_nSession;

        /// <summary>One per run, so handlers of a run that was reset are not called in the next.</summary>
        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (s_Instance == null || s_nSession != StandInFrames.Session)
                {
                    s_Instance = new RewardBasedVideoAd();
                    s_nSession = StandInFrames.Session;
                }
                return s_Instance;
            }
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            StandInFrames.Later(() => { m_bLoaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); });
        }

        public bool IsLoaded()
        {
            return m_bLoaded;
        }

        public void Show()
        {
            if (!m_bLoaded)
                return;
            m_bLoaded = false;
            StandInFrames.Later(() =>
            {
                OnAdOpening?.Invoke(this, EventArgs.Empty);
                // The video plays in its own activity, so the app is paused while it shows.
                EngineHost.Pause(true);
                OnAdStarted?.Invoke(this, EventArgs.Empty);
                OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
                OnAdClosed?.Invoke(this, EventArgs.Empty);
                EngineHost.Pause(false);
            });
        }
    }
}
