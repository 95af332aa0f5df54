/*
 * Popup showing one mercenary combination: its localized name, the buff icon for its reward type,
 * the reward text, and, for types 4 and 5, the three mercenaries that make it up. setData must be
 * called after the popup is created; close clears the bound data after the base close.
 */
using UnityEngine;
using com.alrivex.battlecat.data;
using UnityEngine.UI;

namespace com.alrivex.battlecat.popup
{
	public class PopupMercenaryCombineInfo : Popup
    {
        public PopupMercenaryCombineSlot[] m_DeckSlot;

        public Text m_TfName;
        public Text m_TfAbilityValue;

        public Image m_BuffImage;

        MercenaryCombineData m_pCombineData;

        void Awake()
        {
            this.PopupType = E_POPUP_TYPE.E_COMBINE_INFO;
        }

        public void setData(MercenaryCombineData pCombineData)
        {
            this.m_pCombineData = pCombineData;

            this.m_TfName.text = LocalizeManager.getInstance().getText(this.m_pCombineData.Name);

            // RewardType selects both the ability table row and the buff sprite, by a direct cast
            // to the sprite enum.
            var pCombineType = DataTableManager.getInstance().dataTable.CombineAbility[this.m_pCombineData.RewardType];

            this.m_BuffImage.sprite = SpriteManager.instance.getCombineBuffSprite((E_COMBINE_BUFF_SPRITE)this.m_pCombineData.RewardType);

            this.m_TfAbilityValue.text = LocalizeManager.getInstance().getText(this.m_pCombineData.CombineName, new string[] { this.m_pCombineData.RewardValue.ToString() });

            // Only types 4 and 5 fill the deck slots; other types leave them unchanged.
            if (this.m_pCombineData.CombineType == 4)
            {
                HSuccessSlot(this.m_pCombineData.CombineList[0]);
            }
            else if (this.m_pCombineData.CombineType == 5)
            {
                VSuccessSlot(this.m_pCombineData.CombineList[0]);
            }
        }

        public override void close()
        {
            base.close();

            this.m_pCombineData = null;
        }

        /// <summary>
        /// Elements 1 to 3 of CombineList are used as indices into MercenaryList, so the list needs
        /// at least four entries. VSuccessSlot fills the slots the same way.
        /// </summary>
        private void HSuccessSlot(int nIndex)
        {
            this.m_DeckSlot[0].setData(GameDataManager.getInstance().mercenaryDataManager.MercenaryList[m_pCombineData.CombineList[1]]);
            this.m_DeckSlot[1].setData(GameDataManager.getInstance().mercenaryDataManager.MercenaryList[m_pCombineData.CombineList[2]]);
            this.m_DeckSlot[2].setData(GameDataManager.getInstance().mercenaryDataManager.MercenaryList[m_pCombineData.CombineList[3]]);
        }

        private void VSuccessSlot(int nIndex)
        {
            this.m_DeckSlot[0].setData(GameDataManager.getInstance().mercenaryDataManager.MercenaryList[m_pCombineData.CombineList[1]]);
            this.m_DeckSlot[1].setData(GameDataManager.getInstance().mercenaryDataManager.MercenaryList[m_pCombineData.CombineList[2]]);
            this.m_DeckSlot[2].setData(GameDataManager.getInstance().mercenaryDataManager.MercenaryList[m_pCombineData.CombineList[3]]);
        }
    }
}
