using UnityEngine;
using UnityEngine.UI;

namespace com.alrivex.battlecat.ui.menu
{
	/// <summary>
	/// <para>desc : 동료의 스킬 리스트 ui 슬롯동작을 구현합니다.</para>
	/// </summary>
	public class UIMercenaryAbilitySlot : MonoBehaviour
	{
		/// <summary>
		/// <para>desc : 동료의 스킬 리스트 ui 슬롯에 그려줄 스킬 아이콘 텍스처</para>
		/// </summary>
		public Image m_Image;
		public Image m_NewIcon;

		/// <summary>
		/// <para>desc : 스킬에 그려줄 값을 설정합니다.</para>
		/// </summary>
		/// <param name="nAbilityType"></param>
		/// <param name="nLevel"></param>
		public void setData(int nAbilityType, int nLevel)
		{
			// The ability value is cast straight to the icon enum, so it must be a valid enum
			// index; the level argument is not used.
			m_Image.sprite = SpriteManager.instance.getMercenarySkillSprite((E_MERCENARY_SKILL_ICON_SPRITE)nAbilityType);
			// Half-gray means not yet opened; only open() restores full color.
			m_Image.color = new Color(0.5f, 0.5f, 0.5f);
		}

		public void learnAble()
		{
			m_NewIcon.gameObject.SetActive(true);
			m_Image.color = new Color(0.5f, 0.5f, 0.5f);
		}

		public void learnDisable()
		{
			m_NewIcon.gameObject.SetActive(false);
			m_Image.color = new Color(0.5f, 0.5f, 0.5f);
		}

		public void open()
		{
			m_NewIcon.gameObject.SetActive(false);
			m_Image.color = new Color(1.0f, 1.0f, 1.0f);
		}

		public void remove()
		{
			GameObject.Destroy(this.gameObject);
		}
	}
}
