/*
 * Sets up OneSignal push once and keeps the "State" tag in line with the locally saved push
 * option. InitPushNoti registers the handlers, and the IDs callback then runs
 * checkAndroidPushState, which sends "on" or "off" based on the saved option. setNotiState changes
 * the subscription, the tag and the saved option together. The two notification handlers only
 * write the message and extra data to the debug log.
 */
using UnityEngine;
using System.Collections.Generic;
using OneSignalPush.MiniJSON;
using com.alrivex.battlecat.server;

namespace com.alrivex.battlecat.plugin
{
    public class PushNotiManager : Singleton<PushNotiManager>
    {
        bool m_bInitPush = false;

        /// <summary>
        /// 푸쉬 초기화
        /// </summary>
        public void InitPushNoti()
        {
            // Guards against registering the handlers and the IDs callback more than once.
            if (m_bInitPush)
            {
                return;
            }

            // Verbose logging goes to the log, while visual log alerts stay off.
            OneSignal.SetLogLevel(OneSignal.LOG_LEVEL.VERBOSE, OneSignal.LOG_LEVEL.NONE);
            // The in-focus option still shows the notification while the app is in the foreground.
            OneSignal.StartInit("ONESIGNAL_APP_ID", "GOOGLE_PROJECT_NUMBER")
                .HandleNotificationReceived(HandleNotificationReceived)
                .HandleNotificationOpened(HandleNotificationOpened)
                .InFocusDisplaying(OneSignal.OSInFocusDisplayOption.Notification)
                .EndInit();
            // Tag syncing waits until OneSignal returns the user ID and push token; both arguments
            // are ignored.
            OneSignal.IdsAvailable(IdsAvailable);

            m_bInitPush = true;
        }

        void IdsAvailable(string userID, string pushToken)
        {
            checkAndroidPushState();
        }

        /// <summary>
        /// 푸쉬 상태 변경 후 옵션 저장
        /// </summary>
        /// <param name="bState"></param>
        public void setNotiState(bool bState)
        {
            // Both branches change the subscription, the tag and the saved option together, so
            // they stay in step.
            if (bState)
            {
                OneSignal.SetSubscription(true);
                setPushOn();
                LocalServer.getInstance().getLocalOption.isPush = true;
                LocalServer.getInstance().saveOptionData();
            }
            else
            {
                OneSignal.SetSubscription(false);
                setPushOff();
                LocalServer.getInstance().getLocalOption.isPush = false;
                LocalServer.getInstance().saveOptionData();
            }
        }

        //로컬 옵션에 맞춰 푸쉬 태그 전송
        public void checkAndroidPushState()
        {
            if (LocalServer.getInstance().getLocalOption.isPush)
            {
                setPushOn();
            }
            else
            {
                setPushOff();
            }
        }

        public void setPushOn()
        {
            // Uses the same "State" key as setPushOff, so each call replaces the value the other
            // sent.
            Dictionary<string, string> tags = new Dictionary<string, string>();
            tags.Add("State", "on");
            OneSignal.SendTags(tags);
        }

        public void setPushOff()
        {
            Dictionary<string, string> tags = new Dictionary<string, string>();
            tags.Add("State", "off");
            OneSignal.SendTags(tags);
        }

        static void HandleNotificationReceived(OSNotification notification)
        {
            OSNotificationPayload payload = notification.payload;
            string message = payload.body;
            Dictionary<string, object> additionalData = payload.additionalData;

            // When there is no extra data, only a note is logged and the message body is dropped.
            // Otherwise the body and the extra data serialized with MiniJSON are logged.
            if (additionalData == null)
            {
                Singleton<DebugUtil>.Instance.Debug("[HandleNotificationReceived] Additional Data == null");
            }
            else
            {
                Singleton<DebugUtil>.Instance.Debug("[HandleNotificationReceived] message " + message + ", additionalData: " + Json.Serialize(additionalData));
            }
        }

        /// <summary>
        /// Logs the same way as HandleNotificationReceived, but runs when the user opens a
        /// notification.
        /// </summary>
        public static void HandleNotificationOpened(OSNotificationOpenedResult result)
        {
            OSNotificationPayload payload = result.notification.payload;
            string message = payload.body;
            Dictionary<string, object> additionalData = payload.additionalData;

            if (additionalData == null)
            {
                Singleton<DebugUtil>.Instance.Debug("[HandleNotificationOpened] Additional Data == null");
            }
            else
            {
                Singleton<DebugUtil>.Instance.Debug("[HandleNotificationOpened] message " + message + ", additionalData: " + Json.Serialize(additionalData));
            }
        }
    }
}
