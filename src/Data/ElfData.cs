/*
 * Holds one elf's table row and purchased level, and derives from them per-level values, a
 * localized description and a price. setTable and setSaveData recompute the values; buyElf spends
 * cash, raises the level, recomputes and notifies listeners. For the elf whose table Index is 1,
 * startSkill arms a timed bonus, and action counts it down by the elapsed time passed in, firing
 * the start and end callbacks.
 */
using UnityEngine;
using System;
using com.alrivex.battlecat.server;
using com.alrivex.battlecat.popup;

namespace com.alrivex.battlecat.data
{
    public delegate void onStartElfAbility(ElfData pElfData);
    public delegate void onEndElfAbility(ElfData pElfData);
    public class ElfData
    {
        public onStartElfAbility onStartElfAbility = null;
        public onEndElfAbility onEndElfAbility = null;

        CharacterData m_pCharacterData;
        public onBuyElfData onBuyElfData = null;

        ElfTable m_pTable = null;
        int m_nLevel = 0;
        float[] m_pValue = null;

        double m_dEndSkillTime = 0;

        float m_fIncreaseValue = 0;
        string m_szDesc = string.Empty;

        public ElfData()
        {

        }

        public void setTable(ElfTable pTable)
        {
            m_pTable = pTable;
            setValue();
        }

        #region 셋팅
        public void setSaveData(int nLevel)
        {
            m_nLevel = nLevel;
            setValue();
        }

        public void buyElf()
        {
            if (GameDataManager.getInstance().Cash < Price)
            {
                return;
            }

            if (isMaxLevel)
            {
                return;
            }

            // The price is captured before the level rises because Price grows with m_nLevel; e.g.
            // Price 100 and PriceUp 50 at level 2 charge 200, and the next purchase costs 250.
            int nCurrentPrice = Price;
            // The Cash setter takes the difference from in-app cash first and any shortfall from
            // free cash.
            GameDataManager.getInstance().Cash -= Price;
            m_nLevel++;
            setValue();

            Singleton<MemoryServerManager>.Instance.MemorySpeedCoin(nCurrentPrice);

            PopupShopComplete pPopup = PopupManager.instance.forcePopup(E_POPUP_TYPE.E_SHOP_COMPLETE) as PopupShopComplete;
            pPopup.setData(this);

            if (onBuyElfData != null)
            {
                onBuyElfData(this);
            }
        }

        public void setValue()
        {
            m_pValue = new float[m_pTable.Value.Length];
            m_szDesc = LocalizeManager.getInstance().getText(m_pTable.Desc);
            for (int i = 0; i < m_pTable.Value.Length; i++)
            {
                // Values grow linearly from level 1 as Value[i] + (Level - 1) * ValueUp[i]; e.g.
                // Value 10 and ValueUp 2 at level 3 give 14.
                m_pValue[i] = m_pTable.Value[i] + (Level - 1) * m_pTable.ValueUp[i];
                float nValue = m_pTable.Value[i] + (Level - 1) * m_pTable.ValueUp[i];
                // At level 0 the stored value is Value - ValueUp (8 in the example above), but the
                // description shows the base Value (10), which is the figure level 1 gives.
                if (Level == 0)
                {
                    nValue = m_pTable.Value[i] + Level * m_pTable.ValueUp[i];
                }

                // Placeholders [0], [1] and so on in the localized text are replaced by the
                // matching value.
                m_szDesc = m_szDesc.Replace("[" + i + "]", nValue.ToString());
            }

            // Recomputing values also cancels any active skill bonus.
            m_fIncreaseValue = 0;
        }
        #endregion

        #region 커스텀 스킬
        public void startSkill()
        {
            if (Index != 1)
            {
                return;
            }

            // Value(1) is the duration, counted down in the same units as the elapsed time given
            // to action. Value(2) is a percentage, e.g. 25 becomes 0.25. Calling again while the
            // skill is active restarts the timer.
            m_dEndSkillTime = Value(1);
            m_fIncreaseValue = m_pValue[2] * 0.01f;


            if (onStartElfAbility != null)
            {
                onStartElfAbility(this);
            }
        }

        public void action(float fElased)
        {
            if (m_dEndSkillTime <= 0)
            {
                return;
            }

            // Once the timer crosses zero, the bonus is cleared and the end callback fires once;
            // later calls return early because the remaining time stays at or below zero.
            m_dEndSkillTime -= fElased;

            if (m_dEndSkillTime <= 0)
            {
                m_fIncreaseValue = 0;
                if (onEndElfAbility != null)
                {
                    onEndElfAbility(this);
                }
            }
        }
        #endregion

        #region Property
        public int Index
        {
            get { return m_pTable.Index; }
        }

        public int Price
        {
            get { return m_pTable.Price + (m_nLevel * m_pTable.PriceUp); }
        }

        public string Name
        {
            get { return m_pTable.Name; }
        }

        public int Level
        {
            get { return m_nLevel; }
        }

        public bool isMaxLevel
        {
            get
            {
                return (m_nLevel == m_pTable.LimitLevel);
            }
        }

        public string Desc
        {
            get { return m_szDesc; }
        }

        public float Value(int nIndex)
        {
            return m_pValue[nIndex];
        }

        public float IncreaseValue
        {
            get { return m_fIncreaseValue; }
        }

        public CharacterData CharacterData
        {
            set { m_pCharacterData = value; }
            get { return m_pCharacterData; }
        }
        #endregion

        public void remove()
        {
            onStartElfAbility = null;
            onEndElfAbility = null;
            m_pCharacterData = null;
            onBuyElfData = null;
            
            m_pTable = null;
        }
    }
}
