// Stands in for the Firebase Unity SDK (Firebase.App, Firebase.Auth, Firebase.Database,
// Firebase.Analytics, Firebase.Unity.Editor), kept on this device:
// - Auth: SignInAnonymouslyAsync gives a new user id the first time and the same one after, kept
//   in firebase_auth.json under Application.persistentDataPath; SignInWithCredentialAsync gives
//   the user of that Google token (a new id the first time the token is seen, the same after).
// - Realtime Database: a real JSON tree kept in firebase_database.json under
//   Application.persistentDataPath; a null or empty value removes the node, as Firebase does.
// - Analytics: LogEvent logs the event.
// Tasks come back already completed; a ContinueWith on them runs as the caller's scheduler runs
// it, as with the real SDK.
using System;
using System.IO;
using System.Threading.Tasks;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available
    }

    public sealed class AppOptions
    {
        public Uri DatabaseUrl { get; set; }
    }

    public sealed class FirebaseApp
    {
        internal static readonly FirebaseApp DefaultInstance = new FirebaseApp();

        public AppOptions Options { get; } = new AppOptions();

        /// <summary>
        /// Fixed to Available in this stub, and FixDependenciesAsync does nothing. On Android, the
        /// real SDK checks Google Play services and can report them missing or out of date.
        /// </summary>
        public static DependencyStatus CheckDependencies()
        {
            return DependencyStatus.Available;
        }

        public static Task FixDependenciesAsync()
        {
            return Task.CompletedTask;
        }

        internal static readonly object FileLock = new object();

        internal static JsonNode ReadFile(string name)
        {
            string path = Path.Combine(Application.persistentDataPath, name);
            return File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)) : null;
        }

        internal static void WriteFile(string name, JsonNode root)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(Path.Combine(Application.persistentDataPath, name), root == null ? "null" : root.ToJsonString());
        }
    }
}

namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        public static void SetEditorDatabaseUrl(this FirebaseApp app, string url)
        {
            app.Options.DatabaseUrl = new Uri(url);
        }

        public static void SetEditorDatabaseUrl(this FirebaseApp app, Uri url)
        {
            app.Options.DatabaseUrl = url;
        }
    }
}

namespace Firebase.Auth
{
    public class Credential
    {
        internal string m_szToken;
    }

    public static class GoogleAuthProvider
    {
        public static Credential GetCredential(string idToken, string accessToken)
        {
            return new Credential { m_szToken = string.IsNullOrEmpty(idToken) ? accessToken : idToken };
        }
    }

    public class FirebaseUser
    {
        public string UserId { get; internal set; }
    }

    public sealed class FirebaseAuth
    {
        const string FILE = "firebase_auth.json";

        public static FirebaseAuth DefaultInstance { get; } = new FirebaseAuth();

        public FirebaseApp App { get { return FirebaseApp.DefaultInstance; } }

        public Task<FirebaseUser> SignInAnonymouslyAsync()
        {
            return Task.FromResult(new FirebaseUser { UserId = UserFor("anonymous", "") });
        }

        public Task<FirebaseUser> SignInWithCredentialAsync(Credential credential)
        {
            if (credential == null || string.IsNullOrEmpty(credential.m_szToken))
                return Task.FromException<FirebaseUser>(new ArgumentException("The credential holds no token."));
            return Task.FromResult(new FirebaseUser { UserId = UserFor("google", credential.m_szToken) });
        }

        /// <summary>The id kept for this key, made and saved the first time.</summary>
        static string UserFor(string provider, string key)
        {
            lock (FirebaseApp.FileLock)
            {
                JsonObject root = FirebaseApp.ReadFile(FILE) as JsonObject ?? new JsonObject();
                JsonObject users = root[provider] as JsonObject;
                if (users == null)
                    root[provider] = users = new JsonObject();
                string id = (string)users[key];
                if (id == null)
                {
                    id = Guid.NewGuid().ToString("N").Substring(0, 28);
                    users[key] = id;
                    FirebaseApp.WriteFile(FILE, root);
                }
                Debug.Log("[Firebase Auth stand-in] signed in (" + provider + "): " + id);
                return id;
            }
        }
    }
}

namespace Firebase.Database
{
    public class DataSnapshot
    {
        readonly string m_szJson;

        internal DataSnapshot(string json)
        {
            m_szJson = json;
        }

        /// <summary>The node as JSON text, or null when there is no data there.</summary>
        public string GetRawJsonValue()
        {
            return m_szJson;
        }
    }

    public class Query
    {
        internal const string FILE = "firebase_database.json";

        internal readonly string[] m_Path;

        internal Query(string[] path)
        {
            m_Path = path;
        }

        public Task<DataSnapshot> GetValueAsync()
        {
            lock (FirebaseApp.FileLock)
            {
                JsonNode node = FirebaseApp.ReadFile(FILE);
                foreach (string key in m_Path)
                    node = (node as JsonObject)?[key];
                return Task.FromResult(new DataSnapshot(node?.ToJsonString()));
            }
        }
    }

    public class DatabaseReference : Query
    {
        internal DatabaseReference(string[] path) : base(path)
        {
        }

        /// <summary>
        /// Splits on '/' and skips empty segments, but does not check the keys. The real SDK
        /// rejects paths that contain '.', '#', '$', '[' or ']'.
        /// </summary>
        public DatabaseReference Child(string pathString)
        {
            if (string.IsNullOrEmpty(pathString))
                throw new ArgumentException("Child path must not be empty.");
            string[] child = pathString.Split('/', StringSplitOptions.RemoveEmptyEntries);
            string[] path = new string[m_Path.Length + child.Length];
            m_Path.CopyTo(path, 0);
            child.CopyTo(path, m_Path.Length);
            return new DatabaseReference(path);
        }

        public Task SetRawJsonValueAsync(string jsonValue)
        {
            return Set(jsonValue == null ? null : JsonNode.Parse(jsonValue));
        }

        /// <summary>
        /// In this stub, any object is turned into JSON from its public properties by
        /// System.Text.Json. The real SDK accepts only strings, longs, doubles, bools,
        /// Dictionary&lt;string, object&gt; and List&lt;object&gt; here.
        /// </summary>
        public Task SetValueAsync(object value)
        {
            return Set(value == null ? null : JsonSerializer.SerializeToNode(value, value.GetType()));
        }

        Task Set(JsonNode value)
        {
            lock (FirebaseApp.FileLock)
            {
                JsonNode root = FirebaseApp.ReadFile(FILE);
                if (m_Path.Length == 0)
                {
                    root = value;
                }
                else
                {
                    JsonObject parent = root as JsonObject;
                    if (parent == null)
                        root = parent = new JsonObject();
                    for (int i = 0; i < m_Path.Length - 1; i++)
                    {
                        JsonObject next = parent[m_Path[i]] as JsonObject;
                        if (next == null)
                            parent[m_Path[i]] = next = new JsonObject();
                        parent = next;
                    }
                    parent[m_Path[m_Path.Length - 1]] = value;
                }
                FirebaseApp.WriteFile(FILE, Prune(root));
                return Task.CompletedTask;
            }
        }

        /// <summary>Drops nulls and empty objects, as Firebase keeps no empty nodes.</summary>
        static JsonNode Prune(JsonNode node)
        {
            if (!(node is JsonObject obj))
                return node;
            foreach (var pair in new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, JsonNode>>(obj))
            {
                JsonNode child = Prune(pair.Value);
                if (child == null)
                    obj.Remove(pair.Key);
            }
            return obj.Count == 0 ? null : obj;
        }
    }

    public sealed class FirebaseDatabase
    {
        public static FirebaseDatabase DefaultInstance { get; } = new FirebaseDatabase();

        public DatabaseReference RootReference { get { return new DatabaseReference(new string[0]); } }
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            Debug.Log("[Firebase Analytics stand-in] " + name + " " + parameterName + "=" + parameterValue);
        }
    }
}
