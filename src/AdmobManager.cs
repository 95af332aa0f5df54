/*
 * Drives three kinds of Google Mobile Ads (a centred medium-rectangle banner, an interstitial and
 * a rewarded video) and starts the AppLovin SDK once. For rewarded video, CreatVideoBaseAds hooks
 * the shared SDK instance and preloads the BUFF_STATE placement, and ShowRewardBasedVideo either
 * shows the loaded video or requests one and reports failure. Results come back through SDK
 * events, which fire the stored callback once, log to analytics, dispatch game messages and queue
 * the next load. Update runs a 10-second timer that starts at each show and stops on the opened or
 * started event. ShowRewardBasedVideo, ShowInterstitialAds, ShowBannerAds and DestroyBannerAds use
 * their ad object directly, so it must be created first.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.message;

public class AdmobManager : Singleton<AdmobManager>
{
    protected BannerView BannerAds;
    protected InterstitialAd InterstitialAds;
    protected RewardBasedVideoAd RewardAds;

    //	Variable
    bool m_bInitAsSDK;
    /// <summary>
    /// Set only after the handlers are attached, so they are never added twice to the shared
    /// instance.
    /// </summary>
    bool m_bCreateBaseVideo=false;

    /// <summary>
    /// Cleared at each new request and set by the loaded event; read through
    /// isRewardVideoLoadComplete.
    /// </summary>
    bool m_bRewardVideoLoadComplete=false;
    /// <summary>
    /// Placement of the most recent load request, which the failure retry requests again.
    /// </summary>
    ADS_CALL_STATE m_eRewardLoadState;
    

    /// <summary>
    /// Seconds since a video was shown with no opened or started event; counted only while
    /// CheckStart is true.
    /// </summary>
    float CheckTime;
    bool CheckStart=false;

    public ADS_CALL_BANNER_STATE CurBannerCallState;
    /// <summary>
    /// Placement last asked to show, used for analytics labels and for the reload after close or
    /// timeout.
    /// </summary>
    public ADS_CALL_STATE CurRewardCallState;

    /// <summary>
    /// Fired once per show and then set to null, so later events reach a new caller only after a
    /// new show.
    /// </summary>
    onAdsViewComplete RewardCallback;
    onAdsViewComplete RequestBannerCallback;

    /// <summary>
    /// Listeners get false at each new request and true when a video finishes loading.
    /// </summary>
    public onAdsViewComplete RewardVideoLoaded;

    protected System.Collections.Generic.List<ADS_CALL_STATE> PreLoadList=new System.Collections.Generic.List<ADS_CALL_STATE>();

    

    public void InitAsSDK()
    {
        // Repeat calls return here, so the SDK is initialised only once.
        if (m_bInitAsSDK)
            return;

        m_bInitAsSDK = true;
        
        AppLovin.InitializeSdk();
    }

    public void CreateBanner()
    {
        string adUnitId = Singleton<ThirdPartyData>.Instance.GetRectAdsID();
        BannerAds = new BannerView(adUnitId, AdSize.MediumRectangle, AdPosition.Center);
        BannerAds.OnAdLoaded += HandleAdLoaded;
        BannerAds.OnAdFailedToLoad += HandleAdFailedToLoad;
        // HandleAdOpened is attached to OnAdLoaded, so the banner callback gets true when loading
        // finishes.
        BannerAds.OnAdLoaded += HandleAdOpened;
        BannerAds.OnAdClosed += HandleAdClosed;
        BannerAds.OnAdLeavingApplication += HandleAdLeftApplication;
    }

    /// <summary>
    /// Any previous banner is destroyed first, so only one banner view exists after the call.
    /// </summary>
    public void RequestBanner(onAdsViewComplete Callback)
    {
        if (BannerAds!=null)
        {
            CloseBanner();
        }
        string adUnitId = Singleton<ThirdPartyData>.Instance.GetRectAdsID();
        BannerAds = new BannerView(adUnitId, AdSize.MediumRectangle, AdPosition.Center);
        BannerAds.OnAdLoaded += HandleAdLoaded;
        BannerAds.OnAdFailedToLoad += HandleAdFailedToLoad;
        BannerAds.OnAdLoaded += HandleAdOpened;
        BannerAds.OnAdClosed += HandleAdClosed;
        BannerAds.OnAdLeavingApplication += HandleAdLeftApplication;

        BannerAds.LoadAd(CreateAdRequest());
        RequestBannerCallback=Callback;
    }

    public void CreateInterstitialAds()
    {
        string adUnitId = Singleton<ThirdPartyData>.Instance.GetInterstitialAdsID();
        InterstitialAds = new InterstitialAd(adUnitId);
        InterstitialAds.OnAdLoaded += HandleInterstitialLoaded;
        InterstitialAds.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        InterstitialAds.OnAdOpening += HandleInterstitialOpened;
        InterstitialAds.OnAdClosed += HandleInterstitialClosed;
        InterstitialAds.OnAdLeavingApplication += HandleInterstitialLeftApplication;       
    }

    public void CreatVideoBaseAds()
    {
        if (m_bCreateBaseVideo)
            return;

        if (RewardAds!=null)
            return;

        // The rewarded video object is the SDK's shared instance, not a new one.
        RewardAds = RewardBasedVideoAd.Instance;
        if (RewardAds==null)
        {
            Debug.Log("RewardAds Instance NULL");    
            return;
        }

        RewardAds.OnAdLoaded += HandleRewardBasedVideoLoaded;
        RewardAds.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        RewardAds.OnAdOpening += HandleRewardBasedVideoOpened;
        RewardAds.OnAdStarted += HandleRewardBasedVideoStarted;
		RewardAds.OnAdRewarded += HandleRewardBasedVideoRewarded;
        RewardAds.OnAdClosed += HandleRewardBasedVideoClosed;
        RewardAds.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

        // If Instance was null the flag stays false, so a later call tries again.
        m_bCreateBaseVideo = true;

        PreCacheVideo();
    }

    public void PreCacheVideo()
    {
        RequestRewardBasedVideo(ADS_CALL_STATE.BUFF_STATE);
    }

    public void CloseBanner()
    {
        if (BannerAds==null)
            return;

       BannerAds.Destroy();
       BannerAds=null;
    }

    public void RequestInterstitial()
    {
        // With no interstitial yet, this call only creates it and does not load, so a second call
        // starts the first load.
        if(InterstitialAds==null)
        {
            CreateInterstitialAds();
            return;   
        }

        InterstitialAds.LoadAd(CreateAdRequest()); 
    }

    /// <summary>
    /// Records the placement and resets the ready state before loading. If no video object exists
    /// yet, loading goes through CreatVideoBaseAds. For example, a SHOP_STATE call then becomes a
    /// BUFF_STATE load, and m_eRewardLoadState ends as BUFF_STATE.
    /// </summary>
    public void RequestRewardBasedVideo(ADS_CALL_STATE State)
    {
        string adUnitId = Singleton<ThirdPartyData>.Instance.GetAdsRewardID(State);
        m_eRewardLoadState=State;
        
        m_bRewardVideoLoadComplete=false;
        // Listeners learn that no video is ready even when the load is deferred.
        if (RewardVideoLoaded!=null)
        {
            RewardVideoLoaded(false);
        }

        if (RewardAds==null)
        {
            CreatVideoBaseAds();
            return;
        }

        RewardAds.LoadAd(CreateAdRequest(), adUnitId);
        Debug.Log("[ADS_REWARD_VIDEO : " + adUnitId);

    }

    // Create a request object
    AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder().Build();
    }

    public void ShowInterstitialAds()
    {
        // HandleInterstitialLoaded calls back into this method, so a request made here shows the
        // ad as soon as it loads.
        if (InterstitialAds.IsLoaded()) {
            InterstitialAds.Show();
        } else
        { 
            RequestInterstitial();
        }            
    }

    /// <summary>
    /// Gives the analytics label for a placement; any value not listed maps to NONE_STATE.
    /// </summary>
    public string GetState(ADS_CALL_STATE State)
    {
        if (State == ADS_CALL_STATE.PRESENT_STATE)
            return "PRESENT_STATE";
		else if (State == ADS_CALL_STATE.BUFF_STATE)
			return "BUFF_STATE";
        else if (State == ADS_CALL_STATE.SHOP_STATE)
            return "SHOP_STATE";
        else if (State == ADS_CALL_STATE.ROULETTE_STATE)
            return "ROULETTE_STATE";
        else if (State == ADS_CALL_STATE.STONE_STATE)
            return "STONE_STATE";
        else if (State == ADS_CALL_STATE.SKILL_STATE)
            return "SKILL_STATE";
        else            
            return "NONE_STATE";
    }

 
    /// <summary>
    /// If a video is ready it is shown and the stall timer starts; otherwise a load for this
    /// placement is requested, nothing is shown and a failed end is reported.
    /// </summary>
    public void ShowRewardBasedVideo(ADS_CALL_STATE State, onAdsViewComplete Callback = null)
    {
        Singleton<FireBaseAnalyticsManager>.Instance.LogEvent("ADS", GetState(State), "Open");
        // The start message is sent before the loaded check, so a failed show sends both START and
        // END_FAIL.
        MessageDispatcher.getInstance().dispatchMessage(null,
            null, E_MESSAGETYPE.E_REWARD_ADS_START, 0.0F, null);

        RewardCallback = Callback;
        CurRewardCallState=State;        
        if (RewardAds.IsLoaded()){  
            RewardAds.Show();
            RewardCallback=Callback;
            // Starts the stall timer that Update checks and the opened or started events stop.
            CheckStart=true;
        }else {
            RequestRewardBasedVideo(State);            
            MessageDispatcher.getInstance().dispatchMessage(null,
                null, E_MESSAGETYPE.E_REWARD_ADS_END_FAIL, 0.0F, null);
            // The caller hears of the failure at once while the new load runs in the background.
            if (RewardCallback!=null)
                RewardCallback(false);
            RewardCallback=null;
        }
    }

    public void ShowBannerAds(onAdsViewComplete Callback)
    {
        // The callback is told true right after Show, without waiting for an SDK event.
        RequestBannerCallback=Callback;

        BannerAds.Show();

        if (RequestBannerCallback!=null)
            RequestBannerCallback(true);

    }

    public void DestroyBannerAds()
    {
        BannerAds.Destroy();
    }

    public void Update()
    {
        if (CheckStart == false)
            return;
        
        CheckTime += Time.deltaTime;
        Debug.Log("CheckTime : "+CheckTime);
        // If neither opened nor started arrives within 10 s (about 625 frames at 0.016 s each), a
        // fresh load is requested and failure is broadcast. RewardCallback is left set, so a later
        // rewarded or closed event still reaches it.
        if (CheckTime >= 10.0F)
        {
            CheckTime = 0.0F;
            CheckStart=false;
            RequestRewardBasedVideo(CurRewardCallState);
            MessageDispatcher.getInstance().dispatchMessage(null,
                null, E_MESSAGETYPE.E_REWARD_ADS_END_FAIL, 0.0F, null);

        }
    }

    #region Banner callback handlers

    public void HandleAdLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLoaded event received.");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdOpened event received");

        // Runs on the banner's load event, so it reports a successful load.
        if (RequestBannerCallback!=null)
            RequestBannerCallback(true);
        
    }

    void HandleAdClosing(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdClosing event received");
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdClosed event received");

        if (RequestBannerCallback!=null)
            RequestBannerCallback(false);
        
        // Cleared so a closed banner does not report again.
        RequestBannerCallback=null;
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLeftApplication event received");
    }

    #endregion

    #region Interstitial callback handlers

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLoaded event received.");
        // Showing on load means each successful interstitial request ends in a display.
        ShowInterstitialAds();
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialOpened event received");
    }

    void HandleInterstitialClosing(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialClosing event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialClosed event received");
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLeftApplication event received");
    }

    #endregion

    #region RewardBasedVideo callback handlers

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoLoaded event received.");        
        // Set before notifying, so listeners that read isRewardVideoLoadComplete see true.
        m_bRewardVideoLoadComplete=true;
        if (RewardVideoLoaded!=null)
            RewardVideoLoaded(true);
    }

    public bool isRewardVideoLoadComplete
    {
        get
        {
            return m_bRewardVideoLoadComplete;
        }
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
            "HandleRewardBasedVideoFailedToLoad event received with message: "
                             + args.Message);

        // The placement that failed is requested again after a pause, so an unbroken failure
        // does not hammer the ad network.
        StartCoroutine(RetryRewardBasedVideo(m_eRewardLoadState));
    }

    /// <summary>
    /// Takes the placement at the moment of failure, so a request made during the 10 s wait is
    /// followed by a retry of the older placement.
    /// </summary>
    System.Collections.IEnumerator RetryRewardBasedVideo(ADS_CALL_STATE State)
    {
        yield return new WaitForSeconds(10.0F);
        RequestRewardBasedVideo(State);
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoOpened event received");
        // Stops the timer without resetting CheckTime, so time already counted carries into the
        // next show unless the started event resets it.
        CheckStart=false;
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoStarted event received");
        CheckStart=false;
        // Resetting here makes the next show count from zero.
        CheckTime = 0.0F;
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoClosed event received");

        // The rewarded event clears RewardCallback before the close, so the caller gets false only
        // when the video closes unrewarded.
        if (RewardCallback!=null)
            RewardCallback(false);

        // Logged on every close, including closes that follow a reward.
        Singleton<FireBaseAnalyticsManager>.Instance.LogEvent("ADS", GetState(CurRewardCallState), "Fail");
        RewardCallback=null;

        MessageDispatcher.getInstance().dispatchMessage(null,
            null, E_MESSAGETYPE.E_WEBVIEW_END, 0.0F, null);
        // Reloads the same placement so the next show can run at once.
        RequestRewardBasedVideo(CurRewardCallState);
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
		string type = args.Type;
		double amount = args.Amount;
        MonoBehaviour.print(
            "HandleRewardBasedVideoRewarded event received for "
                        + amount.ToString() + " " + type);
        // Success is broadcast before the callback, so message listeners see the reward first.
        MessageDispatcher.getInstance().dispatchMessage(null,
            null, E_MESSAGETYPE.E_REWARD_ADS_END_SUCCESS, 0.0F, null);

        if (RewardCallback!=null)
            RewardCallback(true);

        Singleton<FireBaseAnalyticsManager>.Instance.LogEvent("ADS", GetState(CurRewardCallState), "Success");
        // Clearing here keeps the closed event from also reporting false to this caller.
        RewardCallback=null;
    }

	public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoLeftApplication event received");
    }

    #endregion


    public void removeEventListener()
    {
        // Drops every subscriber at once, not just one.
        RewardVideoLoaded= null;
    }
}
