// Stand-in for the Unity engine (headless): UnityEngine.WWW, real HTTP through HttpClient. EngineHost.Settings.HostMap maps
// host names to 127.0.0.1 stand-in servers; any other address fails with an error, as on a phone without network.
// A request runs in the background and is finished at the start of the next frame (Engine waits for it), so runs repeat exactly.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient s_client = new HttpClient(new SocketsHttpHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(10) };
        static readonly List<WWW> s_pending = new List<WWW>();
        const string NoNetwork = "Cannot resolve destination host";

        Task m_task;
        bool m_done;
        string m_error;
        byte[] m_bytes;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            Uri uri = Map(url);
            if (uri == null) m_error = NoNetwork;
            else
            {
                var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri);
                if (postData != null)
                {
                    req.Content = new ByteArrayContent(postData);
                    req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                if (headers != null)
                    foreach (KeyValuePair<string, string> h in headers)
                    {
                        if (req.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                        {
                            req.Content.Headers.Remove(h.Key);
                            req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                        else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                m_task = Send(req);
            }
            s_pending.Add(this);
        }

        // A bundle is never had here: the download fails as with no network.
        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW("nonet:" + url);

        static Uri Map(string url)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri u) || (u.Scheme != "http" && u.Scheme != "https")) return null;
            if (!EngineHost.Settings.HostMap.TryGetValue(u.Host, out string target)) return null;
            string[] hp = target.Split(':');
            var b = new UriBuilder(u) { Scheme = "http", Host = hp[0], Port = hp.Length > 1 ? int.Parse(hp[1]) : 80 };
            return b.Uri;
        }

        async Task Send(HttpRequestMessage req)
        {
            try
            {
                using (HttpResponseMessage resp = await s_client.SendAsync(req).ConfigureAwait(false))
                {
                    m_bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!resp.IsSuccessStatusCode) m_error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (TaskCanceledException) { m_error = "Request timeout"; }
            catch (Exception e) { m_error = e.Message; }
        }

        // Called by the engine at the start of each frame.
        internal static void WaitPending()
        {
            foreach (WWW w in s_pending)
            {
                if (w.m_task != null && !w.m_task.Wait(TimeSpan.FromSeconds(15))) w.m_error = "Request timeout";
                w.m_done = true;
            }
            s_pending.Clear();
        }

        internal static void Reset() => s_pending.Clear();

        public bool isDone => m_done;
        public float progress => m_done ? 1f : 0f;
        public string error => m_done ? m_error : null;
        public byte[] bytes => m_done && m_bytes != null ? m_bytes : new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
        public AssetBundle assetBundle => null;   // no bundle is ever had here
    }
}
