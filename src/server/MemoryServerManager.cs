/*
 * Talks to a remote user and purchase service over HTTP, with each request run as a coroutine that
 * posts a JSON body and reports the outcome through one Action<bool>. Join and KeyUpdate encrypt
 * their payload with AES under a fresh random IV, which is sent alongside it; Login, HeartBeat,
 * CoinCharge and SpendCoin send the stored API key in the clear. A code-0 reply that carries an
 * api_key writes it into LocalServer's player base data and stamps m_dLastUpdate. Some reply codes
 * pass the same callback to another call: Join to Login, Login to Join or KeyUpdate, and charge or
 * spend to KeyUpdate followed by a retry.
 */
using LitJson;
using MiniJSONV;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

using com.alrivex.battlecat.data;

namespace com.alrivex.battlecat.server
{ 
	public class MemoryServerManager : Singleton<MemoryServerManager>
	{
        private string JOIN = "https://api.gameserver.example/user/v1/join";
        private string LOGIN = "https://api.gameserver.example/user/v1/login";
        private string HEARTBEAT = "https://api.gameserver.example/user/v1/heart-beat";
        private string KEY_UPDATE = "https://api.gameserver.example/user/v1/key-update";
        private string USER_BALANCE = "https://api.gameserver.example/purchase/v1/user-balance";
        private string COIN_CHARGE = "https://api.gameserver.example/purchase/v1/coin-charge";
        private string SPEND_COIN = "https://api.gameserver.example/purchase/v1/spend-coin-n";

        /// <summary>
        /// Sent as "env" in every request body, either directly or inside the encrypted payload.
        /// </summary>
        private string m_szEnv = "prod";
        private int GAME_ID = 3;

        /// <summary>
        /// Used only by Join and KeyUpdate, paired with AES_IV, when calling
        /// Aes_PlugIn.Aes_Encryptor.
        /// </summary>
        private string AES_KEY = "k7Nd2gO5cT6zZ9jF";
        /// <summary>
        /// Replaced by getIV at the start of each Join and KeyUpdate, and sent unencrypted as "iv"
        /// next to the data it encrypted.
        /// </summary>
        private string AES_IV = string.Empty;

        /// <summary>
        /// Stays 0 until the first code-0 reply from Join, Login, HeartBeat or KeyUpdate, then
        /// holds GameTimer's CurrentTime at that reply.
        /// </summary>
        double m_dLastUpdate = 0;

        public double LastKeyUpdate { get { return m_dLastUpdate; } }

		/// <summary>
		/// Sends the user id, env, os and language inside the encrypted "data" field. Code 0 stores
		/// the returned key, 2000 retries as Login with the same callback, and any other code or a
		/// transport error reports false.
		/// </summary>
		public IEnumerator Join(Action<bool> Callback)
		{
            AES_IV = getIV();

            Dictionary<string, string> Header = new Dictionary<string, string>();
            Header.Add("Content-Type", "application/json");
            JsonData pData = new JsonData();
            pData["user_id"] = Singleton<FirebaseServer>.Instance.UserId;
            pData["env"] = m_szEnv;
            pData["os"] = getOs();
            pData["lang"] = getLang();
            // The payload JSON is turned into ASCII bytes, then Base64, and only that Base64 text
            // is encrypted.
            string szData = Aes_PlugIn.Instance.Aes_Encryptor( Convert.ToBase64String(Encoding.ASCII.GetBytes(JsonMapper.ToJson(pData))), AES_KEY, AES_IV);

            JsonData Body = new JsonData();
            Body["game_id"] = GAME_ID;
            Body["data"] = szData;
            Body["iv"] = AES_IV;
            string BodyJson = Body.ToJson();

            var www = new WWW(JOIN, System.Text.Encoding.UTF8.GetBytes(BodyJson), Header);
			yield return www;
			if (www == null) yield break;

			if (www.isDone && www.error == null)
			{
                // The body is first read as a JSON string literal, and that string's content is
                // then parsed as the JSON object holding "code" and "detail".
                JsonData rev = JsonMapper.ToObject (Json.Deserialize (www.text) as string);
                int code = (int)rev["code"];
                if (code == 0)
                {
                    // This changes only the in-memory container; the key reaches disk when
                    // LocalServer next saves the player base data, because the whole object is
                    // serialized.
                    LocalServer.getInstance().getLocalPlayerBaseData.API_KEY = (string)rev["detail"]["user"]["api_key"];
                    m_dLastUpdate = GameTimer.Instance.CurrentTime;
                    Callback (true);
                }
                else if (code == 2000)
                    StartCoroutine (Login (Callback));
                else Callback (false);
            }
			else
			{
				Callback (false);
			}
		}

		/// <summary>
		/// Code 200 hands the callback to Join and 201 hands it to KeyUpdate, so the caller still
		/// gets a single final answer from whichever call finishes.
		/// </summary>
		public IEnumerator Login(Action<bool> Callback)
		{
			Dictionary<string, string> Header = new Dictionary<string, string>();
			Header.Add("Content-Type", "application/json");

            JsonData Body = new JsonData();
			Body["game_id"] = GAME_ID;
            Body["user_id"] = Singleton<FirebaseServer>.Instance.UserId;
            Body["env"] = m_szEnv;
			Body["api_key"] = LocalServer.getInstance().getLocalPlayerBaseData.API_KEY;
			string BodyJson = Body.ToJson();

            var www = new WWW(LOGIN, System.Text.Encoding.UTF8.GetBytes(BodyJson), Header);
			yield return www;
			if (www == null) yield break;

			if (www.isDone && www.error == null)
			{
                JsonData rev = JsonMapper.ToObject (Json.Deserialize (www.text) as string);
                int code = (int)rev["code"];
                if (code == 0)
                {
                    LocalServer.getInstance().getLocalPlayerBaseData.API_KEY = (string)rev["detail"]["user"]["api_key"];
                    m_dLastUpdate = GameTimer.Instance.CurrentTime;
                    Callback (true);
                }
                else if (code == 200)
                    StartCoroutine (Join (Callback));
                else if (code == 201)
                    StartCoroutine (KeyUpdate (Callback));
                else Callback (false);
            }
			else
			{
				Callback (false);
			}
		}

		/// <summary>
		/// Sends the same body as Login, and on code 0 takes the returned key as the new current
		/// one.
		/// </summary>
		public IEnumerator HeartBeat(Action<bool> Callback)
		{
			Dictionary<string, string> Header = new Dictionary<string, string>();
			Header.Add("Content-Type", "application/json");

			JsonData Body = new JsonData();
			Body["game_id"] = GAME_ID;
            Body["user_id"] = Singleton<FirebaseServer>.Instance.UserId;
            Body["env"] = m_szEnv;
			Body["api_key"] = LocalServer.getInstance().getLocalPlayerBaseData.API_KEY;
			string BodyJson = Body.ToJson();

            var www = new WWW(HEARTBEAT, System.Text.Encoding.UTF8.GetBytes(BodyJson), Header);
			yield return www;
			if (www == null) yield break;

			if (www.isDone && www.error == null)
			{
                JsonData rev = JsonMapper.ToObject (Json.Deserialize (www.text) as string);
                int code = (int)rev["code"];
                if (code == 0)
                {
                    LocalServer.getInstance().getLocalPlayerBaseData.API_KEY = (string)rev["detail"]["user"]["api_key"];
                    m_dLastUpdate = GameTimer.Instance.CurrentTime;
                    Callback (true);
                }
                else Callback (false);
            }
			else
			{
				Callback (false);
			}
		}

		/// <summary>
		/// Works like Join without os and lang, and reaches no other call on failure. CoinCharge
		/// and SpendCoin use it to renew the key before retrying.
		/// </summary>
		public IEnumerator KeyUpdate(Action<bool> Callback)
		{
            AES_IV = getIV();

            Dictionary<string, string> Header = new Dictionary<string, string>();
            Header.Add("Content-Type", "application/json");
            JsonData pData = new JsonData();
            pData["user_id"] = Singleton<FirebaseServer>.Instance.UserId;
            pData["env"] = m_szEnv;
            string szData = Aes_PlugIn.Instance.Aes_Encryptor( Convert.ToBase64String(Encoding.ASCII.GetBytes(JsonMapper.ToJson(pData))), AES_KEY, AES_IV);
            
            JsonData Body = new JsonData();
            Body["game_id"] = GAME_ID;
            Body["data"] = szData;
            Body["iv"] = AES_IV;
            string BodyJson = Body.ToJson();

            var www = new WWW(KEY_UPDATE, System.Text.Encoding.UTF8.GetBytes(BodyJson), Header);
			yield return www;
			if (www == null) yield break;

			if (www.isDone && www.error == null)
			{
                JsonData rev = JsonMapper.ToObject (Json.Deserialize (www.text) as string);
                int code = (int)rev["code"];
                if (code == 0)
                {
                    LocalServer.getInstance().getLocalPlayerBaseData.API_KEY = (string)rev["detail"]["user"]["api_key"];
                    m_dLastUpdate = GameTimer.Instance.CurrentTime;
                    Callback (true);
                }
                else Callback (false);
            }
			else
			{
				Callback (false);
			}
		}

		/// <summary>
		/// szReceipt is not written to the body; it is only carried into the retry. On code 201 the
		/// key is renewed and the same charge is sent again with all the original arguments.
		/// </summary>
		public IEnumerator CoinCharge(Action<bool> Callback = null, string itemid = "", string szReceipt = "", string packageName = "", string productId = "", string token = "")
		{
			Dictionary<string, string> Header = new Dictionary<string, string>();
			Header.Add("Content-Type", "application/json");

			JsonData Body = new JsonData();
			Body["game_id"] = GAME_ID;
            Body["user_id"] = Singleton<FirebaseServer>.Instance.UserId;
            Body["env"] = m_szEnv;
			Body["os"] = getOs();
			Body["api_key"] = LocalServer.getInstance().getLocalPlayerBaseData.API_KEY;
			Body["item_id"] = itemid;

            Body["packageName"] = packageName;
            Body["productId"] = productId;
            Body["token"] = token;

            Singleton<DebugUtil>.Instance.Debug("MemoryServerManager", "packageName ", packageName);
            Singleton<DebugUtil>.Instance.Debug("MemoryServerManager", "productId    ", productId);
            // The token is logged only as a mask, or as empty when none is given.
            Singleton<DebugUtil>.Instance.Debug("MemoryServerManager", "token        ", string.IsNullOrEmpty(token) ? string.Empty : "***");

			string BodyJson = Body.ToJson();

            var www = new WWW(COIN_CHARGE, System.Text.Encoding.UTF8.GetBytes(BodyJson), Header);
			yield return www;
			if (www == null) yield break;

			if (www.isDone && www.error == null)
			{
				JsonData rev = JsonMapper.ToObject (Json.Deserialize (www.text) as string);
				Singleton<DebugUtil>.Instance.Debug( "MemoryServerManager", "result  ", www.text);

                int code = (int)rev["code"];
                if(code == 0)
					Callback( true );
				else if(code == 201) {

					StartCoroutine( KeyUpdate( delegate(bool bSucess) {
						if(bSucess)
							StartCoroutine( CoinCharge( Callback, itemid, szReceipt, packageName, productId, token ) );
						else
							Callback( false );	
					}));
				} else
					Callback( false );
			}
			else
			{
				Callback (false);
			}
		}

		/// <summary>
		/// Spends nCash as first_coin with second_coin 0 and ignores the result.
		/// </summary>
		public void MemorySpeedCoin( int nCash )
		{
			StartCoroutine( SpendCoin( delegate(bool bSuccess) {
			}, nCash, 0 ) );
		}

		/// <summary>
		/// The coin amounts go out as the raw integers; code 201 renews the key and repeats the
		/// spend with the same amounts.
		/// </summary>
		public IEnumerator SpendCoin(Action<bool> Callback = null, int nFirstCoin = 0, int nSecondCoin = 0 )
		{
			Dictionary<string, string> Header = new Dictionary<string, string>();
			Header.Add("Content-Type", "application/json");

			JsonData Body = new JsonData();
			Body["game_id"] = GAME_ID;
			Body["user_id"] = Singleton<FirebaseServer>.Instance.UserId;
            Body["env"] = m_szEnv;
			Body["os"] = getOs();
			Body["api_key"] = LocalServer.getInstance().getLocalPlayerBaseData.API_KEY;
			Body["first_coin"] = nFirstCoin;
			Body["second_coin"] = nSecondCoin;
			string BodyJson = Body.ToJson();

            var www = new WWW(SPEND_COIN, System.Text.Encoding.UTF8.GetBytes(BodyJson), Header);
			yield return www;
			if (www == null) yield break;

			if (www.isDone && www.error == null)
			{
                JsonData rev = JsonMapper.ToObject (Json.Deserialize (www.text) as string);
                int code = (int)rev["code"];
                if(code == 0)
					Callback( true );
				else if(code == 201) {
					StartCoroutine( KeyUpdate( delegate(bool bSucess) {
						if(bSucess)
							StartCoroutine( SpendCoin( Callback, nFirstCoin, nSecondCoin ) );
						else
							Callback( false );	
					}));
				} else
					Callback( false );
			}
			else
			{
				Callback (false);
			}
		}

		/// <summary>
		/// Eight random bytes become 16 uppercase hex characters, two per byte; for example 0x0A
		/// then 0xFF gives "0AFF".
		/// </summary>
		public string getIV()
		{
			byte[] ivBytes = new byte[8];
			using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
			{
				rng.GetBytes(ivBytes);
			}
			StringBuilder sb = new StringBuilder();
			for (int cnt = 0; cnt < ivBytes.Length; cnt++)
				sb.Append(ivBytes[cnt].ToString("X2"));
			return sb.ToString();
		}

		/// <summary>
		/// Always reports 1, whatever the platform.
		/// </summary>
		public int getOs()
		{
			return 1;
		}

		/// <summary>
		/// Maps Japanese to 1, Korean to 2 and Chinese to 3; every other language type gives 4.
		/// </summary>
		public int getLang()
		{
            if (LocalizeManager.getInstance().LangType == E_LOCAL_TYPE.E_JP)	return 1;
            if (LocalizeManager.getInstance().LangType == E_LOCAL_TYPE.E_KR)	return 2;
            if (LocalizeManager.getInstance().LangType == E_LOCAL_TYPE.E_CH)	return 3;

			return 4;
		}
	}
}
