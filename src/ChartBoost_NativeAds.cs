/*
 * Shows a Chartboost in-play ad inside a UI panel. InitNativeAds fills any unset UI references,
 * subscribes to SDK events and starts caching for the location. LoadNativeAds, reached through
 * UpdateNativeAds, either requests caching and returns, or takes the cached ad, waits in ImageLoad
 * for its icon, fills the panel and blocks reloads for 300 game-time units through UpdateTime.
 * Clicks reach the ad through OnURLClick only after a sprite has been set, and a load failure
 * hands OnURLClick to OnActiveEventHandler.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using ChartboostSDK;
using System;
using com.alrivex.battlecat.data;

public class ChartBoost_NativeAds : Native_ADS
{
    /// <summary>
    /// A location name set in the inspector takes precedence over the one passed to InitNativeAds.
    /// </summary>
    [Header("LOCATION_ID : ")]
    public string LOCATION_ID;

    [Header("APP_ID | SIGNATURE : ")]
    public string APPID;
    public string APPSIGNATURE;

    [Header("INSTALL : ")]
    public Button OnButton;

    [Header("ADS_IMG : ")]
    public Image AdsImg;

    [Header("TEXT : ")]
    public Text MainText;
    public Text SubText;
    public Text CallText;

    [Header("ICON : ")]
    public Image IconImg;
    public OnEventCallback OnActiveEventHandler;

    /// <summary>
    /// In-play ad taken from the SDK cache by LoadNativeAds; it stays null until then, and
    /// OnURLClick checks for that.
    /// </summary>
    protected CBInPlay Native;
    protected bool IsCache = false;
    public bool SprSucc = false;

    /// <summary>
    /// Game time before which LoadNativeAds returns at once; 0 lets the first load through, and a
    /// load at CurrentTime 1000 sets it to 1300.
    /// </summary>
    public double UpdateTime = 0;

    public void Awake()
    {
    }

    /// <summary>
    /// Each argument only fills a reference that is still null, so references assigned in the
    /// inspector win. Run this before LoadNativeAds, which uses these references. Each call adds
    /// another click listener and another set of SDK event subscriptions.
    /// </summary>
    public void InitNativeAds(string Location, Button OnEvent, Image TargetSpt, Text TitleText, Text CommentText, Text CallbackText, Image FIconImg)
    {
        OnButton = OnButton == null ? OnEvent : OnButton;
        AdsImg = AdsImg == null ? TargetSpt : AdsImg;
        MainText = MainText == null ? TitleText : MainText;
        SubText = SubText == null ? CommentText : SubText;
        CallText = CallText == null ? CallbackText : CallText;

        SubText = SubText == null ? CommentText : SubText;
        CallText = CallText == null ? CallbackText : CallText;
        IconImg = IconImg == null ? FIconImg : IconImg;

        if (string.IsNullOrEmpty(LOCATION_ID))
        {
            LOCATION_ID = Location;
        }

        OnButton.onClick.AddListener(OnURLClick);
        Chartboost.didInitialize += didInitialize;

        Chartboost.didFailToLoadInPlay += OnInPlayFailToLoad;

        // Caching starts here so that the first LoadNativeAds may already find a cached ad.
        Chartboost.cacheInPlay(CBLocation.locationFromName(LOCATION_ID));
    }

    void didInitialize(bool status)
    {
        Debug.Log(string.Format("didInitialize: {0}", status));
    }

    public void OnCacheInPlay(CBLocation Location)
    {
        // SDK events are raised for every location, so events for other location names are
        // ignored.
        if (!Location.Equals(CBLocation.locationFromName(LOCATION_ID))) { return; }

        IsCache  = Chartboost.hasInPlay(CBLocation.locationFromName(LOCATION_ID));
        Debug.Log("[CHART_BOOST : CACHE DATA LOADED ]");
    }

    public void OnInPlayFailToLoad(CBLocation Location, CBImpressionError Error)
    {
        if (!Location.Equals(CBLocation.locationFromName(LOCATION_ID))) { return; }
        // Passes this component's own click handler to whoever listens for the failure.
        OnActiveEventHandler?.Invoke(OnURLClick) ;
        Debug.Log(string.Format("didFailToLoadInPlay: {0} at location: {1}", Error, Location));
    }

    public override void UpdateNativeAds()
    {
        LoadNativeAds();
    }

    public void LoadNativeAds()
    {
        if(UpdateTime > (GameTimer.Instance.CurrentTime)){ return; }

        // The GameObject is activated here because StartCoroutine below needs it to be active.
        gameObject.SetActive(true);
        Debug.Log("[CHART_BOOST] LOAD FUNC ACTIVE");

        IsCache = Chartboost.hasInPlay(CBLocation.locationFromName(LOCATION_ID));

        // With nothing cached, this call only requests a cache and returns, so a later
        // UpdateNativeAds is needed to show the ad.
        if (!IsCache)
        {
            Debug.Log("[CHART_BOOST : NO CACHE DATA ]");
            Chartboost.cacheInPlay(CBLocation.locationFromName(LOCATION_ID));
            Debug.Log("[CHART_BOOST : CACHE DATA LOAD START ]");

            return;
        }

        Debug.Log("[CHART_BOOST : INPLAY DATA : ]" + IsCache);

        if(IsCache)
        {
            Native = Chartboost.getInPlay(CBLocation.locationFromName(LOCATION_ID));

            if (Native != null)
            {
                Native.show();
            }

            // The callback runs only if the icon is available after ImageLoad. Otherwise the panel
            // and UpdateTime stay unchanged, and the next call tries again.
            StartCoroutine(ImageLoad((Result) => {
                if (Result == true)
                {
                    Texture2D TempIcon = Native.appIcon;
                    // Sprite covers the whole icon texture, with its pivot in the centre.
                    Sprite Temp = Sprite.Create(TempIcon, new Rect(0.0f, 0.0f, TempIcon.width, TempIcon.height), new Vector2(0.5f, 0.5f));

                    AdsImg.sprite = Temp;
                    MainText.text = Native.appName;

                    SprSucc = true;

                    SubText.gameObject.SetActive(false);
                    IconImg.gameObject.SetActive(false);
                    
                    CallText.gameObject.SetActive(true);
                    CallText.text = "Install\nNow";

                    // Clearing the listeners first keeps the listener from InitNativeAds from
                    // stacking with this one.
                    OnButton.onClick.RemoveAllListeners();
                    OnButton.onClick.AddListener(OnURLClick);

                    Debug.Log("[CHART_BOOST : ADS LOADED ]");

                    UpdateTime = (GameTimer.Instance.CurrentTime) + 300d;
                    Debug.Log("[CHART_BOOST : UpdateTime : ]" + UpdateTime);
                }
            }));
        }
    }
    public void OnURLClick()
    {
        // A set sprite means a load has completed, so clicks before the first successful load do
        // nothing.
        if (Native != null &&  AdsImg.sprite != null)
        {
            Native.click();
        }
    }

    /// <summary>
    /// Waits one frame if the icon is still missing, then checks once more. Result is invoked only
    /// with true and is never called on failure.
    /// </summary>
    public IEnumerator ImageLoad(Action<bool> Result)
    {
        if (Native.appIcon == null)
        {
            yield return null;
        }

        if(Native.appIcon != null && Result != null)
        {
            Result.Invoke(true);
        }
    }
}
