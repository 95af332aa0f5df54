// Stands in for the OneSignal Unity SDK 2.x (OneSignal, OSNotification*, and its bundled
// OneSignalPush.MiniJSON). Nothing is pushed: init, subscription and tags are kept and logged;
// IdsAvailable answers on the next frame with stand-in ids.
using System;
using System.Collections.Generic;
using UnityEngine;

public class OSNotificationPayload
{
    public string body;
    public Dictionary<string, object> additionalData;
}

public class OSNotification
{
    public OSNotificationPayload payload;
}

public class OSNotificationOpenedResult
{
    public OSNotification notification;
}

public class OneSignal
{
    public enum LOG_LEVEL { NONE, FATAL, ERROR, WARN, INFO, DEBUG, VERBOSE }

    public enum OSInFocusDisplayOption { None, InAppAlert, Notification }

    public delegate void NotificationReceived(OSNotification notification);
    public delegate void NotificationOpened(OSNotificationOpenedResult result);
    public delegate void IdsAvailableCallback(string playerID, string pushToken);

    public static bool Subscribed = true;
    public static readonly Dictionary<string, string> Tags = new Dictionary<string, string>();

    public class UnityBuilder
    {
        public NotificationReceived notificationReceivedDelegate;
        public NotificationOpened notificationOpenedDelegate;
        public OSInFocusDisplayOption displayOption = OSInFocusDisplayOption.InAppAlert;

        public UnityBuilder HandleNotificationReceived(NotificationReceived inNotificationReceivedDelegate)
        {
            notificationReceivedDelegate = inNotificationReceivedDelegate;
            return this;
        }

        public UnityBuilder HandleNotificationOpened(NotificationOpened inNotificationOpenedDelegate)
        {
            notificationOpenedDelegate = inNotificationOpenedDelegate;
            return this;
        }

        public UnityBuilder InFocusDisplaying(OSInFocusDisplayOption display)
        {
            displayOption = display;
            return this;
        }

        /// <summary>
        /// Only logs here. The received and opened handlers stored above are never called, unlike
        /// the OneSignal SDK, which hands them to its native plugin and calls them when a
        /// notification arrives or is opened.
        /// </summary>
        public void EndInit()
        {
            Debug.Log("[OneSignal stand-in] init");
        }
    }

    /// <summary>
    /// Empty in this stub. The OneSignal SDK sets its log level and on-screen alert level from
    /// these arguments.
    /// </summary>
    public static void SetLogLevel(LOG_LEVEL inLogLevel, LOG_LEVEL inVisualLevel)
    {
    }

    /// <summary>
    /// appID and googleProjectNumber are ignored here. The SDK registers the app with OneSignal
    /// using them.
    /// </summary>
    public static UnityBuilder StartInit(string appID, string googleProjectNumber = null)
    {
        return new UnityBuilder();
    }

    public static void IdsAvailable(IdsAvailableCallback inIdsAvailableDelegate)
    {
        StandInFrames.Later(() => inIdsAvailableDelegate("stand-in-player", "stand-in-push-token"));
    }

    public static void SetSubscription(bool enable)
    {
        Subscribed = enable;
        Debug.Log("[OneSignal stand-in] SetSubscription " + enable);
    }

    public static void SendTags(Dictionary<string, string> tags)
    {
        foreach (KeyValuePair<string, string> tag in tags)
            Tags[tag.Key] = tag.Value;
        Debug.Log("[OneSignal stand-in] SendTags " + OneSignalPush.MiniJSON.Json.Serialize(tags));
    }
}

namespace OneSignalPush.MiniJSON
{
    /// <summary>OneSignal's bundled MiniJSON: Serialize, handed on to System.Text.Json.</summary>
    public static class Json
    {
        static readonly System.Text.Json.JsonSerializerOptions s_Options = new System.Text.Json.JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static string Serialize(object obj)
        {
            return System.Text.Json.JsonSerializer.Serialize(obj, obj == null ? typeof(object) : obj.GetType(), s_Options);
        }
    }
}
