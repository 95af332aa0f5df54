// Stands in for the Chartboost Unity SDK, legacy in-play API (ChartboostSDK: Chartboost,
// CBLocation, CBInPlay, CBImpressionError). No ad is fetched: cacheInPlay makes an in-play ad
// (blank icon, stand-in name) ready on the next frame; getInPlay hands it out once; show and
// click only log. Loads never fail.
using System;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable CS0067 // events the stand-in never raises (it always initializes and never fails)

namespace ChartboostSDK
{
    public enum CBImpressionError
    {
        Internal
    }

    public class CBLocation
    {
        static readonly Dictionary<string, CBLocation> s_Locations = new Dictionary<string, CBLocation>();

        readonly string m_szName;

        CBLocation(string name)
        {
            m_szName = name;
        }

        public static CBLocation locationFromName(string name)
        {
            name = name ?? "";
            if (!s_Locations.TryGetValue(name, out CBLocation location))
                s_Locations[name] = location = new CBLocation(name);
            return location;
        }

        public override string ToString()
        {
            return m_szName;
        }
    }

    public class CBInPlay
    {
        public Texture2D appIcon { get; } = new Texture2D(64, 64);
        public string appName { get; } = "Stand-in App";

        public void show()
        {
            Debug.Log("[Chartboost stand-in] in-play shown");
        }

        public void click()
        {
            Debug.Log("[Chartboost stand-in] in-play clicked");
        }
    }

    public static class Chartboost
    {
        static readonly HashSet<CBLocation> s_Cached = new HashSet<CBLocation>();

        public static event Action<bool> didInitialize;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInPlay;

        public static void cacheInPlay(CBLocation location)
        {
            StandInFrames.Later(() => s_Cached.Add(location));
        }

        public static bool hasInPlay(CBLocation location)
        {
            return s_Cached.Contains(location);
        }

        public static CBInPlay getInPlay(CBLocation location)
        {
            return s_Cached.Remove(location) ? new CBInPlay() : null;
        }
    }
}
