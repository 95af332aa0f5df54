/*
 * Fills the mercenary skill popup. setData passes the mercenary to the skill list, writes its
 * name, portrait and a level line with the attack shown as DPS inside a yellow color tag, and
 * clears the description. remove runs the base popup removal before clearing the skill slots.
 */
using UnityEngine;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.ui.common;
using com.alrivex.battlecat.popup;
using com.alrivex.battlecat.game;
using UnityEngine.UI;
using com.alrivex.battlecat.server;
using com.alrivex.battlecat.sound;

namespace com.alrivex.battlecat.popup
{
	public class PopupMercenarySkillManager : Popup 
	{
		public Text                        m_TfName;
		public Text                        m_TfLevel;
		public Text                        m_TfCharDesc;
		public Text                        m_TfBottom;
		
		public Image                       m_CharImage;
		
		public PopupMercenarySkillList     m_PopupMercenarySkillList;
		
		void Awake()
		{
			PopupType = E_POPUP_TYPE.E_MERCENARY_SKILL_MANAGE;
		}
		
		public void setData(MercenaryData pData)
		{
			m_PopupMercenarySkillList.setData (pData);
			
			m_TfName.text = LocalizeManager.getInstance ().getText (pData.Name);
			m_CharImage.sprite = SpriteManager.instance.getBuddyMercenaryUnitSprite ((E_BUDDY_MERCENARY_UNIT_SPRITE)pData.index);
			// E.g. level 12 gives "Lv.12" followed by the formatted attack inside the yellow DPS
			// tag.
			m_TfLevel.text = "Lv." + pData.Level.ToString() + "<color=#ffff05ff> DPS " + RenleZa.NumericalFormatter.Format(pData.Attack) + "</color>";
			m_TfCharDesc.text = string.Empty;
		}
		
		public override void remove ()
		{
			base.remove ();
			
			m_PopupMercenarySkillList.remove ();
		}
	}
}
