/*
 * Holds runtime state built from serialized game tables: hero skills that are bought with gold,
 * activated for a timed span and then cooled down; inventory rewards grouped by event type;
 * localized strings per language; and mercenary combine entries. HeroSkillData needs setTable
 * before anything else, then optionally setSaveData, and its update must be called repeatedly so
 * that the active, ad-granted and cooldown windows close against GameDataManager's CurrentTime.
 * LocalizeManager is a lazily created singleton, and HeroSkillData uses it to fill its description
 * placeholders. InventoryManager and MercenaryCombineData wrap their data objects and hand out
 * effects or flags on request.
 */
using System.Text;

namespace com.alrivex.battlecat.data
{
	/// <summary>
	/// Tracks two activation sources that can overlap: a normal activation and an ad-granted one.
	/// onUseHeroSkillData fires only when the other source is not already active, and
	/// onEndHeroSkillData fires only when neither remains active. Listeners therefore see one
	/// continuous active span.
	/// </summary>
	public class HeroSkillData
	{
		public onLearnHeroSkillData		onLearnHeroSkillData;
		public onUseHeroSkillData		onUseHeroSkillData;
		public onEndHeroSkillData		onEndHeroSkillData;

		private HeroSkillTable			m_pTable;
		private int		m_nLevel = 0;
		private double	m_dEndSkillTime = 0;
		private double	m_dEndAdsSkillTime = 0;
		private double	m_dCoolTime = 0;

		private bool	m_bOpenSkill = false;
		/// <summary>
		/// Level-scaled skill values, rebuilt by setValue whenever the level or table changes.
		/// </summary>
		private float[]	m_pValue;

		private bool	m_bActiveSkill = false;
		private bool	m_bCoolTime = false;
		private bool	m_bActiveAdsSkill = false;

		/// <summary>
		/// Reused buffer for getRemainTime. It is created in setTable, so formatting before
		/// setTable or after remove has no buffer.
		/// </summary>
		private StringBuilder m_pRemainTime;

		private string	m_szDesc = string.Empty;

		public HeroSkillData ()
		{
		}

		/// <summary>
		/// Must run before setSaveData or any property, because setValue and most getters
		/// dereference m_pTable.
		/// </summary>
		public void setTable(HeroSkillTable pTable)
		{
			m_pTable = pTable;
			m_pRemainTime = new StringBuilder ();
			setValue ();
		}

		/// <summary>
		/// Restores saved progress. Any level above zero counts as learned, and the cooldown flag
		/// is raised only if the saved cooldown end is still in the future.
		/// </summary>
		public void setSaveData(int nLevel, double dCooltime)
		{
			m_nLevel = nLevel;
			m_dCoolTime = dCooltime;

			if (m_nLevel > 0) {
				m_bOpenSkill = true;
			}

			if (GameDataManager.getInstance ().CurrentTime < m_dCoolTime) {
				m_bCoolTime = true;
			}
			setValue ();
		}

		/// <summary>
		/// Each value is base plus (Level - 1) × step, with level 0 clamped to the base. Example:
		/// Value 10, ValueUp 2 and Level 3 give 14, and "[0]" in the localized description becomes
		/// "14".
		/// </summary>
		public void setValue()
		{
			m_pValue = new float[m_pTable.Value.Length];

			m_szDesc = LocalizeManager.getInstance ().getText (m_pTable.Desc);
			for (int i = 0; i < m_pTable.Value.Length; ++i) {
				int nLvUpValue = Level - 1;
				if (nLvUpValue < 0) {
					nLvUpValue = 0;
				}
				m_pValue [i] = m_pTable.Value [i] + nLvUpValue * m_pTable.ValueUp [i];
				string szValue = "[" + i.ToString () + "]";
				m_szDesc = m_szDesc.Replace (szValue, m_pValue [i].ToString ());
			}
		}

		public string Name
		{
			get { return m_pTable.Name; }
		}

		/// <summary>
		/// Price is read before the level increments, so the gold charged is the price of the
		/// current level. With too little gold it returns silently and nothing changes.
		/// </summary>
		public void LearnSkill()
		{
			if (Price > GameDataManager.getInstance ().Gold) {
				return;
			}

			// 구매를 한다.
			GameDataManager.getInstance ().Gold -= Price;
			m_bOpenSkill = true;

			m_nLevel++;

			setValue ();

			// 스킬 배우는 사운드 삽입
			sound.SoundManager.instance.PlayEffect (sound.E_SOUND_EFFECT.E_EFFECT_07, 1f);

			// Base data is saved along with skill data because the gold total changed.
			server.LocalServer.getInstance ().saveBaseData ();
			server.LocalServer.getInstance ().saveSkillData ();

			if (onLearnHeroSkillData != null) {
				onLearnHeroSkillData (this);
			}
		}

		/// <summary>
		/// The order is active end, then ad end, then cooldown. When both activations expire in the
		/// same call, only the ad check fires onEnd, because by then the normal flag is already
		/// cleared.
		/// </summary>
		public void update(float fElapsed)
		{
			checkAcitveSkill();
			checkAdsActiveSkill ();
			checkCoolTime ();
		}

		private void checkAdsActiveSkill()
		{
			if (!m_bActiveAdsSkill) {
				return;
			}

			if (GameDataManager.getInstance ().CurrentTime < m_dEndAdsSkillTime) {
				return;
			}

			endAdsElfSkill ();
		}

		/// <summary>
		/// Grants a fixed 30-second window, or restarts it if one is running. It skips the learned
		/// and cooldown checks that useSkill applies.
		/// </summary>
		public void useAdsElfSkill()
		{
			m_bActiveAdsSkill = true;
			m_dEndAdsSkillTime = GameDataManager.getInstance ().CurrentTime + 30d;

			if (m_bActiveSkill) {
				return; 
			}

			if (onUseHeroSkillData != null) {
				onUseHeroSkillData (this);
			}
		}

		public void endAdsElfSkill()
		{
			m_bActiveAdsSkill = false;

			if (m_bActiveSkill) {
				return;
			}

			if (onEndHeroSkillData != null) {
				onEndHeroSkillData (this);
			}
		}

		/// <summary>
		/// Force-stops both activations without firing onEndHeroSkillData. It starts the cooldown
		/// flag and sets the ad end time to now, so getRemainAdsEndSkillTime returns an empty or
		/// zero reading.
		/// </summary>
		public void endActiveSkill()
		{
			m_bActiveSkill = false;
			m_bCoolTime = true;
			m_bActiveAdsSkill = false;
			m_dEndAdsSkillTime = GameDataManager.getInstance ().CurrentTime;
		}

		/// <summary>
		/// Guards, in order: the skill must be learned, not already active, and not cooling down.
		/// </summary>
		public void useSkill()
		{
			if (m_bOpenSkill == false) {
				return;
			}

			if (m_bActiveSkill) {
				return;
			}

			if (isCoolTime) {
				return;
			}

			m_bActiveSkill = true;

			// Table entry Index 5 uses a fixed 30-second duration; every other entry lasts
			// Value(0) seconds.
			if (m_pTable.Index != 5) {
				m_dEndSkillTime = GameDataManager.getInstance ().CurrentTime + m_pValue [0];
			}
			else {
				m_dEndSkillTime = GameDataManager.getInstance ().CurrentTime + 30d;
			}

			// The cooldown end is counted from activation, so it overlaps the active span.
			// Example: used at t=100 with Value(0)=10 and CoolTime 60, the skill ends at 110 and
			// cools until 160.
			m_dCoolTime = GameDataManager.getInstance ().CurrentTime + m_pTable.CoolTime;

			// Persists the new cooldown end and counts the use toward the daily mission, the
			// accumulated record and the achievement, even when an ad activation suppresses the
			// event.
			server.LocalServer.getInstance ().saveSkillData ();

			GameDataManager.getInstance ().dailyMissionDataManager.setMissionValue (E_DAILY_MISSION.E_HERO_SKILL, 1);

			++server.LocalServer.getInstance ().getLocalGameRecord.AccumulateHeroSkill;
			Singleton<plugin.PlatformManager>.Instance.setAchievementHeroSkill ();
			server.LocalServer.getInstance ().saveGameRecord ();

			if (m_bActiveAdsSkill) {
				return;
			}

			if (onUseHeroSkillData != null) {
				onUseHeroSkillData (this);
			}
		}

		/// <summary>
		/// The cooldown flag is raised here, when the effect ends, not in useSkill. Until then
		/// isCoolTime stays false while the skill is active.
		/// </summary>
		private void checkAcitveSkill()
		{
			if (m_bActiveSkill == false) {
				return;
			}

			if (GameDataManager.getInstance ().CurrentTime < m_dEndSkillTime) {
				return;
			}
				
			m_bActiveSkill = false;
			m_bCoolTime = true;

			if (m_bActiveAdsSkill) {
				return;
			}

			if (onEndHeroSkillData != null) {
				onEndHeroSkillData (this);
			}
		}

		/// <summary>
		/// Clears the flag once CurrentTime reaches m_dCoolTime. In the useSkill example that
		/// happens at t=160.
		/// </summary>
		private void checkCoolTime()
		{
			if (!m_bCoolTime) {
				return;
			}

			if (GameDataManager.getInstance ().CurrentTime < m_dCoolTime) {
				return;
			}

			m_bCoolTime = false;
		}

		public void resetCoolTime()
		{
			m_bCoolTime = false;
			m_dCoolTime = GameDataManager.getInstance ().CurrentTime;
		}

		public string getRemainEndSkillTime()
		{
			return getRemainTime (m_dEndSkillTime);
		}

		public string getRemainAdsEndSkillTime()
		{
			return getRemainTime (m_dEndAdsSkillTime);
		}

		public string getRemainCoolTime()
		{
			return getRemainTime(m_dCoolTime);
		}

		/// <summary>
		/// Divides the remaining active time by the table's CoolTime. The result goes negative once
		/// the end has passed.
		/// </summary>
		public float getRemainEndSkillTimeRate()
		{
			double dRemainTime = m_dEndSkillTime - GameDataManager.getInstance ().CurrentTime;
			return (float)dRemainTime / (float)m_pTable.CoolTime;
		}

		/// <summary>
		/// Example: 30 seconds left of a 60-second CoolTime gives 0.5. The result goes negative
		/// after the cooldown ends.
		/// </summary>
		public float getRemainCoolTimeRate()
		{
			double dRemainTime = m_dCoolTime - GameDataManager.getInstance ().CurrentTime;
			return (float)dRemainTime / (float)m_pTable.CoolTime;
		}

		/// <summary>
		/// Returns an empty string once the end time has passed. Example: 125.7 seconds gives
		/// "02:05", 45.3 gives "45", 5 gives "05", and 12 minutes 3 seconds gives "12:03"; minutes
		/// are left out when zero. The returned string comes from the shared buffer.
		/// </summary>
		public string getRemainTime(double dEndTime)
		{
			double dRemainTime = dEndTime - GameDataManager.getInstance ().CurrentTime;
			if (dRemainTime < 0) {
				return string.Empty;
			}

			int nMunute = (int)(dRemainTime / 60);
			int nSecond = (int)(dRemainTime - (nMunute * 60));

			m_pRemainTime.Remove (0, m_pRemainTime.Length);
			if (nMunute != 0) {
				if (nMunute < 10) {
					m_pRemainTime.Append ("0").Append (nMunute.ToString()).Append (":");
				}
				else {
					m_pRemainTime.Append (nMunute.ToString()).Append(":");
				}
			}

			if (nSecond < 10) {
				m_pRemainTime.Append ("0").Append (nSecond.ToString ());
			}
			else {
				m_pRemainTime.Append (nSecond.ToString ());
			}

			return m_pRemainTime.ToString();
		}

		public int Index
		{
			get{ return m_pTable.Index; }
		}

		public double Price
		{
			// Cost of buying the next level. Example: Price 100, Price_Up 50 and Level 2 give 200.
			get{ return m_pTable.Price + (Level * m_pTable.Price_Up); }
		}

		public int LimitLevel
		{
			// Example: UnlockLevel 10 at Level 2 gives 1010.
			get{ return m_pTable.UnlockLevel + (Level * 500); }
		}

		public int Level
		{
			get{ return m_nLevel; }
		}

		public string Desc
		{
			get{ return m_szDesc; }
		}

		public bool isOpenSkill
		{
			get{ return m_bOpenSkill; }
		}

		public bool isActiveSkill
		{
			get{ return m_bActiveSkill; }
		}

		public bool isCoolTime
		{
			get{ return m_bCoolTime; }
		}

		public bool isAdsActiveSKill
		{
			get{ return m_bActiveAdsSkill; }
		}

		public double AdsActiveTime
		{
			get{ return m_dEndAdsSkillTime; }
		}

		public double CoolTime
		{
			get{ return m_dCoolTime; }
		}

		/// <summary>
		/// Throws for an index outside the table's Value array.
		/// </summary>
		public float Value(int nIndex)
		{
			return m_pValue [nIndex];
		}
		/// <summary>
		/// Drops the listeners, table and buffer. After this call the object cannot format times or
		/// read table data.
		/// </summary>
		public void remove() {
			onLearnHeroSkillData = null;
			onUseHeroSkillData = null;
			onEndHeroSkillData = null;
			m_pTable = null;
			m_pRemainTime = null;
		}
	}

	[System.Serializable]
	public class HeroSkillTable{
		public int		Index;
		public string	Name;
		public string	Desc;
		public string	Resource_Name;
		public int		UnlockLevel;

		public int		CoolTime;

		public float[]	Value;
		public float[]	ValueUp;

		public double	Price;
		public double	Price_Up;
		public int		Price_Type;
	}

	[System.Serializable]
	public class HeroTable {
		public int		Index;
		public string	Name;
		public string	Desc;
		public string	Resource_Name;
		public int		Resource_Index;
		public int		Open_Price;
		public int		Pre_Open;
		public int		Ability_Type;
		public int		Ability_Value;
		public int		Unit_Group;
	}
}

namespace com.alrivex.battlecat.data
{
	public class InventoryData
	{
		public int		EventType;
		public int		ItemType;
		public double	Count;
		public ulong	UpdateTime;
		public ulong	EndTime;
	}
}

namespace com.alrivex.battlecat.data
{
	public class InventoryManager
	{
		/// <summary>
		/// Items grouped by EventType. The dictionary is null until init runs, and addInvenData and
		/// removeInventData index it directly.
		/// </summary>
		private System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<InventoryData>> m_pInventoryDataList;
	
		public InventoryManager () 
		{
		}

		public void init()
		{
			if (m_pInventoryDataList == null) {
				m_pInventoryDataList = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<InventoryData>> ();
			}
		}

		/// <summary>
		/// Creates the group list the first time an event type appears.
		/// </summary>
		public void addInvenData(InventoryData pData)
		{
			System.Collections.Generic.List<InventoryData> pList;
			if (!m_pInventoryDataList.TryGetValue (pData.EventType, out pList)) {
				m_pInventoryDataList [pData.EventType] = new System.Collections.Generic.List<InventoryData> ();
			}

			m_pInventoryDataList [pData.EventType].Add (pData);
		}

		public void removeInventData(InventoryData pData)
		{
			System.Collections.Generic.List<InventoryData> pList;
			if (!m_pInventoryDataList.TryGetValue (pData.EventType, out pList)) {
				return;
			}

			m_pInventoryDataList [pData.EventType].Remove (pData);
		}

		/// <summary>
		/// An item whose EndTime is earlier than CurrentTime is removed without granting anything.
		/// ItemType 0 adds gold, 1 adds free cash truncated to int, 2 dispatches a message and 3
		/// forces a popup. Any other type is just removed.
		/// </summary>
		public void useInvenData(InventoryData pData)
		{
			if (pData.EndTime < GameDataManager.getInstance().CurrentTime) {
				removeInventData (pData);
				return;
			}

			if (pData.ItemType == 0) {
				GameDataManager.getInstance ().Gold += pData.Count;
			}
			else if (pData.ItemType == 1) {
				GameDataManager.getInstance ().FreeCash += (int)pData.Count;
			}
			else if (pData.ItemType == 2) {
				message.MessageDispatcher.getInstance ().dispatchMessage (null, null, message.E_MESSAGETYPE.E_VIRTUAL_RESURRECTION, 0f, null);
			}
			else if (pData.ItemType == 3) {
				popup.PopupManager.instance.forcePopup(popup.E_POPUP_TYPE.E_MERCENARY_LIST_COMBINE);
			}

			removeInventData (pData);
		}

		public void saveInventory()
		{
		}

		public void loadInventory()
		{
		}

		public System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<InventoryData>> IventoryList
		{
			get{ return m_pInventoryDataList; }
		}

		public void remove()
		{
		}
	}
}

namespace com.alrivex.battlecat.data {
	public class LocalizeManager
	{
		/// <summary>
		/// Created and initialized on the first getInstance call.
		/// </summary>
		private static LocalizeManager m_pInstance = null;

		public onChangeLanguage			onChangeLanguage;

		private E_LOCAL_TYPE			m_eLang;

		private System.Collections.Generic.Dictionary<E_LOCAL_TYPE, System.Collections.Generic.List<string>>	m_pLocalList;
		/// <summary>
		/// Maps a string Id to its row index, which is shared by all four language lists.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, int> m_pLocalAccessKey;

		private LocalizeManager()
		{
		}

		/// <summary>
		/// Creates the four language lists that setLocalDataLang and getText index. Without one of
		/// these lists, lookups for that language would throw.
		/// </summary>
		void init()
		{
			m_pLocalAccessKey = new System.Collections.Generic.Dictionary<string, int> ();
			m_pLocalList = new System.Collections.Generic.Dictionary<E_LOCAL_TYPE, System.Collections.Generic.List<string>> ();
			m_pLocalList [E_LOCAL_TYPE.E_KR] = new System.Collections.Generic.List<string> ();
			m_pLocalList [E_LOCAL_TYPE.E_JP] = new System.Collections.Generic.List<string> ();
			m_pLocalList [E_LOCAL_TYPE.E_EN] = new System.Collections.Generic.List<string> ();
			m_pLocalList [E_LOCAL_TYPE.E_CH] = new System.Collections.Generic.List<string> ();
		}

		/// <summary>
		/// Index must be present and numeric. A node without Id is logged and skipped, so none of
		/// its language texts are stored. In every text, "|" becomes a newline.
		/// </summary>
		public void setLocalData(System.Xml.XmlNode pNode)
		{
			int nIndex = System.Convert.ToInt32(pNode.SelectSingleNode ("Index").InnerText);
			System.Xml.XmlNode pId = pNode.SelectSingleNode ("Id");
			System.Xml.XmlNode pKR = pNode.SelectSingleNode ("KR");
			System.Xml.XmlNode pJP = pNode.SelectSingleNode ("JP");
			System.Xml.XmlNode pEN = pNode.SelectSingleNode ("EN");
			System.Xml.XmlNode pCH = pNode.SelectSingleNode ("CH");

			if (pId != null) {
				string szId = pId.InnerText.Replace ("|", "\n");
				m_pLocalAccessKey [szId] = nIndex;
			} else {
				Singleton<DebugUtil>.Instance.Debug ("not Nocla Id : " + nIndex);
				return;
			}

			if (pKR != null) {
				string szKR = pKR.InnerText.Replace("|", "\n");
				setLocalDataLang (E_LOCAL_TYPE.E_KR, nIndex, szKR);
			}

			if (pJP != null) {
				string szJP = pJP.InnerText.Replace("|", "\n");
				setLocalDataLang (E_LOCAL_TYPE.E_JP, nIndex, szJP);
			}

			if (pEN != null) {
				string szEN = pEN.InnerText.Replace("|", "\n");
				setLocalDataLang (E_LOCAL_TYPE.E_EN, nIndex, szEN);
			}

			if (pCH != null) {
				string szCH = pCH.InnerText.Replace("|", "\n");
				setLocalDataLang (E_LOCAL_TYPE.E_CH, nIndex, szCH);
			}
		}

		/// <summary>
		/// When nIndex lies beyond the end, the gap is padded with empty strings. Example: with
		/// Count 2 and nIndex 5, empty strings fill 2 to 4 and the text lands at 5.
		/// </summary>
		private void setLocalDataLang(E_LOCAL_TYPE eType, int nIndex, string szText)
		{
			if (m_pLocalList [eType].Count - 1 == nIndex) {
				m_pLocalList [eType].Add (szText);
			} else if (m_pLocalList [eType].Count > nIndex) {
				m_pLocalList [eType] [nIndex] = szText;
			} else {
				for (int i = m_pLocalList [eType].Count; i < nIndex; ++i) {
					m_pLocalList [eType].Add (string.Empty);
				}
				m_pLocalList [eType].Add (szText);
			}
		}

		/// <summary>
		/// Setting the current language again does nothing. Otherwise the choice is persisted
		/// before listeners are told, whereas the LangType setter skips both steps.
		/// </summary>
		public void changeLanguage(	E_LOCAL_TYPE eType)
		{
			if (m_eLang == eType) {
				return;
			}

			m_eLang = eType;

			// 언어지원 저장 시켜줌
			server.LocalServer.getInstance().getLocalOption.Language = (int)m_eLang;
			server.LocalServer.getInstance().saveOptionData();

			if (onChangeLanguage != null) {
				onChangeLanguage ();
			}
		}

		public E_LOCAL_TYPE LangType
		{
			get{ return m_eLang; }
			set{ m_eLang = value; }
		}

		public string getText(int nIndex)
		{
			return m_pLocalList [m_eLang] [nIndex];
		}

		/// <summary>
		/// An unknown Id is logged and yields an empty string rather than throwing.
		/// </summary>
		public string getText(string szId)
		{
			int nIndex = 0;
			if (m_pLocalAccessKey.TryGetValue (szId, out nIndex)) {
				return getText (nIndex);
			}

			Singleton<DebugUtil>.Instance.Debug ("Id  : " + szId);
			return string.Empty;
		}

		public string getText(string szId, params string[] args)
		{
			int nIndex = 0;
			if (m_pLocalAccessKey.TryGetValue (szId, out nIndex)) {
				return getText (nIndex, args);
			}

			Singleton<DebugUtil>.Instance.Debug ("Id  : " + szId);
			return string.Empty;
		}

		/// <summary>
		/// Replaces each "[i]" with args[i]. Example: "Gain [0] gold" with {"50"} becomes "Gain 50
		/// gold".
		/// </summary>
		public string getText(int nIndex, params string[] args)
		{
			StringBuilder pStringBuilder = new StringBuilder(getText(nIndex));
			System.Text.StringBuilder pStringBuilder2 = new System.Text.StringBuilder();

			for (int i = 0; i < args.Length; ++i) {
				pStringBuilder2.Remove(0, pStringBuilder2.Length);

				pStringBuilder2.Append("[").Append(i.ToString()).Append("]");
				pStringBuilder = pStringBuilder.Replace(pStringBuilder2.ToString(), args[i]);
			}

			return pStringBuilder.ToString();
		}

		/// <summary>
		/// Korean and English share the m_Korean font; the other languages use m_Global.
		/// </summary>
		public UnityEngine.Font getFont()
		{
			if (m_eLang == E_LOCAL_TYPE.E_KR || m_eLang == E_LOCAL_TYPE.E_EN) {
				return SpriteManager.instance.m_Korean;
			}

			return SpriteManager.instance.m_Global;
		}

		public static LocalizeManager getInstance()
		{
			if (m_pInstance == null) {
				m_pInstance = new LocalizeManager ();
				m_pInstance.init ();
			}

			return m_pInstance;
		}
	}

	[System.Serializable]
	public class LocalizeTable
	{
		public int		Index;
		public string	Id;
		public string	KR;
		public string	JP;
		public string	EN;
		public string	CH;
	}
}

namespace com.alrivex.battlecat.data {
	[System.Serializable]
	public class CombineAbilityTable {
		public int		Index;
		public string	Name;
		public int		ResourceIcon;
	}
}

namespace com.alrivex.battlecat.data
{
	public class MercenaryCombineData
	{
		private MercenaryCombineTable		m_pTable;
		private CombineAbilityTable			m_pCombineAbilityTable;

		private bool						m_bActive;
		private bool						m_bOpen;
		private bool						m_bNew;

		public MercenaryCombineData ()
		{
		}

		public void setTable(MercenaryCombineTable	pTable, CombineAbilityTable pCombineTable)
		{
			m_pTable = pTable;
			m_pCombineAbilityTable = pCombineTable;
		}

		public void active()
		{
			m_bActive = true;
		}

		public void deactive()
		{
			m_bActive = false;
		}

		public int Index
		{
			get{ return m_pTable.Index; }
		}

		public string Name
		{
			get{ return m_pTable.Name; }
		}

		public string Desc
		{
			get{ return m_pTable.Desc; }
		}

		public int IconResource
		{
			get{ return m_pTable.IconResource; }
		}

		public int CombineType
		{
			get{ return m_pTable.CombineType; }
		}

		public int CombineValue
		{
			get{ return m_pTable.CombineValue; }
		}

		public int[] CombineList
		{
			get{ return m_pTable.CombineList; }
		}

		public int RewardType
		{
			get{ return m_pTable.RewardType; }
		}

		public float RewardValue
		{
			get{ return m_pTable.RewardValue; }
		}

		public int CombineResourceIcon
		{
			get{ return m_pCombineAbilityTable.ResourceIcon; }
		}

		public string CombineName
		{
			get{ return m_pCombineAbilityTable.Name; }
		}

		public int Grade
		{
			get{ return m_pTable.Grade; }
		}

		/// <summary>
		/// isNew is set only on a false-to-true change and stays set until assigned false. Closing
		/// and reopening marks the entry new again.
		/// </summary>
		public bool isOpen
		{
			get{ return m_bOpen; }

			set { 
				if (m_bOpen == false && value == true) {
					isNew = true;
				}
				m_bOpen = value;
			}
		}

		public bool isNew
		{
			get{ return m_bNew; }
			set { 
				m_bNew = value;
			}
		}

		public bool isActive
		{
			get{ return m_bActive; }
		}

		public void remove()
		{
			m_pTable = null;
			m_pCombineAbilityTable = null;
		}
	}
}
