// Stand-in for the Unity engine (headless): UnityEngine.Social with the SocialPlatforms interfaces, as a plain sign-in
// stand-in for the platform's game service. Authenticate succeeds with a user id kept (made the first time) in social.json
// under Application.persistentDataPath; achievement progress and scores of the signed-in user are recorded in that file
// and logged. Sign-in holds for that persistentDataPath (the device) until the process ends or SignOut.
using System;
using System.IO;
using System.Text.Json.Nodes;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class LocalUser : ILocalUser
    {
        const string FILE = "social.json";
        string m_szDevice;

        public bool authenticated => m_szDevice != null && m_szDevice == Application.persistentDataPath;

        public string id => authenticated ? (string)Load()["id"] : "0";

        public void Authenticate(Action<bool> callback)
        {
            m_szDevice = Application.persistentDataPath;
            JsonObject data = Load();
            if (data["id"] == null)
            {
                data["id"] = Guid.NewGuid().ToString("N").Substring(0, 20);
                Save(data);
            }
            Debug.Log("[Social stand-in] signed in: " + data["id"]);
            callback?.Invoke(true);
        }

        internal void SignOut()
        {
            m_szDevice = null;
            Debug.Log("[Social stand-in] signed out");
        }

        internal void Record(string table, string key, JsonNode value, Action<bool> callback)
        {
            if (!authenticated)
            {
                Debug.Log("[Social stand-in] not signed in; " + table + " " + key + " not recorded");
                callback?.Invoke(false);
                return;
            }
            JsonObject data = Load();
            if (!(data[table] is JsonObject values))
                data[table] = values = new JsonObject();
            values[key] = value;
            Save(data);
            Debug.Log("[Social stand-in] " + table + " " + key + " = " + value.ToJsonString());
            callback?.Invoke(true);
        }

        /// <summary>
        /// No screen opens, unlike Unity, where the show calls open the platform's achievements or
        /// leaderboard UI; this only logs what social.json holds for the table, or that no one is
        /// signed in.
        /// </summary>
        internal void Show(string table)
        {
            Debug.Log("[Social stand-in] " + table + ": " + (authenticated ? (Load()[table]?.ToJsonString() ?? "{}") : "not signed in"));
        }

        static JsonObject Load()
        {
            string path = Path.Combine(Application.persistentDataPath, FILE);
            return File.Exists(path) ? (JsonObject)JsonNode.Parse(File.ReadAllText(path)) : new JsonObject();
        }

        static void Save(JsonObject data)
        {
            File.WriteAllText(Path.Combine(Application.persistentDataPath, FILE), data.ToJsonString());
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static readonly SocialPlatforms.Impl.LocalUser s_User = new SocialPlatforms.Impl.LocalUser();

        public static SocialPlatforms.ILocalUser localUser => s_User;

        // The platform plugin's sign-out.
        public static void SignOut()
        {
            s_User.SignOut();
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            s_User.Record("achievements", achievementID, progress, callback);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            s_User.Record("scores", board, score, callback);
        }

        public static void ShowAchievementsUI()
        {
            s_User.Show("achievements");
        }

        public static void ShowLeaderboardUI()
        {
            s_User.Show("scores");
        }
    }
}
