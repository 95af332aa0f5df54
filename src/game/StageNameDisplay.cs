/*
 * Shows the current stage title, castle icon, neighbouring sub-stage numbers and a grade badge,
 * and rebuilds the title when the language changes. onChangeStage must run before any language
 * change, because the title reads the stored stage data.
 */
using UnityEngine;
using UnityEngine.UI;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.popup;

namespace com.alrivex.battlecat.game
{
	public class StageNameDisplay : MonoBehaviour
	{
		public Text m_TfStageViewer;
		public Image m_LeftBgImage;
		public Image m_RightBgImage;
		public Text m_TfPreStageNumber;
		public Text m_TfNextStageNumber;
		public Image m_LeftArrowImage;
		public Image m_RightArrowImage;
		public Image m_CastleImage;
        public Image[] m_GradeImageList;

		private StageData m_pStageData;

		void Awake()
		{
            LocalizeManager.getInstance().onChangeLanguage += new onChangeLanguage(onChangeLanguage);
		}

		void OnDestroy()
		{
            // Removing a new delegate for the same method still unsubscribes, because delegates
            // with the same target and method compare equal.
            LocalizeManager.getInstance().onChangeLanguage -= new onChangeLanguage(onChangeLanguage);
		}

		private void onChangeLanguage()
		{
            m_TfStageViewer.text = (GameDataManager.getInstance().stageDataManager.currentMainStage + 1).ToString() + ". " + LocalizeManager.getInstance().getText(m_pStageData.stageName);
		}

		public void onChangeStage(StageData pStageData)
		{
			m_pStageData = pStageData;
            onChangeLanguage();

			m_CastleImage.sprite = SpriteManager.instance.getCastleIconSprite((E_CASTLE)DataTableManager.getInstance().dataTable.Castle[pStageData.CastleBoss].Resource_Index);


			// Only the first sub-stage lacks a previous arrow, and only sub index 9 lacks a next
			// arrow. The next number is SubIndex + 2 and the previous one is SubIndex, so sub
			// index 4 shows 4 and 6 around the current stage 5.
			if (pStageData.SubIndex == 0)
			{
				m_LeftBgImage.gameObject.SetActive(false);
				m_LeftArrowImage.gameObject.SetActive(false);

				m_RightBgImage.gameObject.SetActive(true);
				m_RightArrowImage.gameObject.SetActive(true);

				m_TfNextStageNumber.text = (pStageData.SubIndex + 2).ToString();
			}
			else if (pStageData.SubIndex == 9)
			{
				m_LeftBgImage.gameObject.SetActive(true);
				m_LeftArrowImage.gameObject.SetActive(true);

				m_RightBgImage.gameObject.SetActive(false);
				m_RightArrowImage.gameObject.SetActive(false);

				m_TfPreStageNumber.text = pStageData.SubIndex.ToString();
			}
			else
			{
				m_LeftBgImage.gameObject.SetActive(true);
				m_LeftArrowImage.gameObject.SetActive(true);

				m_RightBgImage.gameObject.SetActive(true);
				m_RightArrowImage.gameObject.SetActive(true);

				m_TfNextStageNumber.text = (pStageData.SubIndex + 2).ToString();
				m_TfPreStageNumber.text = pStageData.SubIndex.ToString();
			}


			int stageNumber = GameDataManager.getInstance().stageDataManager.currentMainStage;

			// The grade rises every 30 main stages; grades below 6 form group 0, 6 to 10 group 1,
			// and higher grades group 2. The grade is then made relative to its group and capped
			// at 5, so stage 200 gives 6, group 1, grade 1, while stage 20 gives 0 and hides every
			// badge.
			int grade = stageNumber / 30;
			int group = 0;
			if(grade < 6)
                group = 0;
			else if(grade < 11)
                group = 1;
			else
                group = 2;

			grade = grade - (group * 5);

			if (grade > 5) grade = 5;

			if (grade == 0)
			{
				for(int i=0; i<m_GradeImageList.Length; i++)
				{
					m_GradeImageList[i].gameObject.SetActive(false);
				}
			}
			else
			{
				for(int i=0; i<m_GradeImageList.Length; i++)
				{
					if(grade - 1 == i)
					{
						m_GradeImageList[i].gameObject.SetActive(true);
					}
					else
					{
						m_GradeImageList[i].gameObject.SetActive(false);
					}

                    // Each slot takes its group's sprite at group * 5 + slot, and only slot grade
                    // - 1 is shown.
                    m_GradeImageList[i].sprite = SpriteManager.instance.getStageGradeSprite((E_STAGE_GRADE)(group * 5 + i));
				}
			}
		}

		public void onClickStageDisplay()
		{
			PopupManager.instance.forcePopup (E_POPUP_TYPE.E_STAGE_MAP);
		}

		public void setBoss()
		{
		}

		public void setNormal()
		{
		}

		public void remove()
		{
		}
	}

}
