/*
 * Runtime state of one hero: a HeroTable row for static fields, open and equip flags, and a link
 * to the preceding hero that gates unlocking. open and equip notify onChangeHeroData listeners,
 * and openAble derives availability from the predecessor's open flag. Category, SubIndex,
 * PreHeroData and CharacterData are set through their setters, and remove drops every reference.
 */
using UnityEngine;

namespace com.alrivex.battlecat.data
{
    public class HeroData
    {
        public onChangeHeroData onChangeHeroData = null;

        CharacterData m_pCharacterData;

        HeroTable m_pHeroTable = null;
        HeroData m_pPreHeroData = null;

        bool m_bOpen = false;
        bool m_bEquip = false;
        bool m_bOpenAble = false;

        int m_nCategory = 0;
        int m_nSubIndex = 0;

        public HeroData()
        {

        }

        public void init(HeroTable pHeroTable)
        {
            // Must be called before any table-backed property is read, since those properties
            // dereference the row.
            m_pHeroTable = pHeroTable;
        }

        /// <summary>
        /// Fires the callback even when the flag is unchanged.
        /// </summary>
        public void equip(bool bEquip)
        {
            m_bEquip = bEquip;
            if (onChangeHeroData != null)
            {
                onChangeHeroData();
            }
        }

        public void open(bool bOpen)
        {
            m_bOpen = bOpen;
            if (onChangeHeroData != null)
            {
                onChangeHeroData();
            }
        }

        public int Index
        {
            get { return m_pHeroTable.Index; }
        }

        public string ResourceName
        {
            get { return m_pHeroTable.Resource_Name; }
        }

        public int ResourceIndex
        {
            get { return m_pHeroTable.Resource_Index; }
        }

        public string HeroName
        {
            get { return m_pHeroTable.Name; }
        }

        public string HeroDesc
        {
            get { return m_pHeroTable.Desc; }
        }

        public int AbilityType
        {
            get { return m_pHeroTable.Ability_Type; }
        }

        public int PreOpen
        {
            get { return m_pHeroTable.Pre_Open; }
        }

        public int AbilityValue
        {
            get { return m_pHeroTable.Ability_Value; }
        }

        public bool isOpen
        {
            get { return m_bOpen; }
        }

        public bool isEquip
        {
            get { return m_bEquip; }
        }

        public int OpenPrice
        {
            get { return m_pHeroTable.Open_Price; }
        }

        public bool openAble
        {
            // A hero with no predecessor is always available; otherwise it becomes available once
            // the predecessor is open. The hero's own open flag is not consulted.
            get
            {
                if (PreHeroData == null)
                {
                    return true;
                }
                if (PreHeroData.isOpen)
                {
                    return true;
                }
                return false;
            }
        }

        public int Category
        {
            get { return m_nCategory; }
            set { m_nCategory = value; }
        }

        public int SubIndex
        {
            get { return m_nSubIndex; }
            set { m_nSubIndex = value; }
        }

        public HeroData PreHeroData
        {
            get { return m_pPreHeroData; }
            set { m_pPreHeroData = value; }
        }

        public CharacterData CharacterData
        {
            get { return m_pCharacterData; }
            set { m_pCharacterData = value; }
        }

        /// <summary>
        /// After remove, table-backed properties throw NullReferenceException, and openAble returns
        /// true because the predecessor link is gone.
        /// </summary>
        public void remove()
        {
            m_pPreHeroData = null;
            m_pCharacterData = null;
            m_pHeroTable = null;
            onChangeHeroData = null;
        }

    }
}
