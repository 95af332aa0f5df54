/*
 * Drives a mercenary's upgrade button through three display states, stored in m_nButtonState and
 * exposed by ButtonState. State 0 is locked and shows the unlock price, 1 is levelling and shows
 * the price and the next DPS gain, and 2 is skill learning and shows the skill price. checkState
 * picks between the first two from Level. Separately, the mercenary data reports bulk level-up
 * offers through onOnceUpgradeData. The matching buttons show with their prices, and action hides
 * them again once the countdown runs out, unless close hides them first.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using RenleZa;

using com.alrivex.battlecat.data;
using com.alrivex.battlecat.popup;

namespace com.alrivex.battlecat.ui.menu
{
	/// <summary>
	/// <para>desc : 동료의 업그레이드 버튼을 구현합니다.</para>
	/// </summary>
	public class UIMercenaryButton : MonoBehaviour
	{
		/// <summary>
		/// <para>desc : 동료의 데이터를 가릅니다.</para>
		/// </summary>
		private MercenaryData m_pMercenaryData;

		/// <summary>
		/// <para>desc : 업그레이드 버튼</para>
		/// </summary>
		public GameObject m_UpgradeButton;
		public GameObject m_OnceLevelUp10Button;
		public GameObject m_OnceLevelUp100Button;
		public GameObject m_OnceLevelUpMaxButton;
		public GameObject m_DisableImage;

		/// <summary>
		/// <para>desc : 레벨업 하는데 필요한 골드를 표시합니다.</para>
		/// </summary>
		public Text m_UpgradeGold;

		/// <summary>
		/// <para>desc : 다음 레벨업 하는데 필요한 dps를 보여줍니다.</para>
		/// </summary>
		public Text m_TfDps;
		public Text m_TfState;
		public Text m_TfUnlock;
		public Text m_TfSkill;
		public Text m_TfEvovle;

		public Text m_OnceLevelUpPrice10;
		public Text m_OnceLevelUpPrice100;
		public Text m_OnceLevelUpPriceMax;

		public GameObject m_MaxLevel;

		/// <summary>
		/// Countdown for the bulk level-up buttons, set to 1.0 whenever a callback shows any of
		/// them.
		/// </summary>
		private float m_fOnceTimer;
		/// <summary>
		/// True while the bulk buttons are shown; action skips the countdown when it is false.
		/// </summary>
		private bool m_bOpenOnceButton;
		private int m_nButtonState;

		public class BUTTON_MODE
		{
			public const int MODE_LEVEL_UP = 0;
			public const int MODE_UPGRADE = 1;
		}

		/// <summary>
		/// <para>desc : 동료의 데이터를 설정합니다.</para>
		/// </summary>
		/// <param name="pData"></param>
		public void setData(MercenaryData pData)
		{
			m_pMercenaryData = pData;

			m_UpgradeButton.gameObject.SetActive(true);
			checkState();
			// Plain assignment replaces any earlier handler, so only the most recently bound
			// button receives this mercenary's bulk offers.
			m_pMercenaryData.onOnceUpgradeData = onOnceUpgradeData;
		}

		/// <summary>
		/// <para>desc : 버튼의 상태가 잠금인지 업그레이드 할 수 있는 상태인지 체크합니다.</para>
		/// </summary>
		public void checkState()
		{
			// Level 0 selects the locked layout; any positive level shows the upgrade layout.
			if(m_pMercenaryData.Level >0)
				upgradeState();
			else
				lockState();
		}

		/// <summary>
		/// <para>desc : 잠금 상태일때 잠금 해제에 필요한 비용과 이미지를 표시합니다.</para>
		/// </summary>
		public void lockState()
		{
			m_UpgradeGold.text = NumericalFormatter.Format(m_pMercenaryData.LockPrice);
			m_nButtonState = 0;

			m_TfUnlock.gameObject.SetActive(true);
			m_TfState.gameObject.SetActive(false);
			m_TfSkill.gameObject.SetActive(false);
			m_TfEvovle.gameObject.SetActive(false);

			m_TfDps.text = String.Empty;
		}

		/// <summary>
		/// <para>desc : 동료 업그레이드 상태일시 비용과 dps 증가량 이미지를 표시합니다.</para>
		/// </summary>
		public void upgradeState()
		{
			m_nButtonState = 1;
			m_TfUnlock.gameObject.SetActive(false);
			m_TfSkill.gameObject.SetActive(false);
			m_MaxLevel.gameObject.SetActive(false);

			// Level exactly MAX_LEVEL shows the evolve label, and MAX_LEVEL plus EVOLVE_LEVEL
			// shows the MAX label and marker. Every other level shows the DPS gain of the next
			// level.
			if (m_pMercenaryData.Level == DataDefine.MAX_LEVEL)
			{
				m_TfEvovle.gameObject.SetActive(true);
				m_TfState.gameObject.SetActive(false);
				m_TfDps.text = String.Empty;
			}
			else if(m_pMercenaryData.Level == DataDefine.MAX_LEVEL + DataDefine.EVOLVE_LEVEL)
			{
				m_TfEvovle.text = "MAX";
				m_TfEvovle.gameObject.SetActive(true);
				m_TfState.gameObject.SetActive(false);
				m_TfDps.text = String.Empty;
				m_MaxLevel.gameObject.SetActive(true);
			}
			else
			{
				m_TfEvovle.gameObject.SetActive(false);
				m_TfState.gameObject.SetActive(true);
				m_TfDps.text = "+" + NumericalFormatter.Format(m_pMercenaryData.NextLevelAttackValue) + " DPS";
			}
			
			// The price is written in every branch, including the two max-level ones.
			setPrice();
		}

		/// <summary>
		/// <para>desc : 업그레이드가 가능할때 표시를 구현합니다.</para>
		/// </summary>
		public void upgradeAble()
		{
			Color pColor = m_UpgradeGold.color;
			// Alpha is kept from the current colour; only red, green and blue change, with red at
			// 235/255, about 0.92.
			pColor.r = 235.0f / 255.0f;
			pColor.g = 1.0f;
			pColor.b = 0;
			m_UpgradeGold.color = pColor;

			m_DisableImage.gameObject.SetActive(false);
		}

		/// <summary>
		/// <para>desc : 업그레이드가 불가능할때 표시를 구현합니다.</para>
		/// </summary>
		public void upgradeDisable()
		{
			Color pColor = m_UpgradeGold.color;
			pColor.r = 1.0f;
			pColor.g = 1.0f;
			pColor.b = 1.0f;
			m_UpgradeGold.color = pColor;

			m_DisableImage.gameObject.SetActive(true);
		}

		public void learnSkillState()
		{
			m_nButtonState = 2;
			m_TfUnlock.gameObject.SetActive(false);
			m_TfState.gameObject.SetActive(false);
			m_TfSkill.gameObject.SetActive(true);
			m_TfEvovle.gameObject.SetActive(false);
			// Replaces the level-up price with the skill price; upgradeState writes the level-up
			// price back through setPrice.
			m_UpgradeGold.text = NumericalFormatter.Format(m_pMercenaryData.skillPrice);

			m_TfDps.text = String.Empty;
		}

		/// <summary>
		/// <para>desc : 동료의 비용 표시를 설정합니다.</para>
		/// </summary>
		public void setPrice()
		{
			m_UpgradeGold.text = NumericalFormatter.Format(m_pMercenaryData.Price);
		}

		private void onOnceUpgradeData(int nLevel10, double dPrice10, int nLevel100, double dPrice100, int nLevelMax, double dPriceMax)
		{
			// nValue records the last bulk button shown before the max one: 0 for none, 1 when
			// only the 10-level offer is shown, and 2 whenever the 100-level offer is shown.
			int nValue = 0;
			if (nLevel10 != 0)
			{
				m_OnceLevelUpPrice10.text = NumericalFormatter.Format(dPrice10);
				nValue = 1;
				m_OnceLevelUp10Button.SetActive(true);
				m_bOpenOnceButton = true;
			}
			else
				m_OnceLevelUp10Button.SetActive(false);

			if (nLevel100 != 0)
			{
				m_OnceLevelUpPrice100.text = NumericalFormatter.Format(dPrice100);
				nValue = 2;
				m_OnceLevelUp100Button.SetActive(true);
				m_bOpenOnceButton = true;
			}
			else
				m_OnceLevelUp100Button.SetActive(false);

			if(nLevelMax != 0)
			{
				m_OnceLevelUpPriceMax.text = NumericalFormatter.Format(dPriceMax);
				Vector3 vModifyPos = m_OnceLevelUpMaxButton.transform.localPosition;
				// The max button moves 128 units left per slot taken. With the 100-level offer
				// present it goes to -394 whether or not the 10-level offer is, and with only the
				// 10-level offer it goes to -266.
				if (nValue == 0)
					vModifyPos.x = -138.0f;
				else if (nValue == 1)
					vModifyPos.x = -266.0f;
				else if (nValue == 2)
					vModifyPos.x = -394.0f;
				m_OnceLevelUpMaxButton.SetActive(true);
				m_OnceLevelUpMaxButton.transform.localPosition = vModifyPos;

				m_bOpenOnceButton = true;
			}
			else
				m_OnceLevelUpMaxButton.SetActive(false);

			// Any shown button restarts the 1.0 countdown; with none flagged, all three are
			// hidden.
			if (m_bOpenOnceButton)
				m_fOnceTimer = 1.0f;
			else
			{
				m_OnceLevelUp10Button.SetActive(false);
				m_OnceLevelUp100Button.SetActive(false);
				m_OnceLevelUpMaxButton.SetActive(false);
			}
		}

		public void action(float fElapsed)
		{
			if (!m_bOpenOnceButton)
				return;

			// fElapsed is subtracted on each call, and the buttons hide on the first call that
			// takes the timer below zero. For example, 1.0 with steps of 0.3 hides on the fourth
			// call.
			m_fOnceTimer -= fElapsed;
			if (m_fOnceTimer < 0)
			{
				m_bOpenOnceButton = false;
				m_OnceLevelUp10Button.SetActive(false);
				m_OnceLevelUp100Button.SetActive(false);
				m_OnceLevelUpMaxButton.SetActive(false);
			}
		}

		public void close()
		{
			// Hides the bulk buttons at once and stops the countdown, regardless of the timer.
			m_fOnceTimer = 0;
			m_bOpenOnceButton = false;
			m_OnceLevelUp10Button.SetActive(false);
			m_OnceLevelUp100Button.SetActive(false);
			m_OnceLevelUpMaxButton.SetActive(false);
		}

		/// <summary>
		/// <para>desc : 버튼 상태에 대한 프러퍼티 입니다.</para>
		/// </summary>
		public int ButtonState
		{
			get
			{
				return m_nButtonState;
			}
		}

		public void remove()
		{
			m_pMercenaryData = null;
		}
	}
}
