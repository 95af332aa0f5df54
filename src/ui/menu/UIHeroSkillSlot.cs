/*
 * Shows one hero skill as a learnable row: name, description, icon and price, with a learn button
 * that is usable only when the hero's level reaches the skill's limit level and gold covers the
 * price. setData binds the skill and the hero data, then subscribes to hero data, gold and skill
 * learn events. Each of those events ends in onHeroDataUpdate re-checking the button. remove
 * undoes those subscriptions and destroys the row.
 */
using System;
using System.Linq;

using UnityEngine;

using com.alrivex.battlecat.data;
using com.alrivex.battlecat.message;

using UnityEngine.UI;
using RenleZa;

namespace com.alrivex.battlecat.ui.menu
{
	public class UIHeroSkillSlot : MonoBehaviour
	{
		public Text m_TfName;
		public Text m_TfDesc;
		public Text m_TfButton;
		public Text m_TfPrice;

		public Button m_UpgradeButton;

		public Image m_IconImage;

		public Image m_LockButton;

		private HeroSkillData m_pSkillData;

		HeroDataManager m_pHeroDataManager;

		private void Awake()
		{
			// The language handler reads the fields assigned in setData, so it relies on setData
			// having run before a language change is raised.
			LocalizeManager.getInstance().onChangeLanguage += onChangeLanguage;
		}

		public void setData(HeroSkillData pSkillData)
		{
			m_pHeroDataManager = GameDataManager.getInstance().heroDataManager;
			m_pSkillData = pSkillData;

			m_TfName.text = LocalizeManager.getInstance().getText(m_pSkillData.Name);

			// setValue is called before each read of Desc, here and in onChangeLanguage.
			m_pSkillData.setValue();
			m_TfDesc.text = m_pSkillData.Desc;
			m_IconImage.sprite = SpriteManager.instance.getSkillSprite((E_SKILL_SPRITE)m_pSkillData.Index);

			m_TfPrice.text = NumericalFormatter.Format(m_pSkillData.Price);

			// Sets the initial button state before subscribing; the three subscriptions below keep
			// it current, and remove detaches each of them.
			onHeroDataUpdate();

			m_pHeroDataManager.onHeroDataUpdate += onHeroDataUpdate;
			m_pSkillData.onLearnHeroSkillData += onLearnHeroSkillData;
			GameDataManager.getInstance().onUpdateGold += onHeroDataUpdate;
		}

		private void onChangeLanguage()
		{
			if (m_pHeroDataManager.Level < m_pSkillData.LimitLevel)
			{
				m_TfButton.text = LocalizeManager.getInstance().getText("TEXT_REQUIRE_LEVEL", new string[] { m_pSkillData.LimitLevel.ToString() });
			}
			else
			{
				m_TfButton.text = LocalizeManager.getInstance().getText("TEXT_GET_SKILL");
			}
			m_TfName.text = LocalizeManager.getInstance().getText(m_pSkillData.Name);

			m_pSkillData.setValue();
			m_TfDesc.text = m_pSkillData.Desc;
		}

		/// <summary>
		/// Returns whether the skill can be learned and, as a side effect, sets the button label.
		/// For hero Level 4 with LimitLevel 5 it shows the level requirement and returns false. At
		/// or above the limit it shows the learn label and returns false only if gold is below
		/// Price, so gold equal to the price passes.
		/// </summary>
		bool checkAble()
		{
			if (m_pHeroDataManager.Level < m_pSkillData.LimitLevel)
			{
				m_TfButton.text = LocalizeManager.getInstance().getText("TEXT_REQUIRE_LEVEL", new string[] { m_pSkillData.LimitLevel.ToString() });
				return false;
			}
			else
			{
				m_TfButton.text = LocalizeManager.getInstance().getText("TEXT_GET_SKILL");
				if (GameDataManager.getInstance().Gold < m_pSkillData.Price)
					return false;
			}
			return true;
		}

		private void onHeroDataUpdate()
		{
            // The lock overlay is shown exactly when the button is not interactable.
            if (checkAble() == false)
			{
				m_UpgradeButton.interactable = false;
				m_LockButton.gameObject.SetActive(true);
			}
			else
			{
				m_UpgradeButton.interactable = true;
				m_LockButton.gameObject.SetActive(false);
			}
		}

		public void onClickSkillLearn()
		{
			m_pSkillData.LearnSkill();
		}

		private void onLearnHeroSkillData(HeroSkillData pSkillData)
		{
			// After learning, the price text is rewritten from the skill data, then the labels and
			// the button state are recomputed.
			m_TfPrice.text = NumericalFormatter.Format(m_pSkillData.Price);
			onChangeLanguage();
			onHeroDataUpdate();
		}

		public void remove()
		{
			LocalizeManager.getInstance().onChangeLanguage -= onChangeLanguage;
			GameDataManager.getInstance().onUpdateGold -= onHeroDataUpdate;
			// The null checks let remove run even if setData was never called.
			if (m_pHeroDataManager != null)
				m_pHeroDataManager.onHeroDataUpdate -= onHeroDataUpdate;
			if (m_pSkillData != null)
				m_pSkillData.onLearnHeroSkillData -= onLearnHeroSkillData;

			m_pSkillData = null;
			m_pHeroDataManager = null;

			UnityEngine.GameObject.Destroy(this.gameObject);
		}
	}
}
