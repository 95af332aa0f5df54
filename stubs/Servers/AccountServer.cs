// Stands in for the account and coin server that server/MemoryServerManager.cs calls
// (api.gameserver.example): /user/v1/join, login, heart-beat, key-update and
// /purchase/v1/user-balance, coin-charge, spend-coin-n. It issues and checks one api key per user
// and keeps a coin ledger in memory.
//
// Answers are HTTP 200 whose body is a JSON string holding the JSON document, as the client
// parses it (MiniJSON Deserialize to a string, then LitJson): {"code":N,"detail":{...}}.
// Codes, as the client reacts to them: 0 done (detail.user.api_key), 200 unknown user (client
// joins), 201 api key not valid (client renews it with key-update), 2000 user exists (client
// logs in); 100 unreadable request; 300 purchase not verified.
//
// join and key-update carry their fields AES-CBC encrypted ("data", with "iv" in clear). The
// server reads them only when started with the same key the client holds (MemoryServerManager.AES_KEY,
// this build's own); otherwise it answers 100. coin-charge answers 300 (not verified): no store
// verifies a purchase token here; only a test's own call sets Verified, and then a charge that
// carries a token is done.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace BattleCat.Servers
{
    public class AccountServer : LocalHttpServer
    {
        public class LedgerEntry
        {
            public string Kind;         // "spend"
            public int FirstCoin;
            public int SecondCoin;
        }

        class User
        {
            public string ApiKey;
            public List<LedgerEntry> Ledger = new List<LedgerEntry>();
        }

        readonly object m_Lock = new object();
        readonly Dictionary<string, User> m_Users = new Dictionary<string, User>();
        string m_szAesKey;

        /// <summary>Set only by a test's own call; default false = every coin-charge is "not verified".</summary>
        public bool Verified;

        static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>aesKey: the key to read join/key-update payloads with; null reads none.</summary>
        public static AccountServer Start(int port = 0, string aesKey = null)
        {
            AccountServer pServer = new AccountServer();
            pServer.m_szAesKey = aesKey;
            pServer.Begin(port);
            return pServer;
        }

        public bool HasUser(string userId)
        {
            lock (m_Lock) return userId != null && m_Users.ContainsKey(userId);
        }

        public List<LedgerEntry> GetLedger(string userId)
        {
            lock (m_Lock) return m_Users.TryGetValue(userId, out User pUser) ? new List<LedgerEntry>(pUser.Ledger) : new List<LedgerEntry>();
        }

        protected override string Answer(string method, string path, string body)
        {
            JsonNode req;
            try { req = JsonNode.Parse(body); } catch (JsonException) { req = null; }

            JsonObject rev;
            lock (m_Lock)
            {
                switch (path)
                {
                    case "/user/v1/join": rev = Join(req); break;
                    case "/user/v1/login": rev = CheckKey(req, out User pLogin) ?? UserDone(req, pLogin, true); break;
                    case "/user/v1/heart-beat": rev = CheckKey(req, out User pBeat) ?? UserDone(req, pBeat, false); break;
                    case "/user/v1/key-update": rev = KeyUpdate(req); break;
                    case "/purchase/v1/user-balance": rev = Balance(req); break;
                    case "/purchase/v1/coin-charge": rev = CheckKey(req, out _) ?? Code(Verified && !string.IsNullOrEmpty(Text(req, "token")) ? 0 : 300); break;
                    case "/purchase/v1/spend-coin-n": rev = Spend(req); break;
                    default: return null;
                }
            }
            return JsonSerializer.Serialize(rev.ToJsonString(s_Options), s_Options);
        }

        static JsonObject Code(int code)
        {
            return new JsonObject { ["code"] = code };
        }

        static string Text(JsonNode req, string name)
        {
            JsonNode pNode = req?[name];
            return pNode != null && pNode.GetValueKind() == JsonValueKind.String ? pNode.GetValue<string>() : null;
        }

        /// <summary>null when user_id and api_key match; otherwise the answer (100, 200 or 201).</summary>
        JsonObject CheckKey(JsonNode req, out User pUser)
        {
            pUser = null;
            string szUserId = Text(req, "user_id");
            if (req == null)
                return Code(100);
            if (szUserId == null || !m_Users.TryGetValue(szUserId, out pUser))
                return Code(200);
            if (Text(req, "api_key") != pUser.ApiKey)
                return Code(201);
            return null;
        }

        static JsonObject UserDone(JsonNode req, User pUser, bool bNewKey)
        {
            if (bNewKey)
                pUser.ApiKey = Guid.NewGuid().ToString("N");
            JsonObject rev = Code(0);
            rev["detail"] = new JsonObject { ["user"] = new JsonObject { ["user_id"] = Text(req, "user_id"), ["api_key"] = pUser.ApiKey } };
            return rev;
        }

        /// <summary>The fields inside "data", or null when they cannot be read.</summary>
        JsonNode Unseal(JsonNode req)
        {
            if (m_szAesKey == null || Text(req, "data") == null || Text(req, "iv") == null)
                return null;
            try
            {
                // Client: AES-CBC/PKCS7 (key and iv as UTF-8 bytes) of ASCII(json), sent as Base64.
                using (Aes aes = Aes.Create())
                {
                    aes.Key = Encoding.UTF8.GetBytes(m_szAesKey);
                    byte[] plain = aes.DecryptCbc(Convert.FromBase64String(Text(req, "data")), Encoding.UTF8.GetBytes(Text(req, "iv")), PaddingMode.PKCS7);
                    return JsonNode.Parse(Encoding.ASCII.GetString(plain));
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        JsonObject Join(JsonNode req)
        {
            JsonNode pData = Unseal(req);
            string szUserId = Text(pData, "user_id");
            if (szUserId == null)
                return Code(100);
            if (m_Users.ContainsKey(szUserId))
                return Code(2000);
            User pUser = new User();
            m_Users[szUserId] = pUser;
            return UserDone(pData, pUser, true);
        }

        JsonObject KeyUpdate(JsonNode req)
        {
            JsonNode pData = Unseal(req);
            string szUserId = Text(pData, "user_id");
            if (szUserId == null)
                return Code(100);
            if (!m_Users.TryGetValue(szUserId, out User pUser))
                return Code(200);
            return UserDone(pData, pUser, true);
        }

        JsonObject Balance(JsonNode req)
        {
            JsonObject rev = CheckKey(req, out User pUser);
            if (rev != null)
                return rev;
            int nFirst = 0, nSecond = 0;
            foreach (LedgerEntry pEntry in pUser.Ledger)
            {
                nFirst -= pEntry.FirstCoin;
                nSecond -= pEntry.SecondCoin;
            }
            rev = Code(0);
            rev["detail"] = new JsonObject { ["first_coin"] = nFirst, ["second_coin"] = nSecond };
            return rev;
        }

        JsonObject Spend(JsonNode req)
        {
            JsonObject rev = CheckKey(req, out User pUser);
            if (rev != null)
                return rev;
            JsonNode pFirst = req["first_coin"], pSecond = req["second_coin"];
            if (pFirst == null || pSecond == null || pFirst.GetValueKind() != JsonValueKind.Number || pSecond.GetValueKind() != JsonValueKind.Number)
                return Code(100);
            pUser.Ledger.Add(new LedgerEntry { Kind = "spend", FirstCoin = pFirst.GetValue<int>(), SecondCoin = pSecond.GetValue<int>() });
            return Code(0);
        }
    }
}
