/*
 * Keeps the game clock as seconds since the Unix epoch, shifted forward by INIT_TIME hours. A
 * start time is taken once, either from a time server by setServerStartTime or from the device
 * clock by setLocalStartTime. CurrentTime then adds the real seconds elapsed since that moment.
 * setNextDay derives the next day boundary on that shifted scale, and the checkNewDay methods
 * compare calendar dates only when the start time came from the server.
 */
using UnityEngine;
using System.Collections;
using System;
using com.alrivex.battlecat.server;

namespace com.alrivex.battlecat.data
{
    public class GameTimer
    {
        private static GameTimer m_pInstance = null;
        double m_dStartTime = 0;
        bool m_bServerTime = false;
        DateTime m_pNextTime = new DateTime();
        double m_dNextTime = 0;
        float m_fPreRealTime = 0;
        float m_fRealTimeFlow = 0;

        public int DAY = 60 * 60 * 24;
        public int INIT_TIME = 5;

        string TIME_SERVER = "https://api.timeserver.example/etc/v1/utctime";

        DateTime m_pEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private GameTimer()
        { }

        public static GameTimer Instance
        {
            get
            {
                if (m_pInstance == null)
                {
                    m_pInstance = new GameTimer();
                }
                return m_pInstance;
            }
        }


        public void setLocalStartTime(onUpdateData pCompleteReturn)
        {
            m_bServerTime = false;
            DateTime pTime = DateTime.Now;
            // Device time in UTC seconds plus INIT_TIME * 3600 (18000 with INIT_TIME 5), the same
            // shift the server path applies.
            m_dStartTime = ((pTime.ToUniversalTime() - m_pEpoch).TotalSeconds) + (INIT_TIME * 3600);
            m_fPreRealTime = Time.realtimeSinceStartup;
            m_fRealTimeFlow = 0;

            setNextDay();

            if (pCompleteReturn != null)
            {
                pCompleteReturn();
            }
        }

        public IEnumerator setServerStartTime(onUpdateData pCompleteReturn)
        {
            WWW w = new WWW(TIME_SERVER);
            yield return w;
            // A request error or a response that doesn't parse as a number falls back to the local
            // clock, which leaves m_bServerTime false and still invokes the callback.
            if (w.error != null)
            {
                m_bServerTime = false;
                setLocalStartTime(pCompleteReturn);
            }
            else
            {
                double dServerMs;
                if (!double.TryParse(w.text, out dServerMs))
                {
                    setLocalStartTime(pCompleteReturn);
                    yield break;
                }
                // The response is read as milliseconds since the epoch and converted to seconds.
                m_dStartTime = dServerMs / 1000 + (INIT_TIME * 3600);
                m_bServerTime = true;
                m_fPreRealTime = Time.realtimeSinceStartup;
                m_fRealTimeFlow = 0;

                setNextDay();

                if (pCompleteReturn != null)
                {
                    pCompleteReturn();
                }
            }
        }

        // 새로운 날인지 체크
        public bool checkNewDay()
        {
            // Returns false when there is no prior save (LastUpdate 0), when LoginTime is later
            // than the start time, or without server time. Otherwise it compares the UTC dates of
            // LoginTime and the start time, and also refreshes the next-day boundary.
            if (LocalServer.getInstance().getLocalPlayerBaseData.LastUpdate == 0)
            {
                return false;
            }

            if (LocalServer.getInstance().getLocalPlayerBaseData.LoginTime > m_dStartTime)
            {
                return false;
            }

            if (!m_bServerTime)
            {
                return false;
            }

            DateTime pCurrentTime = m_pEpoch.AddSeconds(m_dStartTime);
            DateTime pPreTime = m_pEpoch.AddSeconds(LocalServer.getInstance().getLocalPlayerBaseData.LoginTime);

            setNextDay();

            // Both values carry the same INIT_TIME shift, so the day changes when the shifted time
            // passes midnight UTC; e.g. LoginTime 86399 and start 86401 count as a new day.
            if ((pPreTime.Year != pCurrentTime.ToUniversalTime().Year) || (pPreTime.Month != pCurrentTime.ToUniversalTime().Month) || (pPreTime.Day != pCurrentTime.ToUniversalTime().Day))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same date comparison as checkNewDay, but for any stored time and without touching the
        /// next-day boundary.
        /// </summary>
        public bool checkNewDayToTime(double dTime)
        {
            if (dTime == 0)
            {
                return false;
            }

            if (dTime > m_dStartTime)
            {
                return false;
            }

            if (!m_bServerTime)
            {
                return false;
            }

            DateTime pCurrentTime = m_pEpoch.AddSeconds(m_dStartTime);
            DateTime pPreTime = m_pEpoch.AddSeconds(dTime);

            if ((pPreTime.Year != pCurrentTime.ToUniversalTime().Year) || (pPreTime.Month != pCurrentTime.ToUniversalTime().Month) || (pPreTime.Day != pCurrentTime.ToUniversalTime().Day))
            {
                return true;
            }
            return false;
        }

        public void setNextDay()
        {
            // Distance to the next multiple of DAY; e.g. a start of 90000 gives 90000 % 86400 =
            // 3600, so the next boundary is 172800. A start exactly on a boundary yields a full
            // day ahead, never zero.
            double cha = (double)DAY - (m_dStartTime % DAY);
            m_dNextTime = m_dStartTime + cha;
            m_pNextTime = m_pEpoch.AddSeconds(m_dNextTime);
        }

        public double CurrentTime
        {
            get
            {
                // Accumulates realtimeSinceStartup deltas, so after the start time is set the
                // clock ignores Time.timeScale and device clock changes.
                m_fRealTimeFlow += Time.realtimeSinceStartup - m_fPreRealTime;
                m_fPreRealTime = Time.realtimeSinceStartup;
                return m_dStartTime + m_fRealTimeFlow;
            }
        }
        // 다음날이 되기까지 남은 시간
        public double NextDayRemainTime
        {
            get
            {
                // Turns negative once CurrentTime passes m_dNextTime and stays negative until
                // setNextDay runs again.
                double remainTime = m_dNextTime - CurrentTime;
                return remainTime;
            }
        }

        public bool isServerTime()
        {
            return m_bServerTime;
        }

        public bool isConnectInternet
        {
            get
            {
                // Reflects only Unity's reported reachability, not whether a request would
                // succeed.
                NetworkReachability pReachability = Application.internetReachability;
                if (pReachability == NetworkReachability.NotReachable)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
    }
}
