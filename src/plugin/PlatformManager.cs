/*
 * Drives sign-in for the game. Login picks Google platform sign-in or guest sign-in from the saved
 * login type, and each path starts a Firebase auth coroutine whose result comes back through
 * OnFirebaseAuthEvent. That handler records the Firebase ID and picks the FirebaseServer user key.
 * For new or switched users it then joins the MemoryServer and loads all server data; for
 * returning users it logs into the MemoryServer. The caller's callback is stored and fired once by
 * LoginComplete. The other methods handle logout and forward ranking and achievement values to
 * GoogleManager.
 */
using Firebase.Auth;
using OneSignalPush.MiniJSON;
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using com.alrivex.battlecat.server;
using com.alrivex.battlecat.data;

namespace com.alrivex.battlecat.plugin
{
    public class PlatformManager : Singleton<PlatformManager>
    {
        //소셜 로그인후 플랫폼별 ID를 받아옴(플랫폼에 저장되어 있는 것과 다름)
        //최초에 Local에 저장된 정보가 있는지 확인
        //Local의 ID가 Platform의 ID와 다르면 계정 변경로직 수행
        //로컬의 ID가 없다면 플랫폼 ID로 Firebase에 계정 생성 요청
        //Firebase에서 게정을 생성하고 Local의 데이터가 없다면 Firebase에서 데이터를 불러오고 로컬에 없다면 서버 데이터 재생성
        public string PlatformId = "Guest";
        /// <summary>
        /// Set from the Firebase user's UserId in OnFirebaseAuthEvent, and left unchanged when auth
        /// returns a null user.
        /// </summary>
        public string FirebaseId = string.Empty;
        /// <summary>
        /// Becomes true only after a non-null Firebase user arrives; nothing here sets it back to
        /// false.
        /// </summary>
        public bool IsConeectedServer = false;
        /// <summary>
        /// Holds the caller's login callback until LoginComplete runs it and clears it, so it fires
        /// at most once per stored callback.
        /// </summary>
        onLoginComplete onLoginComplete;
        /// <summary>
        /// Kept only for the length of a Logout call; AOSLogout invokes it and then clears it.
        /// </summary>
        onLogoutComplete onLogoutComplete;

        /// <summary>
        /// Set when a Google login replaces a saved guest login, so OnFirebaseAuthEvent takes the
        /// new-user branch; cleared only when the MemoryServer Join callback runs.
        /// </summary>
        bool m_bChangeUser = false;
        /// <summary>
        /// 로그인처리(AOS/IOS/GUEST)
        /// </summary>
        /// <param name="pLoginComplete"></param>
        public void Login(onLoginComplete pLoginComplete)
        {
            // Stored before branching so the asynchronous Firebase result can reach it later
            // through LoginComplete.
            onLoginComplete = pLoginComplete;

            //AOS
            if(LocalServer.getInstance().getLocalLoginInfo.LoginType == 1)
            {
                PlatformLogin(pLoginComplete);
            }
            //GUEST
            else if(LocalServer.getInstance().getLocalLoginInfo.LoginType == 2)
            {
                GuestLogin(pLoginComplete);
            }
        }
        /// <summary>
        /// 플랫폼에서 PlatformID를 받아옴
        /// </summary>
        /// <param name="pLoginComplete"></param>
        public void PlatformLogin(onLoginComplete pLoginComplete)
        {
            Singleton<DebugUtil>.Instance.Debug("PlatformManager" , "[PlatformLogin] Start!!");
            onLoginComplete = pLoginComplete;

            // Google sign-in is asynchronous; the flow continues inside the callback passed to
            // GoogleAuth.
            AOSLogin();
        }
        /// <summary>
        /// 게스트 로그인
        /// </summary>
        /// <param name="pLoginComplete"></param>
        public void GuestLogin(onLoginComplete pLoginComplete)
        {
            onLoginComplete = pLoginComplete;
            // OnFirebaseAuthEvent checks for this exact literal and then keys server data by the
            // Firebase UserId instead.
            PlatformId = "Guest";
            // Only starts the coroutine, so the login info below is saved before Firebase answers.
            StartCoroutine(Singleton<FireBaseManager>.Instance.GuestLogin(OnFirebaseAuthEvent));
            LocalServer.getInstance().getLocalLoginInfo.Email = string.Empty;
            LocalServer.getInstance().getLocalLoginInfo.LoginType = (int)DefineType.eLoginType.GUEST;
            LocalServer.getInstance().SaveLoginInfo();
        }
        /// <summary>
        /// AOS 플랫폼 로그인
        /// </summary>
        void AOSLogin()
        {
            Singleton<DebugUtil>.Instance.Debug("PlatformManager", "[AOSLogin] : Try Login");
            // GoogleAuth hands back both tokens, and an empty value for either one is treated as a
            // failed Google sign-in.
            Singleton<GoogleManager>.Instance.GoogleAuth((szAccessToken, szIdToken) =>
             {
                 string szPlatformID = string.Empty;

                 if(string.IsNullOrEmpty(szAccessToken) || string.IsNullOrEmpty(szIdToken))
                 {
                     Singleton<DebugUtil>.Instance.Debug("PlatformManager", "[AOSLogin] : Token Null Empty --> Try Guest Login");
                     // Clears the Google session and resets the saved type before the fallback.
                     // The null argument means no logout callback runs, and GuestLogin reuses
                     // onLoginComplete so the original caller is still notified.
                     Logout(null);
                     GuestLogin(onLoginComplete);
                     return;
                 }

                 // The platform ID comes from Social.localUser, not from the tokens.
                 szPlatformID = Social.localUser.id;
                 PlatformId = szPlatformID;
                 Singleton<GoogleManager>.Instance.setGoogleId();

                 // Wipes local data only when a different, non-empty platform ID was stored. For
                 // example, a stored "A" and a new "B" deletes the data, while a stored "" and a
                 // new "B" keeps it.
                 if (!string.IsNullOrEmpty(LocalServer.getInstance().getLocalPlayerBaseData.PlatformID) &&
                     LocalServer.getInstance().getLocalPlayerBaseData.PlatformID != PlatformId)
                 {
                     //유저가 바뀌었으므로 기존 데이터를 다 날림
                     LocalServer.getInstance().DeleteLocalData();
                 }
                 // Assigned after the possible delete so the new ID is what remains stored.
                 LocalServer.getInstance().getLocalPlayerBaseData.PlatformID = szPlatformID;
                 // Read before LoginType is overwritten below, so it still reflects the previous
                 // session; a guest moving to Google is flagged as a changed user.
                 if(LocalServer.getInstance().getLocalLoginInfo.LoginType == (int)DefineType.eLoginType.GUEST)
                 {
                     m_bChangeUser = true;
                 }

                 StartCoroutine(Singleton<FireBaseManager>.Instance.GoogleLogin(szAccessToken, szIdToken,OnFirebaseAuthEvent));
                 // Saved as PLATFORM right away, before the Firebase result arrives.
                 LocalServer.getInstance().getLocalLoginInfo.LoginType = (int)DefineType.eLoginType.PLATFORM;
                 LocalServer.getInstance().SaveLoginInfo();
             });
        }
        /// <summary>
        /// IOS 플랫폼 로그인
        /// </summary>
        void IOSLogin()
        {

        }
        /// <summary>
        /// 최종처리
        /// </summary>
        /// <param name="value"></param>
        public void OnFirebaseAuthEvent(FirebaseUser value)
        {
            // A null user means Firebase auth gave no user. The caller is still notified, with
            // FirebaseId and IsConeectedServer left unchanged.
            if (value == null)
            {
                Singleton<DebugUtil>.Instance.Debug("PlatformManager", "[OnFirebaseAuthEvent] : Result value is Null Data");
                LoginComplete();
                return;
            }
            FirebaseId = value.UserId;
            Singleton<DebugUtil>.Instance.Debug("PlatformManager", "[OnFirebaseAuthEvent] : Result Platform Id is ", PlatformId);
            Singleton<DebugUtil>.Instance.Debug("PlatformManager", "[OnFirebaseAuthEvent] : Result Firebase Id is ", FirebaseId);

            //MemoryServer에서 유저 고유값사용
            if (PlatformId == "Guest")
            {
                // Guests have no platform ID, so the Firebase UserId keys their server data;
                // platform users are keyed by the ID from Social.localUser.
                Singleton<FirebaseServer>.Instance.UserId = value.UserId;
            }
            else
            {
                Singleton<FirebaseServer>.Instance.UserId = PlatformId;
            }
            // The local UID always takes the Firebase ID, whichever key FirebaseServer got above.
            LocalServer.getInstance().getLocalPlayerBaseData.UID = FirebaseId;
            IsConeectedServer = true;

            // New local data or a guest-to-Google switch takes this branch. Here the login
            // callback waits for LoadAllData, while the Join coroutine runs alongside and its
            // success flag is not checked.
            if (LocalServer.getInstance().isNewUser() == true || m_bChangeUser)
            {
                Singleton<DebugUtil>.Instance.Debug("PlatformManager", "[OnFirebaseAuthEvent] : Check New User " , "1");
                //최초 로컬 데이터가 없을 때 유저정보를 MemoryServer에 올려야함.
                StartCoroutine(Singleton<MemoryServerManager>.Instance.Join((_bSuccess) =>
                {
                    m_bChangeUser = false;
                    Singleton<DebugUtil>.Instance.Debug("PlatformManager", "[OnFirebaseAuthEvent] : Check MemoryServerManager ", "Join");
                }));

                //최초 로컬 데이터가 없을 때 서버에 있는값 불러옴.
                Singleton<FirebaseServer>.Instance.LoadAllData(
                    () =>
                    {
                        Singleton<DebugUtil>.Instance.Debug("PlatformManager", "[OnFirebaseAuthEvent] : LoadAllData ", "Complete");
                        // The callback fires only after the server data load reports completion.
                        LoginComplete();
                    });
            }
            else
            {
                Singleton<DebugUtil>.Instance.Debug("PlatformManager", "[OnFirebaseAuthEvent] : Check Repeat User ", "1");

                // For returning users the MemoryServer login runs in the background and its result
                // is ignored, and the callback fires right away below.
                StartCoroutine(Singleton<MemoryServerManager>.Instance.Login((_bSuccess) =>
                {
                    Singleton<DebugUtil>.Instance.Debug("PlatformManager", "[OnFirebaseAuthEvent] : LoadAllData ", "Complete");
                }));

                //최초 로컬 데이터가 있으면 로그인 처리
                LoginComplete();
            }
        }

        /// <summary>
        /// 로그아웃
        /// </summary>
        /// <param name="pLogoutComplete"></param>
        public void Logout(onLogoutComplete pLogoutComplete)
        {
            onLogoutComplete = pLogoutComplete;

            // The Android path runs here regardless of platform.
            AOSLogout();//AOS 만 처리
        }
        //구글 플랫폼/로컬에서 로그아웃
        void AOSLogout()
        {
            Singleton<GoogleManager>.Instance.LogOut();
            // Clearing the email and setting the type to NONE means the next Login call starts
            // neither path until a type is set again.
            LocalServer.getInstance().getLocalLoginInfo.Email = string.Empty;
            LocalServer.getInstance().getLocalLoginInfo.LoginType = (int)DefineType.eLoginType.NONE;
            LocalServer.getInstance().SaveLoginInfo();

            if(onLogoutComplete != null)
            {
                onLogoutComplete();
            }
            // Cleared after running so the callback isn't kept past this logout.
            onLogoutComplete = null;
        }
        //로컬 로그인 정보 초기화
        void IOSLogout()
        {
            // Unlike AOSLogout, this leaves the stored email and the Google session untouched.
            LocalServer.getInstance().getLocalLoginInfo.LoginType = (int)DefineType.eLoginType.NONE;
            LocalServer.getInstance().SaveLoginInfo();
            if (onLogoutComplete != null)
            {
                onLogoutComplete();
            }
            onLogoutComplete = null;
        }
        /// <summary>
        /// 로그인 최종처리
        /// </summary>
        void LoginComplete()
        {
            // Returns quietly when no callback is pending, so a repeated call does nothing.
            if (onLoginComplete == null)
            {
                return;
            }
            onLoginComplete();
            onLoginComplete = null;
        }

        public void setRankingData(long score)
        {
            // Passes the score through unchanged; leaderboard choice and submission rules live in
            // GoogleManager.
            Singleton<GoogleManager>.Instance.setRanking(score);
        }
        public void getRankingData()
        {
        }
        /// <summary>
        /// 업적 - 히어로 임무 달성[2]
        /// </summary>
        public void setAchievementHeroLevel()
        {
            // Each achievement method reads the current value at call time and passes it to
            // GoogleManager; callers decide when to report.
            Singleton<GoogleManager>.Instance.setAchievementHeroLevel(GameDataManager.getInstance().heroDataManager.Level);
        }
        /// <summary>
        /// 업적 - 아키 스킬 모아라 달성[7]
        /// </summary>
        public void setAchievementHeroSkill()
        {
            Singleton<GoogleManager>.Instance.setAchievementHeroSkill(LocalServer.getInstance().getLocalGameRecord.AccumulateHeroSkill);
        }
        /// <summary>
        /// 업적 - 전능한 부활[5]
        /// </summary>
        public void setAchievementResurrection()
        {
            Singleton<GoogleManager>.Instance.setAchievementResurrection(GameDataManager.getInstance().ResurrectionCount);
        }
        /// <summary>
        /// 업적 - 동영상 빨리 보고 받자![6]
        /// </summary>
        public void setAchievementAds()
        {
            Singleton<GoogleManager>.Instance.setAchievementAds(LocalServer.getInstance().getLocalGameRecord.AccumulateAdFairy);
        }
        /// <summary>
        /// 업적 - 용병 고용[4]
        /// </summary>
        public void setAchievementMercenary()
        {
            Singleton<GoogleManager>.Instance.setAchievementMercenary(GameDataManager.getInstance().mercenaryDataManager.OpenMercenaryCount);
        }
        /// <summary>
        /// 업적 - 헬시티 섬멸[3]
        /// </summary>
        public void setAchievementStage()
        {
            Singleton<GoogleManager>.Instance.setAchievementStage(GameDataManager.getInstance().stageDataManager.currentMainStage);
        }
        /// <summary>
        /// 업적 - 몬스터 학살[1]
        /// </summary>
        public void setAchievementMonster()
        {
            Singleton<GoogleManager>.Instance.setAchievementMonster(LocalServer.getInstance().getLocalGameRecord.AccumulateMonsterKill);
        }

        /// <summary>
        /// 구글 랭킹 페이지 불러오기
        /// </summary>
        public void showRanking()
        {
            Singleton<GoogleManager>.Instance.showRanking();
        }


        public void showAchievement()
        {
            Singleton<GoogleManager>.Instance.showAchievement();
        }

        public bool isLogin()
        {
            // Reflects only the Unity Social platform user, not the Firebase session or
            // IsConeectedServer, so a guest login does not by itself make this true.
            return Social.localUser.authenticated;
        }
    }
}
