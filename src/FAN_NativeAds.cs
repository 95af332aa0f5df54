/*
 * Shows an Audience Network native ad in a UI panel. InitNativeAds fills unset UI references. Each
 * LoadNativeAds that passes the UpdateTime gate creates a new NativeAd, registers the panel and
 * button with it, wires its callbacks and starts loading. On success the icon is fetched, the
 * panel is filled once for that request, the previous ad is disposed and the new one is kept as
 * PastNative. On failure the new ad is disposed, Native falls back to PastNative and the button
 * runs the saved click action instead.
 */
using UnityEngine;
using AudienceNetwork;
using UnityEngine.UI;
using com.alrivex.battlecat.data;

public class FAN_NativeAds : Native_ADS
{
    [Header("PLACEMENT_ID : ")]
    public string PlacementID;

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
    public OnActiveCallback OnActiveEventHandler;

    /// <summary>
    /// Native is the ad of the current request; PastNative is the last ad that filled the panel.
    /// </summary>
    protected NativeAd Native;
    protected NativeAd PastNative;

    /// <summary>
    /// Active makes the panel fill happen at most once per request, and Failed does the same for
    /// the failure handler; both are reset by every LoadNativeAds.
    /// </summary>
    protected bool Active = false;
    protected bool Failed = false;

    protected int LoadCount = 0;

    public bool SprSucc = false;

    public double UpdateTime = 0;

    /// <summary>
    /// Click action from the last LoadNativeAds, reused by UpdateNativeAds and by the failure
    /// handler.
    /// </summary>
    protected UnityEngine.Events.UnityAction SaveClickEvent;

    void OnDestroy()
    {
        NativeDispose();
        Debug.Log("NativeAdTest was destroyed!");
    }

    void NativeDispose()
    {
        if (Native)
        {
            Native.Dispose();
            Native = null;
        }
    }

    /// <summary>
    /// A placement ID set in the inspector takes precedence over ID, and each UI argument only
    /// fills a reference that is still null.
    /// </summary>
    public void InitNativeAds(string ID , Button OnEvent, Image TargetSpt, Text TitleText, Text CommentText, Text CallbackText, Image FIconImg)
    {
        if (string.IsNullOrEmpty(PlacementID))
        {
            PlacementID = ID;
        }

        OnButton = OnButton == null ? OnEvent : OnButton;
        AdsImg = AdsImg == null ? TargetSpt : AdsImg;
        MainText = MainText == null ? TitleText : MainText;
        SubText = SubText == null ? CommentText : SubText;
        CallText = CallText == null ? CallbackText : CallText;
        IconImg = IconImg == null ? FIconImg : IconImg;
    }

    /// <summary>
    /// Reloads with the click action of the last load.
    /// </summary>
    public override void UpdateNativeAds()
    {
        LoadNativeAds(SaveClickEvent);
    }

    public void LoadNativeAds(UnityEngine.Events.UnityAction ClickEvent)
    {
        if (UpdateTime > (GameTimer.Instance.CurrentTime)) { return; }

        gameObject.SetActive(true);

        // Every call that passes the gate builds a fresh ad object rather than reusing the
        // previous one.
        NativeAd Temp = new NativeAd(PlacementID);

        if (Temp == null)
        {
            return;
        }

        Native = Temp;

        SaveClickEvent = ClickEvent;

        // The SDK tracks impressions on this GameObject and takes clicks from OnButton.
        Native.RegisterGameObjectForImpression(gameObject, new Button[] { OnButton });
        Active = false;
        Failed = false;

        Native.NativeAdDidLoad = () =>
        {
            StartCoroutine(Native.LoadIconImage(Native.IconImageURL, (Callback) => {

                if (Callback == true)
                {
                    // Once the panel is filled for this request, further icon callbacks are
                    // ignored.
                    if (Active == true)
                    {
                        return;
                    }

                    AdsImg.sprite = Native.IconImage;

                    MainText.text = Native.Title;
                    SubText.text = Native.SocialContext;
                    CallText.text = Native.CallToAction;

                    SubText.gameObject.SetActive(false);
                    IconImg.gameObject.SetActive(true);
                    CallText.gameObject.SetActive(true);

                    Active = true;
                    SprSucc = true;

                    // The previously shown ad is disposed before the current one takes its place,
                    // so Native and PastNative then refer to the same object.
                    if (PastNative != null)
                    {
                        PastNative.Dispose();
                        PastNative = null;
                    }

                    PastNative = Native;
                    // No new load is accepted for 300 game-time units after a successful fill.
                    UpdateTime = GameTimer.Instance.CurrentTime + 300d;

                    Debug.Log("[PLACEMENT LOAD ID : " + PlacementID + " LoadTitle : " + Native.Title);
                    Debug.Log("[FAN_NATIVEADS : UpdateTime : ]" + UpdateTime);
                }
            }));
        };

        Native.NativeAdDidFailWithError = (string error) =>
        {
            if (Failed == true)
            {
                return;
            }

            if (Native != null)
            {
                Native.Dispose();
                // Falls back to the last shown ad, or null, so that later uses of Native refer to
                // an ad that actually loaded.
                Native = (PastNative != null) ? PastNative : null;
            }

            // Listeners added at runtime are replaced by the saved click action, so the button
            // still does something without an ad.
            OnButton.onClick.RemoveAllListeners();
            OnButton.onClick.AddListener(SaveClickEvent);
            
            Failed = true;

            Debug.Log("Native ad failed to load with error: " + error);
        };

        Native.NativeAdWillLogImpression = () =>
        {
            Debug.Log("Native ad logged impression.");
        };

        Native.NativeAdDidClick = () =>
        {
            Debug.Log("Native ad clicked.");
        };

        Native.LoadAd();
        Debug.Log("[ FAN_NATIVE_ADS_LOAD ]");
    }

}
