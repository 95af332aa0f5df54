/*
 * Holds one TreasureData per row of the Treasure data table and tracks how many treasures have
 * been acquired. init builds the list once. setLocalData then restores saved levels, matching each
 * saved slot to the treasure whose Index equals that slot. buyTreasureBox spends 30 keys to raise
 * a random non-maxed treasure by one level, hands it to the delegate matching its Type, shows the
 * result popup and saves locally and to Firebase. The value getters read treasures by list
 * position, so init must run before them; remove drops the list so a later init rebuilds it.
 */
using UnityEngine;
using System.Collections.Generic;
using com.alrivex.battlecat.popup;
using com.alrivex.battlecat.server;
namespace com.alrivex.battlecat.data
{
    /// <summary>
    /// Callback signature that hands the just-upgraded treasure to the system it affects.
    /// </summary>
    public delegate void onUpdateTreasureData(TreasureData pTreasureData);
	public class TreasureDataManager 
	{
        public onUpdateTreasureData onUpdateHeroAssistTreasure;
        public onUpdateTreasureData onUpdateActiveSkillTreasure;
        public onUpdateTreasureData onUpdateMonsterAssist;
        public onUpdateTreasureData onUpdateMercenaryAssistTreasure;
        /// <summary>
        /// Raised at the very end of a successful purchase, after the popup and all saves.
        /// </summary>
        public onUpdateData onBuyComplete;
        private List<TreasureData> m_pTreasureList;
        private float m_fHeroTapDps;//영웅 공격력 증가율
        private float m_fMercenaryDps;//용병 공격력 증가율
        private float m_fHeroLevelUpDiscount;//성흔 레벨업 할인율
        private float m_fMercenaryLevelUpDiscount;//용병 레벨업 할인율
        private float m_fMoveSpeed;//이동 속도
        /// <summary>
        /// Number of treasures with a level above zero. setLocalData rebuilds it, and
        /// buyTreasureBox adds one when a treasure first reaches level 1.
        /// </summary>
        private int m_nAcquireCount;
		public TreasureDataManager() 
		{
			
		}
		public void init() 
		{
            // Repeat calls do nothing. Only remove, which nulls the list, lets init build it
            // again.
            if (m_pTreasureList != null) return;

            m_pTreasureList = new List<TreasureData>();             

            TreasureTable[] Table = DataTableManager.getInstance().dataTable.Treasure;            
            TreasureData pTreasureData;
            // List order follows table row order, and the getters below index by this position.
            for (int i = 0; i < Table.Length; i++)
            {
                pTreasureData = new TreasureData();
                pTreasureData.setTable(Table[i]);
                m_pTreasureList.Add(pTreasureData);
            }       
		}
        /// <summary>
        /// Saved slot i is the level of the treasure whose Index is i, not of the i-th list entry;
        /// slots with no matching treasure are skipped. The acquire count is recomputed from zero,
        /// so calling this twice does not double-count.
        /// </summary>
        public void setLocalData(int[] pLocalTreasureList)
        {
            m_nAcquireCount = 0;
            for (int i = 0; i < pLocalTreasureList.Length; i++)
            {
                TreasureData pTreasureData = this.getTreasureData(i);
                if (pTreasureData == null) continue;
                    
                pTreasureData.setLevel(pLocalTreasureList[i]);
                if (pTreasureData.Level > 0)
                    m_nAcquireCount++;
            }         
        }

        /// <summary>
        /// True once every treasure is at max level; an empty list also gives true.
        /// </summary>
        public bool isAllTreasureGet()
        {
            for (int i = 0; i < m_pTreasureList.Count; i++)
            {
                if (m_pTreasureList[i].isMaxLevel == false)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Builds a new list of the treasures that can still level up, so callers can clear it
        /// without touching m_pTreasureList.
        /// </summary>
        public List<TreasureData> getAbleTreasureDataList()
        {
            List<TreasureData> pResult = new List<TreasureData>();
            for (int i = 0; i < m_pTreasureList.Count; i++)
            {
                if (m_pTreasureList[i].isMaxLevel == false)
                    pResult.Add(m_pTreasureList[i]);
            }
            return pResult;
        }

        public void buyTreasureBox()
        {            
            List<TreasureData> pTreasureList = this.getAbleTreasureDataList();            
            // Nothing left to upgrade: return before any keys are checked or spent.
            if (pTreasureList.Count == 0) return;

            // With fewer than 30 keys the call returns without changing anything.
            if (GameDataManager.getInstance().Key < 30)
                return;

            GameDataManager.getInstance().Key = GameDataManager.getInstance().Key - 30;
            
            TreasureData pTreasureData = null;
            while (true)
            {
                // Int Random.Range excludes the upper bound, so the index is 0..Count-1. The list
                // holds only non-maxed treasures, so the first draw succeeds unless isMaxLevel
                // changed since the list was built.
                int nRandomIndex = Random.Range(0, pTreasureList.Count);
                pTreasureData = pTreasureList[nRandomIndex];
                if (pTreasureData.isMaxLevel == false)
                {
                    pTreasureData.setLevel(pTreasureData.Level + 1);
                    break;
                }
            }
            // A level of 1 after the increment means the treasure is newly acquired: 0 to 1
            // counts, 3 to 4 does not.
            if (pTreasureData.Level == 1)
                m_nAcquireCount++;

            // Type picks which listener receives the upgraded treasure. Any other Type, or Type 5
            // with an Index other than 21, raises no type callback.
            if (pTreasureData.Type == 0)	 //영웅 컨트롤러로 이동       
            {
                if (this.onUpdateHeroAssistTreasure != null)
                    this.onUpdateHeroAssistTreasure(pTreasureData);
            }
            else if (pTreasureData.Type == 1)//액티브 스킬 영웅으로 이동
            {
                if (this.onUpdateActiveSkillTreasure != null)
                    this.onUpdateActiveSkillTreasure(pTreasureData);
            }     
            else if (pTreasureData.Type == 4)//용병업데이트로 이동
            {
                if (this.onUpdateMercenaryAssistTreasure != null)
                    this.onUpdateMercenaryAssistTreasure(pTreasureData);
            }   
            else if(pTreasureData.Type == 5 && pTreasureData.Index == 21)//공통 DPS 적용은 반지만 적용된다. 인덱스는 클라이언트만 알 수 있으니 컨텐츠테이블에서 해당 인덱스 연결해야한다
            {
                if (this.onUpdateHeroAssistTreasure != null)
                    this.onUpdateHeroAssistTreasure(pTreasureData);
            }

            if (pTreasureList != null)
            {
                pTreasureList.Clear();
                pTreasureList = null;
            }            

            // 여기다 팝업
            PopupTreasureGet pPopupTreasureGet = PopupManager.instance.forcePopup(E_POPUP_TYPE.E_TRESUARE_GET) as PopupTreasureGet;
            pPopupTreasureGet.setData(pTreasureData);            

            //저장
            LocalServer.getInstance().saveBaseData();
            LocalServer.getInstance().saveTreasureData();
            Singleton<FirebaseServer>.Instance.SaveBaseData();
            Singleton<FirebaseServer>.Instance.SaveTreasureData();

            if (this.onBuyComplete != null)
                this.onBuyComplete();
            
        }
        /// <summary>
        /// 클라이언트 식별 인덱스로 성흔 가져오는 함수
        /// </summary>
        /// <param name="nIndex"></param>
        /// <returns></returns>
        private TreasureData getTreasureData(int nIndex)
        {
            for (int i = 0; i < m_pTreasureList.Count; i++)
            {
                if (m_pTreasureList[i].Index == nIndex)
                    return m_pTreasureList[i];
            }
            return null;
        }
        /// <summary>
        /// Reads list position 0, not the entry whose Index is 0. Value is a percent, so a Value of
        /// 25 gives 0.25.
        /// </summary>
        public float getHeroTapDpsIncreaseRate()
        {
            float fDps = m_pTreasureList[0].Value * 0.01f;
            return fDps;
        }
        public float getHeroLevelUpPriceDiscount()
        {
            // Same percent-to-fraction conversion at the list position the enum gives; for
            // example, a Value of 10 gives 0.1.
            float fDps = m_pTreasureList[(int)E_TREASURE_INDEX.E_HERO_LEVEL_UP_COST].Value * 0.01f;
            return fDps;
        }
        public float getMercenaryLevelUpPriceDiscount()
        {
            float fDps = m_pTreasureList[(int)E_TREASURE_INDEX.E_MERCENARY_COST].Value * 0.01f;
            return fDps;
        }
        public float getCriticalProbabilityIncrease()
        {
            // Unlike the discount getters, the two critical getters return Value unscaled.
            float fPro = m_pTreasureList[(int)E_TREASURE_INDEX.E_HERO_TAP_DPS_PRO].Value;
            return fPro;
        }
        public float getCriticalDamageIncrease()
        {
            float fPro = m_pTreasureList[(int)E_TREASURE_INDEX.E_HERO_TAP_DPS_POWER].Value;
            return fPro;
        }
        #region [ getProperty ]
        public int treasureBuyCount
        {
            get
            {
                // Integer division gives how many boxes the current keys can buy; for example, 95
                // keys gives 3.
                return GameDataManager.getInstance().Key / 30;

            }
        }
        public List<TreasureData> TreasureList
        {
            // Exposes the live list, not a copy. Other code indexes it by position, such as
            // entries 19 and 21 in GoodsAssist.
            get { return this.m_pTreasureList; }
        }

        public int acquireCount
        {
            get { return this.m_nAcquireCount; }
        }
        /// <summary>
        /// 인게임내에서 직접적으로 DPS를 증가시키는 성흔
        /// 즉, 공격력 upgrade와 동일, 용병 passive 와 동일 T.T
        /// 매우 위험한 성흔임...
        /// </summary>
        public int increaseDamage
        {
            // Flat 30 per acquired treasure; for example, 4 acquired treasures give 120.
            get { return this.m_nAcquireCount * 30; }
        }

        #endregion
        /// <summary>
        /// After this, the position-based getters throw on the null list until init runs again.
        /// </summary>
        public void remove()
        { 
            this.onUpdateHeroAssistTreasure = null;
            this.onUpdateActiveSkillTreasure = null;
            this.onUpdateMonsterAssist = null;
            this.onUpdateMercenaryAssistTreasure = null;

            if (m_pTreasureList != null)
            {
                for (int i = 0; i < m_pTreasureList.Count; i++)
                {
                    if (m_pTreasureList[i] != null)
                        m_pTreasureList[i].remove();
                }
                m_pTreasureList.Clear();
                m_pTreasureList = null;
            }
        }
	}
    /// <summary>
    /// One row of the Treasure data table; init wraps each row in a TreasureData through setTable.
    /// </summary>
    [System.Serializable]
    public class TreasureTable
    {
        public int Index;
        public string Name;
        public string Desc;
        public string Resource_Name;
        public int Level_Lock;
        public float Value01;
        public float Value02;
        public int Type;
    }
}
