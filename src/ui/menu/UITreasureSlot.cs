/*
 * Shows one treasure in the grid: its icon, level label, lock and owned mark. setData hooks the
 * treasure's onUpdateData so the slot redraws whenever the data changes. A level of 0 draws the
 * locked look and any other level draws the owned look. A click opens the treasure info popup with
 * this slot's data.
 */
using RenleZa;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Purchasing;

using UnityEngine.EventSystems;
using com.alrivex.battlecat.plugin;
using com.alrivex.battlecat.popup;
using com.alrivex.battlecat.data;


namespace com.alrivex.battlecat.ui.menu {
    public class UITreasureSlot : MonoBehaviour  {
        public Text m_TfCount;
        public Image m_LockImage;

        public Image m_IconImage;
        public Image m_HaveImage;

        private TreasureData m_pTreasureData;

        public void setData(TreasureData pData) {
            m_pTreasureData = pData;
            m_IconImage.sprite = SpriteManager.instance.getTreasureIconSprite((E_TREASURE_ICON)pData.Index);

            // Unsubscribed in remove() before the slot is destroyed.
            m_pTreasureData.onUpdateData += new onUpdateData(onUpdateData);
            onUpdateData();
        }

        /// <summary>
        /// Locked look: lock shown, label cleared, icon darkened to 30% brightness with its alpha
        /// kept, and owned mark hidden.
        /// </summary>
        public void disable() {
            m_LockImage.gameObject.SetActive(true);
            m_TfCount.text = string.Empty;

            Color c = m_IconImage.color;
            c.r = 0.3f;
            c.g = 0.3f;
            c.b = 0.3f;
            m_IconImage.color = c;
            m_HaveImage.gameObject.SetActive(false);
        }

        public void able() {
            m_LockImage.gameObject.SetActive(false);
            
            // Max level shows "Lv.Max"; otherwise the label shows the level number, for example
            // "Lv.3".
            if(m_pTreasureData.isMaxLevel) {
                m_TfCount.text = (new StringBuilder())
                                .Append("Lv.")
                                .Append("Max").ToString();
            } else {
                m_TfCount.text = (new StringBuilder())
                                .Append("Lv.")
                                .Append(m_pTreasureData.Level.ToString()).ToString();
            }

            Color c = m_IconImage.color;
            c.r = 1.0f;
            c.g = 1.0f;
            c.b = 1.0f;
            m_IconImage.color = c;

            m_HaveImage.gameObject.SetActive(true);
        }

        /// <summary>
        /// The owned mark stays hidden only until the next data update, because able shows it
        /// again.
        /// </summary>
        public void disableHaveImage() {
            m_HaveImage.gameObject.SetActive(false);
        }

        private void onUpdateData() {
            // Level 0 is the only value treated as not owned.
            if(m_pTreasureData.Level == 0) {
                disable();
            } else {
                able();
            }
        }

        public void onClickSlot() {
        
            PopupTreasureInfo pPopup = PopupManager.instance.forcePopup(E_POPUP_TYPE.E_TRESUARE_INFO) as PopupTreasureInfo;
            pPopup.setData(m_pTreasureData);
        
        }

        /// <summary>
        /// Unhooks the same handler that setData added, then destroys the slot.
        /// </summary>
        public void remove() {
            if(m_pTreasureData != null) {
                m_pTreasureData.onUpdateData -= new onUpdateData(onUpdateData);
            }
            m_pTreasureData = null;

            Destroy(gameObject);
        }
    }
}
