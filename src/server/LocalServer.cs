using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using com.alrivex.battlecat.data;

namespace com.alrivex.battlecat.server
{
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
