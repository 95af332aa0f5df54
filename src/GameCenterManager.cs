using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

#if UNITY_IPHONE
using UnityEngine.SocialPlatforms.GameCenter;
#endif

public class GameCenterManager : Singleton<GameCenterManager> {

    private string ACHEIVEMENT_01 = "ACHIEVEMENT_ID_01";
	private string ACHEIVEMENT_02 = "ACHIEVEMENT_ID_02";
	private string ACHEIVEMENT_03 = "ACHIEVEMENT_ID_03";
	private string ACHEIVEMENT_04 = "ACHIEVEMENT_ID_04";
	private string ACHEIVEMENT_05 = "ACHIEVEMENT_ID_05";
	private string ACHEIVEMENT_06 = "ACHIEVEMENT_ID_06";
	private string ACHEIVEMENT_07 = "ACHIEVEMENT_ID_07";
    
    public void GameCenterAuth(System.Action<string> Callback) {

        Social.localUser.Authenticate((bool success) => {
            string id = null;

            if (success)
            {
                id = Social.localUser.id;
            }
            else
            {
                id = null;
            }

            if (Callback != null)
            {
                Callback.Invoke(id);
            }
        });
    }

    public void LogOut() {
	}
	
	public void showRanking() {
		Social.ShowLeaderboardUI();
	}
	
	public void showAchievement() {
		Social.ShowAchievementsUI();
	}
	
	public void setAchievementHeroLevel(int nValue) { // 영웅만들기 500 레벨 달성
		float fPrograss = (float)nValue / 500.0f * 100.0f;
		
		if(nValue >= 500) { fPrograss = 100.0f; }

        Debug.Log("fPrograss  : " + fPrograss);
		Social.ReportProgress(ACHEIVEMENT_01, fPrograss , delegate(bool bSuccess) { });
	}
	
	public void setAchievementHeroSkill(int nValue) { // 영웅만들기 스킬 10개 장착 완료
		float fPrograss = (float)nValue / 10.0f * 100.0f;
		
		if(nValue >= 10) { fPrograss = 100.0f; }
		
		Social.ReportProgress(ACHEIVEMENT_02, fPrograss , delegate(bool bSuccess) { });
	}
	
	public void setAchievementResurrection(int nValue) { // 이승 그 후에, 부활하기 & 이번생은 처음이라
		float fPrograss = (float)nValue / 1.0f * 100.0f;
		
		if(nValue >= 1) { fPrograss = 100.0f; }
		
		Social.ReportProgress(ACHEIVEMENT_03, fPrograss , delegate(bool bSuccess) { });
	}
	
	public void setAchievementAds(int nValue) { // 전령을 불러라!
		float fPrograss = (float)nValue / 15.0f * 100.0f;
		
		if(nValue >= 15) { fPrograss = 100.0f; }
		
		Social.ReportProgress(ACHEIVEMENT_04, fPrograss , delegate(bool bSuccess) { });
	}
	
	public void setAchievementMercenary(int nValue) { // 용병 모집
		float fPrograss = (float)nValue / 24.0f * 100.0f;
		
		if(nValue >= 24) { fPrograss = 100.0f; }
		
		Social.ReportProgress(ACHEIVEMENT_05, fPrograss , delegate(bool bSuccess) { });
	}
	
	public void setAchievementStage(int nValue) { // 스테이지 30개 완료
		float fPrograss = (float)nValue / 30.0f * 100.0f;
		
		if(nValue >= 30) { fPrograss = 100.0f; }
		
		Social.ReportProgress(ACHEIVEMENT_06, fPrograss , delegate(bool bSuccess) { });
	}
	
	public void setAchievementMonster(int nValue) { // 몬스터 도감 완성 .. 2017
		float fPrograss = (float)nValue / 2017.0f * 100.0f;
		
		if(nValue >= 2017) { fPrograss = 100.0f; }
		
		Social.ReportProgress(ACHEIVEMENT_07, fPrograss , delegate(bool bSuccess) { });
	}

	public void setRanking(long nScore) {
        Debug.Log("setRanking  : " + nScore);
        Social.ReportScore(nScore, "LEADERBOARD_ID_LEVEL", delegate (bool bSuccess) { });	//Level Ranking
    }
}
