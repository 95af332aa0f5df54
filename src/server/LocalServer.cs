using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.tutorial;
using System.IO;

namespace com.alrivex.battlecat.server
{
	/// <summary>
	/// The player's save. Each Local* container below is one JSON file, named after its class,
	/// under Application.persistentDataPath; they are read at the first getInstance and each is
	/// written by the save method of its kind. A save first copies the state of the data managers
	/// into its container; LoadHeroData hands the saved values back to them.
	/// </summary>
	public class LocalServer
	{
		/// <summary>
		/// Public like GameDataManager.m_pInstance; once cleared, the next getInstance reads the
		/// files again.
		/// </summary>
		public static LocalServer m_pInstance = null;

		private const int JOIN_COUNT = 9;

		LocalLoginInfo				m_pLoginInfo;
		LocalPlayerBaseData			m_pPlayerBaseData;
		LocalStageData				m_pStageData;
		LocalHeroData				m_pHeroData;
		LocalMercenary				m_pMercenary;
		LocalShopDataManager		m_pShopDataManager;
		LocalElfManager				m_pElfManager;
		LocalTreasureManager		m_pTreasureManager;
		LocalSkillDataManager		m_pSkillDataManager;
		LocalCombineManager			m_pCombineManager;
		LocalDailyMissionManager	m_pDailyMissionManager;
		LocalTutorialManager		m_pTutorialManager;
		LocalAttendData				m_pAttendData;
		LocalGameRecord				m_pGameRecord;
		LocalGameOption				m_pGameOption;

		public static LocalServer getInstance()
		{
			if (m_pInstance == null)
			{
				m_pInstance = new LocalServer();
				m_pInstance.LoadLocalData();
			}

			return m_pInstance;
		}

		#region 프로퍼티
		public LocalLoginInfo getLocalLoginInfo						{ get { return m_pLoginInfo; } }
		public LocalPlayerBaseData getLocalPlayerBaseData			{ get { return m_pPlayerBaseData; } }
		public LocalStageData getLocalStageData						{ get { return m_pStageData; } }
		public LocalHeroData getLocalHeroData						{ get { return m_pHeroData; } }
		public LocalMercenary getLocalMercenary						{ get { return m_pMercenary; } }
		public LocalShopDataManager getLocalShopDataManager			{ get { return m_pShopDataManager; } }
		public LocalElfManager getLocalElfManager					{ get { return m_pElfManager; } }
		public LocalTreasureManager getLocalTreasureManager			{ get { return m_pTreasureManager; } }
		public LocalSkillDataManager getLocalSkillDataManager		{ get { return m_pSkillDataManager; } }
		public LocalCombineManager getLocalCombineManager			{ get { return m_pCombineManager; } }
		public LocalDailyMissionManager getLocalDailyMissionManager	{ get { return m_pDailyMissionManager; } }
		public LocalTutorialManager getLocalTutorialManager			{ get { return m_pTutorialManager; } }
		public LocalAttendData getLocalAttendData					{ get { return m_pAttendData; } }
		public LocalGameRecord getLocalGameRecord					{ get { return m_pGameRecord; } }
		public LocalGameOption getLocalOption						{ get { return m_pGameOption; } }
		#endregion

		#region 불러오기
		/// <summary>
		/// Reads every container that has a file; one without a file keeps what it holds, or
		/// starts new.
		/// </summary>
		public void LoadLocalData()
		{
			m_pLoginInfo = load(m_pLoginInfo);
			m_pPlayerBaseData = load(m_pPlayerBaseData);
			m_pStageData = load(m_pStageData);
			m_pHeroData = load(m_pHeroData);
			m_pMercenary = load(m_pMercenary);
			m_pShopDataManager = load(m_pShopDataManager);
			m_pElfManager = load(m_pElfManager);
			m_pTreasureManager = load(m_pTreasureManager);
			m_pSkillDataManager = load(m_pSkillDataManager);
			m_pCombineManager = load(m_pCombineManager);
			m_pDailyMissionManager = load(m_pDailyMissionManager);
			m_pTutorialManager = load(m_pTutorialManager);
			m_pAttendData = load(m_pAttendData);
			m_pGameRecord = load(m_pGameRecord);
			m_pGameOption = load(m_pGameOption);

			initLocalData();
		}

		/// <summary>
		/// The tutorial flags and the three saved decks are read by index before anything saves
		/// them, so they start at full length; -1 marks an empty deck slot.
		/// </summary>
		void initLocalData()
		{
			if (m_pTutorialManager.Tutorial == null)
				m_pTutorialManager.Tutorial = new bool[(int)E_TUTORIAL.E_MAX];

			if (m_pMercenary.EquipMercenary1 == null) m_pMercenary.EquipMercenary1 = newJoinList();
			if (m_pMercenary.EquipMercenary2 == null) m_pMercenary.EquipMercenary2 = newJoinList();
			if (m_pMercenary.EquipMercenary3 == null) m_pMercenary.EquipMercenary3 = newJoinList();
		}

		int[] newJoinList()
		{
			int[] pJoinList = new int[JOIN_COUNT];
			for (int i = 0; i < pJoinList.Length; i++)
				pJoinList[i] = -1;
			return pJoinList;
		}

		/// <summary>
		/// Writes one container as it came from the Firebase server; LoadLocalData reads it in.
		/// </summary>
		public void SaveServerData(string szName, string szJson)
		{
			File.WriteAllText(getPath(szName), szJson);
		}

		/// <summary>
		/// No save of the player's base data means a new player.
		/// </summary>
		public bool isNewUser()
		{
			return !isSaved(typeof(LocalPlayerBaseData).Name);
		}

		/// <summary>
		/// Hands the saved values to the data managers. GameDataManager calls it after every
		/// manager is built and bound and before their levels are worked out. A container that was
		/// never saved leaves its manager with what it built from the tables; a new player starts
		/// with the table's gold and cash.
		/// </summary>
		public void LoadHeroData()
		{
			GameDataManager pGameData = GameDataManager.getInstance();

			if (isNewUser())
			{
				m_pPlayerBaseData.Gold = GameData.INIT_GOLD;
				m_pPlayerBaseData.FreeCash = GameData.INIT_CASH;
				m_pPlayerBaseData.LoginTime = pGameData.CurrentTime;
			}
			pGameData.Gold = m_pPlayerBaseData.Gold;
			pGameData.FreeCash = m_pPlayerBaseData.FreeCash;
			pGameData.InappCash = m_pPlayerBaseData.InappCash;
			pGameData.Key = m_pPlayerBaseData.Key;
			pGameData.ResurrectionCount = m_pPlayerBaseData.ResurrectionCount;
			pGameData.GoldSoleCount = m_pPlayerBaseData.GoldSoleCount;
			pGameData.ViewGoldSoleTime = m_pPlayerBaseData.ViewGoldSoleTime;

			if (isSaved(typeof(LocalStageData).Name))
			{
				StageDataManager pStage = pGameData.stageDataManager;
				pStage.currentMainStage = m_pStageData.MainStage;
				pStage.currentSubStage = m_pStageData.SubStage;
				pStage.currentMonstIndex = m_pStageData.StageMonster;
				pStage.isWaitBossBattle = m_pStageData.bWaitBoss;
			}

			// Treasure and elf levels go first: the hero and mercenary prices and attacks read them.
			if (isSaved(typeof(LocalTreasureManager).Name))
				pGameData.treasureDataManager.setLocalData(m_pTreasureManager.TreasureList);

			if (isSaved(typeof(LocalElfManager).Name))
				pGameData.elfDataManager.setLocalData(m_pElfManager.ElfList);

			if (isSaved(typeof(LocalHeroData).Name))
				loadHero(pGameData.heroDataManager);

			if (isSaved(typeof(LocalSkillDataManager).Name))
			{
				List<HeroSkillData> pSkillList = pGameData.heroDataManager.HeroSkillList;
				for (int i = 0; i < m_pSkillDataManager.HeroSkillList.Length; i++)
					pSkillList[i].setSaveData(m_pSkillDataManager.HeroSkillList[i].Level, m_pSkillDataManager.HeroSkillList[i].EndSkillCoolTime);
			}

			// The formations found go before the deck, whose check then marks what it satisfies.
			if (isSaved(typeof(LocalCombineManager).Name))
			{
				MercenaryCombineManager pCombine = pGameData.mercenaryDataManager.MercenaryCombineManager;
				int nOpenCount = 0;
				for (int i = 0; i < m_pCombineManager.LocalCombineLibraryList.Length; i++)
				{
					pCombine.setCombineLocalData(m_pCombineManager.LocalCombineLibraryList[i]);
					if (m_pCombineManager.LocalCombineLibraryList[i].bOpen) nOpenCount++;
				}
				pCombine.OpenCount = nOpenCount;
			}

			if (isSaved(typeof(LocalMercenary).Name))
				loadMercenary(pGameData.mercenaryDataManager);

			if (isSaved(typeof(LocalShopDataManager).Name))
				pGameData.shopDataManager.setLocalData(m_pShopDataManager.LocalShopDataList);

			if (isSaved(typeof(LocalDailyMissionManager).Name))
				pGameData.dailyMissionDataManager.setLocalData(m_pDailyMissionManager.LocalDailyMissionDataList);

			if (isSaved(typeof(LocalAttendData).Name))
			{
				pGameData.todayAttendData.RewardDay = m_pAttendData.RewardDay;
				pGameData.todayAttendData.isTodayReward = m_pAttendData.GetTodayReward;
				pGameData.todayAttendData.LastRewardTime = m_pAttendData.LastRewardTime;
			}
		}

		/// <summary>
		/// Opens the owned units (HaveHeroUnitList is indexed by HeroData.Index) and equips the
		/// saved one.
		/// </summary>
		void loadHero(HeroDataManager pHero)
		{
			pHero.Level = m_pHeroData.Level;

			foreach (List<HeroData> pList in pHero.HeroDataList.Values)
			{
				for (int i = 0; i < pList.Count; i++)
				{
					if (m_pHeroData.HaveHeroUnitList[pList[i].Index])
						pList[i].open(true);

					if (pList[i].Index == m_pHeroData.EquipHeroUnit)
						pHero.changeUnit(pList[i].Category, pList[i].SubIndex);
				}
			}
			pHero.setUnitIncreaseRate();
		}

		/// <summary>
		/// Mercenaries are matched by list position (= table Index). The deck of the saved set is
		/// joined slot by slot, as MercenaryDataManager.changeJoinInventory does.
		/// </summary>
		void loadMercenary(MercenaryDataManager pMercenary)
		{
			List<MercenaryData> pList = pMercenary.MercenaryList;
			int nOpenCount = 0;
			for (int i = 0; i < m_pMercenary.LocalMercenaryData.Length; i++)
			{
				LocalMercenaryData pData = m_pMercenary.LocalMercenaryData[i];
				pList[i].Level = pData.Level;
				pList[i].openSkillIndex = pData.LearnSkill;
				pList[i].setSternTime(pData.sternTime);
				pList[i].joinIndex = pData.JoinIndex;
				if (pData.Level > 0) nOpenCount++;
			}
			pMercenary.OpenMercenaryCount = nOpenCount;

			pMercenary.JoinInventoryIndex = m_pMercenary.JoinInventoryIndex;
			int[] pJoinList = getJoinList(m_pMercenary.JoinInventoryIndex);
			for (int i = 0; i < pJoinList.Length; i++)
			{
				if (pJoinList[i] == -1) continue;
				pMercenary.setJoinData(pList[pJoinList[i]], i);
			}
			pMercenary.checkCombine(false);
		}

		int[] getJoinList(int nJoinInventoryIndex)
		{
			if (nJoinInventoryIndex == 0) return m_pMercenary.EquipMercenary1;
			if (nJoinInventoryIndex == 1) return m_pMercenary.EquipMercenary2;
			return m_pMercenary.EquipMercenary3;
		}
		#endregion

		#region 저장
		public void saveBaseData()
		{
			GameDataManager pGameData = GameDataManager.getInstance();
			m_pPlayerBaseData.Gold = pGameData.Gold;
			m_pPlayerBaseData.FreeCash = pGameData.FreeCash;
			m_pPlayerBaseData.InappCash = pGameData.InappCash;
			m_pPlayerBaseData.Key = pGameData.Key;
			m_pPlayerBaseData.ResurrectionCount = pGameData.ResurrectionCount;
			m_pPlayerBaseData.GoldSoleCount = pGameData.GoldSoleCount;
			m_pPlayerBaseData.ViewGoldSoleTime = pGameData.ViewGoldSoleTime;
			// GameTimer.checkNewDay looks for a daily reset only once a save has stamped this.
			m_pPlayerBaseData.LastUpdate = pGameData.CurrentTime;
			save(m_pPlayerBaseData);
		}

		public void SaveStageData()
		{
			StageDataManager pStage = GameDataManager.getInstance().stageDataManager;
			m_pStageData.MainStage = pStage.currentMainStage;
			m_pStageData.SubStage = pStage.currentSubStage;
			m_pStageData.StageMonster = pStage.currentMonstIndex;
			m_pStageData.bWaitBoss = pStage.isWaitBossBattle;
			save(m_pStageData);
		}

		public void saveHeroData()
		{
			HeroDataManager pHero = GameDataManager.getInstance().heroDataManager;
			m_pHeroData.Level = pHero.Level;
			m_pHeroData.EquipHeroUnit = pHero.CurrentSelectHeroData.Index;
			m_pHeroData.HaveHeroUnitList = new bool[pHero.UnitLength];
			foreach (List<HeroData> pList in pHero.HeroDataList.Values)
			{
				for (int i = 0; i < pList.Count; i++)
					m_pHeroData.HaveHeroUnitList[pList[i].Index] = pList[i].isOpen;
			}
			save(m_pHeroData);
		}

		public void saveSkillData()
		{
			List<HeroSkillData> pSkillList = GameDataManager.getInstance().heroDataManager.HeroSkillList;
			m_pSkillDataManager.HeroSkillList = new LocalHeroSkillData[pSkillList.Count];
			for (int i = 0; i < pSkillList.Count; i++)
			{
				m_pSkillDataManager.HeroSkillList[i] = new LocalHeroSkillData
				{
					Index = pSkillList[i].Index,
					Level = pSkillList[i].Level,
					EndSkillCoolTime = pSkillList[i].CoolTime,
				};
			}
			save(m_pSkillDataManager);
		}

		/// <summary>
		/// Also writes the deck of the current set, since the deck popups change it without
		/// saveJoinData.
		/// </summary>
		public void saveMercenaryData()
		{
			MercenaryDataManager pMercenary = GameDataManager.getInstance().mercenaryDataManager;
			List<MercenaryData> pList = pMercenary.MercenaryList;
			m_pMercenary.LocalMercenaryData = new LocalMercenaryData[pList.Count];
			for (int i = 0; i < pList.Count; i++)
			{
				m_pMercenary.LocalMercenaryData[i] = new LocalMercenaryData
				{
					Index = pList[i].index,
					bJoin = pList[i].isJoin,
					JoinIndex = pList[i].joinIndex,
					Level = pList[i].Level,
					LearnSkill = pList[i].openSkillIndex,
					sternTime = pList[i].endSternTimer,
				};
			}

			m_pMercenary.JoinInventoryIndex = pMercenary.JoinInventoryIndex;
			int[] pJoinList = getJoinList(pMercenary.JoinInventoryIndex);
			for (int i = 0; i < pJoinList.Length; i++)
				pJoinList[i] = pMercenary.JoinList[i] != null ? pMercenary.JoinList[i].index : -1;
			save(m_pMercenary);
		}

		/// <summary>
		/// Puts mercenary nIndex (-1 = none) in slot nJoinIndex of the current set.
		/// </summary>
		public void saveJoinData(int nIndex, int nJoinIndex)
		{
			getJoinList(GameDataManager.getInstance().mercenaryDataManager.JoinInventoryIndex)[nJoinIndex] = nIndex;
			save(m_pMercenary);
		}

		public void saveShopData()
		{
			List<ShopData> pList = GameDataManager.getInstance().shopDataManager.ShopList;
			m_pShopDataManager.LocalShopDataList = new LocalShopData[pList.Count];
			for (int i = 0; i < pList.Count; i++)
			{
				m_pShopDataManager.LocalShopDataList[i] = new LocalShopData
				{
					Index = pList[i].Index,
					BuyCount = pList[i].BuyCount,
					EndTime = pList[i].EndTime,
					Count = pList[i].ItemCount,
				};
			}
			save(m_pShopDataManager);
		}

		public void saveElfData()
		{
			List<ElfData> pList = GameDataManager.getInstance().elfDataManager.ElfDataList;
			m_pElfManager.ElfList = new int[pList.Count];
			for (int i = 0; i < pList.Count; i++)
				m_pElfManager.ElfList[i] = pList[i].Level;
			save(m_pElfManager);
		}

		public void saveTreasureData()
		{
			List<TreasureData> pList = GameDataManager.getInstance().treasureDataManager.TreasureList;
			m_pTreasureManager.TreasureList = new int[pList.Count];
			for (int i = 0; i < pList.Count; i++)
				m_pTreasureManager.TreasureList[i] = pList[i].Level;
			save(m_pTreasureManager);
		}

		public void saveCombineData()
		{
			List<MercenaryCombineData> pList = GameDataManager.getInstance().mercenaryDataManager.MercenaryCombineManager.CombineList;
			m_pCombineManager.LocalCombineLibraryList = new LocalCombineLibrary[pList.Count];
			for (int i = 0; i < pList.Count; i++)
				m_pCombineManager.LocalCombineLibraryList[i] = new LocalCombineLibrary { Index = pList[i].Index, bOpen = pList[i].isOpen };
			save(m_pCombineManager);
		}

		public void saveDailyMission()
		{
			List<DailyMissionData> pList = GameDataManager.getInstance().dailyMissionDataManager.getDailyList;
			m_pDailyMissionManager.LocalDailyMissionDataList = new LocalDailyMissionCoordData[pList.Count];
			for (int i = 0; i < pList.Count; i++)
				m_pDailyMissionManager.LocalDailyMissionDataList[i] = new LocalDailyMissionCoordData { Value = pList[i].Value, RewardIndex = pList[i].Reward };
			save(m_pDailyMissionManager);
		}

		/// <summary>
		/// The whole mission list is written, this mission with it.
		/// </summary>
		public void saveDailyMission(DailyMissionData pDailyMissionData)
		{
			saveDailyMission();
		}

		public void saveTodayAttend()
		{
			TodayAttendData pAttend = GameDataManager.getInstance().todayAttendData;
			m_pAttendData.RewardDay = pAttend.RewardDay;
			m_pAttendData.GetTodayReward = pAttend.isTodayReward;
			m_pAttendData.LastRewardTime = pAttend.LastRewardTime;
			save(m_pAttendData);
		}

		public void saveTutorial(int nTutorial, bool bClear)
		{
			m_pTutorialManager.Tutorial[nTutorial] = bClear;
			save(m_pTutorialManager);
		}

		public void saveOptionData()			{	save(m_pGameOption);	}
		public void saveGameRecord()			{	save(m_pGameRecord);	}
		public void SaveLoginInfo()				{	save(m_pLoginInfo);		}

		public void SaveAllData()
		{
			SaveLoginInfo();
			saveBaseData();
			SaveStageData();
			saveHeroData();
			saveSkillData();
			saveMercenaryData();
			saveShopData();
			saveElfData();
			saveTreasureData();
			saveCombineData();
			saveDailyMission();
			save(m_pTutorialManager);
			saveTodayAttend();
			saveGameRecord();
			saveOptionData();
		}
		#endregion

		#region 제거
		/// <summary>
		/// Resets every container through its remove() and deletes its file, so isNewUser is true
		/// again. The options stay: they have no remove() and belong to the device.
		/// </summary>
		public void DeleteLocalData()
		{
			m_pLoginInfo.remove();				delete(m_pLoginInfo);
			m_pPlayerBaseData.remove();			delete(m_pPlayerBaseData);
			m_pStageData.remove();				delete(m_pStageData);
			m_pHeroData.remove();				delete(m_pHeroData);
			m_pMercenary.remove();				delete(m_pMercenary);
			m_pShopDataManager.remove();		delete(m_pShopDataManager);
			m_pElfManager.remove();				delete(m_pElfManager);
			m_pTreasureManager.remove();		delete(m_pTreasureManager);
			m_pSkillDataManager.remove();		delete(m_pSkillDataManager);
			m_pCombineManager.remove();			delete(m_pCombineManager);
			m_pDailyMissionManager.remove();	delete(m_pDailyMissionManager);
			m_pTutorialManager.remove();		delete(m_pTutorialManager);
			m_pAttendData.remove();				delete(m_pAttendData);
			m_pGameRecord.remove();				delete(m_pGameRecord);

			initLocalData();
		}
		#endregion

		/// <summary>
		/// The table key is not part of this project, so no key is given: the encrypted table
		/// path fails where it decrypts, and only the plain tables from Resources load.
		/// </summary>
		public KeyData GetTypeAesData(string szType)
		{
			return null;
		}

		#region 파일
		string getPath(string szName)
		{
			return Path.Combine(Application.persistentDataPath, szName + ".json");
		}

		bool isSaved(string szName)
		{
			return File.Exists(getPath(szName));
		}

		T load<T>(T pData) where T : class, new()
		{
			string szPath = getPath(typeof(T).Name);
			if (File.Exists(szPath))
				return JsonUtility.FromJson<T>(File.ReadAllText(szPath));
			return pData ?? new T();
		}

		void save<T>(T pData)
		{
			File.WriteAllText(getPath(typeof(T).Name), JsonUtility.ToJson(pData));
		}

		void delete<T>(T pData)
		{
			File.Delete(getPath(typeof(T).Name));
		}
		#endregion
	}

	/// <summary>
	/// Store login type.
	/// </summary>
	[Serializable]
	public class LocalLoginInfo 
	{
        /// <summary>
        /// Zero is the value remove() sets, so it stands for no stored login; Email is not cleared
        /// by remove().
        /// </summary>
        public int LoginType = 0;

		public string Email = string.Empty;

		public LocalLoginInfo()									{												}
		public void		remove()								{	LoginType = 0;								}
	}


	[Serializable]
	public class LocalPlayerBaseData
	{
		#region external method
		/// <summary>
		/// Resets the player to a fresh profile. API_KEY, LoginTime, LastOfflineUpdate and
		/// ViewGoldSoleTime are not cleared here, so they survive a reset.
		/// </summary>
		public void		remove()								{
			UID = string.Empty;
			PlatformID = string.Empty;
			Gold = 0;
			FreeCash = 0;
			InappCash = 0;
			Key = 0;
			ViewIntro = false;
			TutorialStatus = 0;
			LastUpdate = 0;
			AdsGoldViewTimer = 0;
			AdsCashViewTimer = 0;
			GoldSoleCount = 0;
			ResurrectionCount = 0;
			// The free shop counts return to 5, matching their field defaults, rather than to zero
			// like the other counters.
			ShopFreeGoldCount = 5;
			ShopFreeCashCount = 5;
		}
		#endregion

		#region external variable
		/// <summary>
		/// Unique id code.
		/// </summary>
		public string UID 				= string.Empty;

		/// <summary>
		/// platform type of id
		/// </summary>
		public string PlatformID 		= string.Empty;

		/// <summary>
		/// memory server api key
		/// </summary>
		public string API_KEY			= string.Empty;

		/// <summary>
		/// Hold gold
		/// </summary>
		public double Gold 				= 0;

		/// <summary>
		/// Hold cash (jewels)
		/// </summary>
		public int FreeCash 				= 0;

		/// <summary>
		/// Bought cash (jewels)
		/// </summary>
		public int InappCash 			= 0;

		/// <summary>
		/// Hold key.
		/// </summary>
		public int Key					= 0;

		/// <summary>
		/// Check view intro objects
		/// </summary>
		public bool ViewIntro			= false;

		/// <summary>
		/// Tutorial progress status
		/// </summary>
		public int TutorialStatus		= 0;

		public double LastUpdate		= 0;

		public double LoginTime		= 0;

		public double LastOfflineUpdate	= 0;

		/// <summary>
		/// Gold ads wating time.
		/// </summary>
		public double AdsGoldViewTimer	= 0;

		/// <summary>
		/// Cash ads waiting time.
		/// </summary>
		public double AdsCashViewTimer	= 0;

		/// <summary>
		/// Gold gacha delay.
		/// </summary>
		public double ViewGoldSoleTime 	= 0;

		/// <summary>
		/// Count gold solei.
		/// </summary>
		public int GoldSoleCount		= 0;

		/// <summary>
		/// shop free gold count
		/// </summary>
		public int ShopFreeGoldCount	= 5;

		/// <summary>
		/// shop free cash count
		/// </summary>
		public int ShopFreeCashCount	= 5;

		/// <summary>
		/// Hold count resurrection items.
		/// </summary>
		public int ResurrectionCount	= 0;
		#endregion
	}

	/// <summary>
	/// Stage progression information.
	/// </summary>
	[Serializable]
	public class LocalStageData
	{
		#region external method
		public void		remove()								{
			MainStage = 0;
			SubStage = 0;
			StageMonster = 0;
			bWaitBoss = false;																										}
		#endregion

		#region external variable
		/// <summary>
		/// large stage
		/// </summary>
		public int MainStage = 0;

		/// <summary>
		/// inside stage
		/// </summary>
		public int SubStage 	= 0;

		/// <summary>
		/// monster on stage
		/// </summary>
		public int StageMonster = 0;

		/// <summary>
		/// Cleared together with the stage counters, so a stage reset never leaves a pending boss.
		/// </summary>
		public bool bWaitBoss	= false;
		#endregion
	}

	/// <summary>
	/// Data for hero.
	/// </summary>
	[Serializable]
	public class LocalHeroData
	{
		#region external method
		/// <summary>
		/// The owned-hero flags are dropped to null rather than cleared, so callers must rebuild
		/// the array before reading it again.
		/// </summary>
		public void		remove()																{
			HaveHeroUnitList = null;

			Level = 0;
			EquipHeroUnit = 0;

			// An empty skill list ends the reset early; Level and EquipHeroUnit have already been
			// cleared by then.
			if ( HeroSkillList == null )	return;
			for (int cnt = 0; cnt < HeroSkillList.Length; cnt++)
			{
				if ( HeroSkillList[cnt] != null )
					HeroSkillList[cnt].remove();
				HeroSkillList[cnt] = null;
			}
			HeroSkillList = null;
		}
		#endregion

		#region external variable
		public int Level = 0;
		public bool[] HaveHeroUnitList;
		public int EquipHeroUnit = 0;
		public LocalHeroSkillData[] HeroSkillList;
		#endregion
	}

	[Serializable]
	public class LocalMercenary
	{
		#region external method
		/// <summary>
		/// Each mercenary is reset before its slot is nulled, then the array itself is released.
		/// </summary>
		public void		remove()																{
			// With no mercenary array, the return skips the reset of JoinInventoryIndex and the
			// three equip slots as well.
			if ( LocalMercenaryData == null )	return;
			for (int cnt = 0; cnt < LocalMercenaryData.Length; cnt++)
			{
				if ( LocalMercenaryData[cnt] != null )
					LocalMercenaryData[cnt].remove();
				LocalMercenaryData[cnt] = null;
			}
			LocalMercenaryData = null;

			JoinInventoryIndex = 0;

			EquipMercenary1 = null;
			EquipMercenary2 = null;
			EquipMercenary3 = null;
		}
		#endregion

		#region external variable
		public LocalMercenaryData[] LocalMercenaryData;
		public int JoinInventoryIndex;
		public int[] EquipMercenary1;
		public int[] EquipMercenary2;
		public int[] EquipMercenary3;
		#endregion
	}

	/// <summary>
	/// Shop item data.
	/// </summary>
	[Serializable]
	public class LocalShopDataManager
	{
		#region external method
		public void		remove()																{
			if ( LocalShopDataList == null )	return;
			for (int cnt = 0; cnt < LocalShopDataList.Length; cnt++)
			{
				if ( LocalShopDataList[cnt] != null )
					LocalShopDataList[cnt].remove();
				LocalShopDataList[cnt] = null;
			}
			LocalShopDataList = null;
		}
		#endregion

		#region external variable
		public LocalShopData[] LocalShopDataList;
		#endregion
	}

	/// <summary>
	/// fairy list.
	/// </summary>
	[Serializable]
	public class LocalElfManager
	{
		#region external method
		/// <summary>
		/// The null check only guards a second assignment of null; the result is the same either
		/// way.
		/// </summary>
		public void		remove()																{
			if ( ElfList == null )	return;
			ElfList = null;
		}
		#endregion

		#region external variable
		public int[] ElfList;
		#endregion
	}

	/// <summary>
	/// List of relics.
	/// </summary>
	[Serializable]
	public class LocalTreasureManager
	{
		#region external method
		public void		remove()																{
			if ( TreasureList == null )	return;
			TreasureList = null;
		}
		#endregion

		#region external variable
		public int[] TreasureList;
		#endregion
	}

	[Serializable]
	public class LocalSkillDataManager
	{
		#region external method
		public void		remove()																{
			if ( HeroSkillList == null )	return;
			for (int cnt = 0; cnt < HeroSkillList.Length; cnt++)
			{
				if ( HeroSkillList[cnt] != null )
					HeroSkillList[cnt].remove();
				HeroSkillList[cnt] = null;
			}
			HeroSkillList = null;
		}
		#endregion

		#region external variable
		public LocalHeroSkillData[] HeroSkillList;
		#endregion
	}

	[Serializable]
	public class LocalCombineManager
	{
		#region external method
		public void		remove()																{
			// nHintCount is left untouched, so the hint count survives a reset of the combine
			// library.
			if ( LocalCombineLibraryList == null )	return;
			for (int cnt = 0; cnt < LocalCombineLibraryList.Length; cnt++)
			{
				if ( LocalCombineLibraryList[cnt] != null )
					LocalCombineLibraryList[cnt].remove();
				LocalCombineLibraryList[cnt] = null;
			}
			LocalCombineLibraryList = null;
		}
		#endregion

		#region external variable
		public LocalCombineLibrary[] LocalCombineLibraryList;
		/// <summary>
		/// Starts at 5 and is not reset by remove().
		/// </summary>
		public int nHintCount = 5;
		#endregion
	}

	[Serializable]
	public class LocalDailyMissionManager
	{
		#region external method
		public void		remove()																{
			// Mission entries use reset() rather than remove(), since that is the only clearing
			// method LocalDailyMissionCoordData has.
			if ( LocalDailyMissionDataList == null )	return;
			for (int cnt = 0; cnt < LocalDailyMissionDataList.Length; cnt++)
			{
				if ( LocalDailyMissionDataList[cnt] != null )
					LocalDailyMissionDataList[cnt].reset();
				LocalDailyMissionDataList[cnt] = null;
			}
			LocalDailyMissionDataList = null;
		}
		#endregion

		#region external variable
		public LocalDailyMissionCoordData[] LocalDailyMissionDataList;
		#endregion
	}

	[Serializable]
	public class LocalTutorialManager 
	{
		#region external method
		public void		remove()																{
			Tutorial = null;
		}
		#endregion

		#region external variable
		/// <summary>
		/// Tutorial execution check
		/// </summary>
		public bool[] Tutorial;
		#endregion
	}

	/// <summary>
	/// Attendance check data storage class.
	/// </summary>
	[Serializable]
	public class LocalAttendData
	{
		#region external method
		public void		remove()																{
			LastRewardTime = 0;
			RewardDay = 0;
			GetTodayReward = false;																	}
		#endregion

		#region external variable
		/// <summary>
		/// Get file reward Number <param name="RewardDay">Reward day.</param>
		/// </summary>
		public int RewardDay			= 0;

		/// <summary>
		/// <param name="GetTodayReward">If set to <c>true</c> get today reward.</param>
		/// </summary>
		public bool GetTodayReward		= false;

		/// <summary>
		/// Attendance date <param name="LastRewardTime">Last reward time.</param>
		/// </summary>
		public double LastRewardTime	= 0;
		#endregion
	}

	/// <summary>
	/// Data stored on the server.
	/// </summary>
	[Serializable]
	public class LocalGameRecord
	{
		#region external method
		/// <summary>
		/// AccumulateHeroLevel, AccumulateHeroSkill, AccumulateAdFairy and MaxScore are kept across
		/// this reset.
		/// </summary>
		public void		remove()																{
			AccumulateKey = 0;
			MaxStage = 0;
			AccumulateResurrection = 0;
			AccumulateMonsterKill = 0;
			AccumulateBaseMonsterKill = 0;
			AccumulateBossMosnterKill = 0;
		}
		#endregion

		#region external variable
		/// <summary>
		/// Total key acquisition
		/// </summary>
		public int AccumulateKey				= 0;

		/// <summary>
		/// Maximum stage progress
		/// </summary>
		public int MaxStage						= 0;

		/// <summary>
		/// Total resurrection use time
		/// </summary>
		public int AccumulateResurrection 		= 0;

		/// <summary>
		/// Total number of monsters killed
		/// (monsters summoned by the monster are not included)
		/// </summary>
		public int AccumulateMonsterKill 		= 0;

		public int AccumulateBaseMonsterKill		= 0;

		/// <summary>
		/// Total boss achievement
		/// </summary>
		public int AccumulateBossMosnterKill 	= 0;

		/// <summary>
		/// add level max
		/// </summary>
		public int AccumulateHeroLevel			= 0;
		/// <summary>
		/// add skill max
		/// </summary>
		public int AccumulateHeroSkill			= 0;

		/// <summary>
		/// watching ad with herofairy (count)
		/// </summary>
		public int	AccumulateAdFairy			= 0;

		/// <summary>
		/// Highest game score
		/// </summary>
		public long MaxScore					= 0;
		#endregion
	}

	/// <summary>
	/// Player's hero skill data.
	/// </summary>
	[Serializable]
	public class LocalHeroSkillData
	{
		#region external method
		public void		remove()																{
			Index = 0;
			Level = 0;
			EndSkillCoolTime = 0;																	}
		#endregion

		#region external variable
		public int Index				= 0;
		public int Level				= 0;
		public double EndSkillCoolTime	= 0;
		#endregion
	}

	/// <summary>
	/// Mercenary data.
	/// </summary>
	[Serializable]
	public class LocalMercenaryData
	{
		#region external method
		public void		remove()																{
			Index = 0;
			bJoin = false;
			JoinIndex = 0;
			Level = 0;
			LearnSkill = 0;
			sternTime = 0;																			}
		#endregion

		#region external variable
		public int Index         = 0;
		public bool bJoin        = false;
		public int JoinIndex     = 0;
		public int Level         = 0;
		public int LearnSkill    = 0;
		public double sternTime  = 0;
		#endregion
	}

	/// <summary>
	/// Data showing the achievement of the skill combination.
	/// </summary>
	[Serializable]
	public class LocalCombineLibrary
	{
		#region external method
		public void		remove()																{
			Index = 0;
			bOpen = false;																			}
		#endregion

		#region external variable
		/// <summary>
		/// Combination Index
		/// </summary>
		public int Index	= 0;

		/// <summary>
		/// Achievement <param name="bOpen">If set to <c>true</c> open.</param>
		/// </summary>
		public bool bOpen	= false;
		#endregion
	}

	/// <summary>
	/// Shop item data.
	/// </summary>
	[Serializable]
	public class LocalShopData
	{
		#region external method
		public void		remove()																{
			Index = 0;
			BuyCount = 0;
			EndTime = 0;
			Count = 0;																				}
		#endregion

		#region external variable
		public int Index				= 0;
		public int BuyCount				= 0;
		public double EndTime			= 0;
		public int Count				= 0;
		#endregion
	}

	/// <summary>
	/// game optionset
	/// </summary>
	[Serializable]
	public class LocalGameOption 
	{
		/// <summary>
		/// Defaults come from the field initialisers, so BGM, effects and push start switched on.
		/// </summary>
		public LocalGameOption()												{								}

		public bool bSave				= false;
		public bool isBgm 				= true;
		public bool isFx 				= true;
		public bool isPush 				= true;
		public int Language				= 0;

		/// <summary>
		/// Zero until a table version is recorded.
		/// </summary>
		public int TableVersion			= 0;
	}

	[Serializable]
	public class LocalDailyMissionCoordData
	{
		#region external method
		public void		reset()																	{
			Value = 0;
			RewardIndex = 0;																		}
		#endregion

		#region external variable
		public int Value				= 0;
		public int RewardIndex			= 0;
		#endregion
	}
}
