/*
 * Groups the combination ability slots. init gives each slot the table row matching its array
 * position. setAbilityData writes six totals from the combine manager into slots 0 to 5, in a
 * fixed order. resetAbilityData greys every slot out.
 */
using UnityEngine;
using com.alrivex.battlecat.data;

namespace com.alrivex.battlecat.popup
{
    public class PopupMercenaryAbillitySlotList : MonoBehaviour
    {
        /// <summary>
        /// Assigned in the inspector; its order must match the CombineAbility table rows and the
        /// indices used in setAbilityData.
        /// </summary>
        public PopupMercenaryAbillitySlot[] m_SlotList;

        public void init() 
        {
            for (int i = 0; i < this.m_SlotList.Length; i++)
            {
                this.m_SlotList[i].setAbillityType(i);
            }
        }

        public void resetAbilityData()
        {
            for (int i = 0; i < this.m_SlotList.Length; i++)
            {
                this.m_SlotList[i].disable();
            }
        }

        /// <summary>
        /// Needs at least six slots; the order here (tap, mercenary increase, total damage, move
        /// speed, boss gold, monster gold) decides which slot each total lands in.
        /// </summary>
        public void setAbilityData(MercenaryCombineManager pMercenaryCombineManager)
        {
            this.setAbilityValue(0, pMercenaryCombineManager.TapIncrease);
            setAbilityValue(1, pMercenaryCombineManager.MercenaryIncrease);
            setAbilityValue(2, pMercenaryCombineManager.TotalMercenaryDamage);
            setAbilityValue(3, pMercenaryCombineManager.MoveSpeed);
            setAbilityValue(4, pMercenaryCombineManager.BossGoldIncrease);
            setAbilityValue(5, pMercenaryCombineManager.MonsterGoldIncrease);
        }

        /// <summary>
        /// No range check: nIndex must be a valid position in m_SlotList.
        /// </summary>
        public void setAbilityValue(int nIndex, float fValue)
        {
            this.m_SlotList[nIndex].setValue(fValue);
        }

        public new void remove()
        {
            for (int i = 0; i < this.m_SlotList.Length; i++)
            {
                this.m_SlotList[i].remove();
            }

        }
    }
}
