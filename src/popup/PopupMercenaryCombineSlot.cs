/*
 * One mercenary cell in the combination info popup: it shows the mercenary's portrait and grid
 * number, and has two effect images that Effect01 and Effect02 switch between.
 */
using UnityEngine;
using com.alrivex.battlecat.data;
using UnityEngine.UI;

namespace com.alrivex.battlecat.popup
{
	public class PopupMercenaryCombineSlot : MonoBehaviour
    {
        public Text m_TfNumber;

        public Image m_CharImage;

        public Image m_EffectImage_0;
        public Image m_EffectImage_1;

        public void setData(MercenaryData pMercenaryData)
        {
            // The mercenary index is cast directly to the sprite enum, so the two must use the
            // same numbering.
            this.m_CharImage.sprite = SpriteManager.instance.getBuddyMercenaryUnitSprite((E_BUDDY_MERCENARY_UNIT_SPRITE)pMercenaryData.index);

            // Shows a one-based number, for example joinIndex 0 shows "1"; a negative joinIndex
            // leaves the previous text in place.
            if (pMercenaryData.joinIndex >= 0)
                this.m_TfNumber.text = (pMercenaryData.joinIndex + 1).ToString();

            // Both effects start hidden; Effect01 and Effect02 each then show exactly one of them.
            this.m_EffectImage_0.gameObject.SetActive(false);
            this.m_EffectImage_1.gameObject.SetActive(false);
        }

        public void Effect01()
        {
            this.m_EffectImage_0.gameObject.SetActive(true);
            this.m_EffectImage_1.gameObject.SetActive(false);
        }

        public void Effect02()
        {
            this.m_EffectImage_0.gameObject.SetActive(false);
            this.m_EffectImage_1.gameObject.SetActive(true);
        }
    }
}
