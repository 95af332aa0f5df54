/*
 * Shows one mercenary as a row in the menu list and keeps that row in step with its MercenaryData.
 * setData fills the name, sprite, level, upgrade button and skill list, then subscribes to the
 * data's events and to gold changes so later changes redraw the row. The parent list calls action
 * every frame to drive the button and the stun countdown, close when the row leaves the list, and
 * remove to undo every subscription and destroy the row. The language subscription made in Awake
 * lives until remove.
 */
using UnityEngine;
using UnityEngine.UI;

using com.alrivex.battlecat.data;
using com.alrivex.battlecat.game;
using com.alrivex.battlecat.popup;


namespace com.alrivex.battlecat.ui.menu
{
	public class UIMercenarySlot : MonoBehaviour
	{
		// 데이터를 셋팅 해줍니다..

		// 배경 이미지
		public Image m_BackImage;

		// 이미지.
		public Image m_MercenaryImage;
		// 스킬 배움 표시.
		public Image m_SkillLabel;
		public Image m_NewLable;
		// 용병의 이름.
		public Text m_MercenaryName;
		// 용병의 공격력.
		public Text m_TfAttack;
		// 용병의 레벨.
		public Text m_TfLevel;
		// 스턴 중이면 활성화 됨.
		public GameObject m_RemoveSturnButton;
		// 함께 표시 할 수 있는 버튼.
		public UIMercenaryCheckButton m_CheckButton;
		// 가장 중요한 버튼. 업그레이드 시 강화 할 버튼.
		public UIMercenaryButton m_MercenaryButton;
		// 스킬 리스트.
		public UIMercenaryAbilityList m_MercenaryAbilityList;
		// 레벨업 시 표시 되야 할 UI.
		public Animator m_LevelUpEffect;
		
		// 데이터.
		private MercenaryData m_pMercenaryData = null;

		// 언어 변경 이벤트 등록.
		void Awake(){


			// Subscribed before any data is set, which is why onChangeLanguage checks for null
			// data.
			LocalizeManager.getInstance().onChangeLanguage += onChangeLanguage;
		}

		// Use this for initialization
		void Start () {
			if( m_pMercenaryData != null )
			{
				setData( m_pMercenaryData );
			}

			// 레벨업 연출이 다 됐다!
			m_LevelUpEffect.GetComponent<AnimationSingleEvent>().onNextStepEvent += onFinishEvent;
		}

		// 레벨업 연출이 다 됐다!
		private void onFinishEvent()
		{
			// Runs when the level-up animation raises its event; hiding the effect lets the next
			// SetActive(true) and Play start it again from the beginning.
			m_LevelUpEffect.gameObject.SetActive( false );
		}
		
		// 언어가 바뀌었을 떄 호출 되는 펑션.
		private void onChangeLanguage()
		{
			// Language can change before setData has run, because the subscription is made in
			// Awake.
			if( m_pMercenaryData == null )
			{
				return;
			}

			m_MercenaryName.text = LocalizeManager.getInstance().getText( m_pMercenaryData.Name );
		}

		// UI와 데이터를 연결.
		public void setData( MercenaryData pData )
		{
			// 이미 있는데 다시 들어옴.
			if( m_pMercenaryData == pData )
			{
				// Returning on the same instance also keeps the handlers below from being
				// subscribed to it a second time.
				return;
			}

			// 데이터.
			m_pMercenaryData = pData;
			// 용병의 이름.
			m_MercenaryName.text = LocalizeManager.getInstance().getText( m_pMercenaryData.Name );
			// 용병의 이미지.
			m_MercenaryImage.sprite = SpriteManager.instance.getBuddyMercenaryUnitSprite(  (E_BUDDY_MERCENARY_UNIT_SPRITE)m_pMercenaryData.index);
			// 용병의 레벨.
			updateLevel();
			// 용병의 업그레이드 버튼.
			m_MercenaryButton.setData( m_pMercenaryData );
			// 업그레이드 상태.
			m_pMercenaryData.onUpgradeState();
			// 용병의 스킬 버튼 리스트.
			m_MercenaryAbilityList.setList( m_pMercenaryData );
			// 온체인지 endle.
			onChangeJoinMercenaryData( m_pMercenaryData );

			// Called once here so the button shows the current gold state at once instead of
			// waiting for the first price or gold event.
			onUpdatePrice();
			
			// 이벤트.
			m_pMercenaryData.onUpdatePrice += onUpdatePrice;
			m_pMercenaryData.onUpdateAttack += onUpdateAttack;
			m_pMercenaryData.onChangeJoinMercenaryData += onChangeJoinMercenaryData;
			m_pMercenaryData.onLearnAbleMercenarySkill += onLearnAbleMercenarySkill;
			m_pMercenaryData.onMercenaryStern += onMercenaryStern;
			
			// Whether the upgrade is affordable depends on both price and gold, so a gold change
			// must recheck it the same way a price change does.
			GameDataManager.getInstance().onUpdateGold += onUpdatePrice;

			// 스턴중이다!
			onMercenaryStern( m_pMercenaryData.isStern );
		}


		// 리스트에서 나갔을 때.
		public void close()
		{
			// Unlike remove, this keeps every event subscription and the data, so the row can be
			// shown again.
			m_LevelUpEffect.gameObject.SetActive(false);

			m_MercenaryButton.close();
		}
		/// <summary>
		/// While stunned, the attack text is blanked and action overwrites the level text every
		/// frame with the remaining stun time. When the stun ends, both texts are written again.
		/// </summary>
		private void onMercenaryStern( bool bStern )
		{
			if( bStern )
			{
				m_RemoveSturnButton.gameObject.SetActive(true);
				m_TfAttack.text = string.Empty;
			}
			else
			{
				m_RemoveSturnButton.gameObject.SetActive(false);
				m_TfLevel.text = "Lv." + m_pMercenaryData.Level.ToString();
				m_TfAttack.text = "DPS " + RenleZa.NumericalFormatter.Format( m_pMercenaryData.Attack );
			}
		}
		/// <summary>
		/// The button is enabled when Price &lt;= Gold. For example, a price of 100 with 100 gold
		/// is enabled, and with 99 gold it is disabled. onLearnAbleMercenarySkill then runs and may
		/// switch the button into another mode or override this enable/disable.
		/// </summary>
		public void onUpdatePrice()
		{
			if( m_pMercenaryData.Price <= GameDataManager.getInstance().Gold )
			{
				m_MercenaryButton.upgradeAble();
			}
			else
			{
				m_MercenaryButton.upgradeDisable();
			}

			onLearnAbleMercenarySkill( m_pMercenaryData );
		}
		private void onUpdateAttack()
		{
			// The attack text stays blank during a stun; onMercenaryStern(false) writes it again
			// when the stun ends.
			if( m_pMercenaryData.isStern == true )
			{
				return;
			}

			m_TfAttack.text = "DPS " + RenleZa.NumericalFormatter.Format( m_pMercenaryData.Attack );
		}
		public void updateSkillList()
		{
			m_MercenaryAbilityList.updateSkillList();
		}
		private void onLearnAbleMercenarySkill( MercenaryData pData )
		{
			// From openSkillIndex 7 upward no skill state is checked; the button returns to its
			// upgrade state and the skill label is hidden.
			if( pData.openSkillIndex >= 7 )
			{
				m_MercenaryButton.upgradeState();
				m_MercenaryAbilityList.updateSkillList();
				m_SkillLabel.gameObject.SetActive(false);
				
				return;
			}

			int iState = pData.learnSkillState();
			// 진행중이다
			m_SkillLabel.gameObject.SetActive(false);

			// 아예 할수 tj다
			if( iState == 0 || iState == 3)
			{
				m_MercenaryButton.checkState();
				m_MercenaryAbilityList.updateSkillList();
				return;
			}
			m_MercenaryButton.learnSkillState();

			// 스킬 배우지 못한다.
			if( iState == 1)
			{
				m_MercenaryButton.upgradeDisable();
			}
			else
			{
				m_SkillLabel.gameObject.SetActive(true);
				m_MercenaryButton.upgradeAble();
			}

			m_MercenaryAbilityList.updateSkillList();
		}
		public void onClickRemoveSturn()
		{
			PopupMercenaryRemoveStern pPopup = PopupManager.instance.forcePopup( E_POPUP_TYPE.E_MERCENARY_REMOVE_STERN ) as PopupMercenaryRemoveStern;
			pPopup.setData( m_pMercenaryData );
		}

		/// <summary>
		/// Uses the bool returned by levelUpMercenary to decide whether the check button is
		/// visible, sets the button to match isJoin, then saves the mercenary data.
		/// </summary>
		public void onClickLockLevel()
		{
			bool bLevelOn = GameDataManager.getInstance().mercenaryDataManager.levelUpMercenary( m_pMercenaryData );
			m_CheckButton.gameObject.SetActive( bLevelOn );
			if( m_pMercenaryData.isJoin == true )
			{
				m_CheckButton.on();
			}
			else
			{
				m_CheckButton.off();
			}

			GameDataManager.getInstance().mercenaryDataManager.saveMercenaryData();
		}
			
		// 업그레이드 버튼 클릭 시 강화
		public void onClickUpgradeData()
		{
			// 강화 모드
			if( m_MercenaryButton.ButtonState == UIMercenaryButton.BUTTON_MODE.MODE_UPGRADE )
			{
				GameDataManager.getInstance().mercenaryDataManager.levelUpMercenary( m_pMercenaryData );
				updateLevel();
			}
			else if( m_MercenaryButton.ButtonState == UIMercenaryButton.BUTTON_MODE.MODE_LEVEL_UP )
			{
				if( GameDataManager.getInstance().mercenaryDataManager.levelUpMercenary( m_pMercenaryData ) == true )
				{
					m_LevelUpEffect.gameObject.SetActive( true );
					// Layer -1 with normalized time 0 restarts the LevelUpEffect state from its
					// first frame, even if it is already playing.
					m_LevelUpEffect.Play("LevelUpEffect", -1, 0f );
				}
				updateLevel();
			}
			else
			{
				GameDataManager.getInstance().mercenaryDataManager.openSkill( m_pMercenaryData );
				// Once openSkillIndex reaches 7, onUpdatePrice runs so onLearnAbleMercenarySkill
				// moves the button out of skill mode.
				if( m_pMercenaryData.openSkillIndex >= 7 )
				{
					onUpdatePrice();
				}
			}
		}
		
		// 10렙 강화.
		public void onClickOncelLevelUp10()
		{
			// Unlike the single level-up, the effect here plays whether or not a level was gained.
			GameDataManager.getInstance().mercenaryDataManager.levelUp10( m_pMercenaryData );
			updateLevel();
			
			m_LevelUpEffect.gameObject.SetActive( true );
			m_LevelUpEffect.Play("LevelUpEffect", -1, 0f );
		}
		
		// 100렙 강화.
		public void onClickOncelLevelUp100()
		{
			GameDataManager.getInstance().mercenaryDataManager.levelUp100( m_pMercenaryData );
			updateLevel();
			
			m_LevelUpEffect.gameObject.SetActive( true );
			m_LevelUpEffect.Play("LevelUpEffect", -1, 0f );
		}
		
		// 맥스까지.
		public void onClickOncelLevelUpMax()
		{
			GameDataManager.getInstance().mercenaryDataManager.levelUpMax( m_pMercenaryData );
			updateLevel();
			
			m_LevelUpEffect.gameObject.SetActive( true );
			m_LevelUpEffect.Play("LevelUpEffect", -1, 0f );
		}
		
		// 가입 버튼.
		public void onClickJoinButton()
		{
			GameDataManager.getInstance().mercenaryDataManager.joinMercenary( m_pMercenaryData );
			// After a join, the combine check runs with true.
			GameDataManager.getInstance().mercenaryDataManager.checkCombine( true );
		}
		
		public void updateLevel()
		{
			// Level 0 marks a mercenary not yet acquired. Both texts are blanked and the new label
			// is shown; this branch does not touch the check button.
			if( m_pMercenaryData.Level == 0 )
			{
				m_TfLevel.text = string.Empty;
				m_TfAttack.text = string.Empty;

				// 신규 용병은 잠금 기능이 없이 강제로 없는 것으로 셋팅
				m_NewLable.gameObject.SetActive(true);
			}
			else
			{
				// 스턴 상태가 아닐 때
				if( m_pMercenaryData.isStern == false )
				{
					m_TfLevel.text = "Lv." + m_pMercenaryData.Level.ToString();
					m_TfAttack.text = "DPS " + RenleZa.NumericalFormatter.Format( m_pMercenaryData.Attack );
				}
				m_NewLable.gameObject.SetActive(false);

				// 잠금 버튼 활성화.
				m_CheckButton.gameObject.SetActive(true);
				
				if( m_pMercenaryData.isJoin == true )
				{
					m_CheckButton.on();
				}
				else
				{
					m_CheckButton.off();
				}
			}
		}
		
		// 스킬 팝업 클릭 시 호출.
		public void onClickSkillPopup()
		{
			PopupMercenarySkillManager pPopup = PopupManager.instance.forcePopup( E_POPUP_TYPE.E_MERCENARY_SKILL_MANAGE ) as PopupMercenarySkillManager;
			pPopup.setData( m_pMercenaryData );
		}
		
		// 전투 전투.
		public void onChangeJoinMercenaryData( MercenaryData pData )
		{
			// The join check button is shown only for a mercenary with a level above 0, which
			// matches updateLevel.
			if( pData.Level > 0 )
			{
				m_CheckButton.gameObject.SetActive(true);
				m_CheckButton.join( pData.isJoin );
			}
			else
			{
				m_CheckButton.gameObject.SetActive(false);
			}
		}

		public void action( float fElapsed )
		{
			m_MercenaryButton.action( fElapsed );

			// 스턴 중이다...
			if( m_pMercenaryData.isStern == true )
			{
				// Rebuilt every frame from remainSternTime, so the countdown text follows the time
				// left.
				m_TfLevel.text = LocalizeManager.getInstance().getText("TEXT_STUN_TIMELEFT_LIST",new string[]{GameDataManager.getInstance().getRemainTime( m_pMercenaryData.remainSternTime ) });
			}
		}
		public void remove()
		{
			// The child widgets are released first; the null check covers a row removed before
			// setData ever ran.
			m_CheckButton.remove();
			m_MercenaryButton.remove();
			m_MercenaryAbilityList.remove();

			if( m_pMercenaryData != null )
			{
				m_pMercenaryData.onUpdatePrice -= onUpdatePrice;
				m_pMercenaryData.onUpdateAttack -= onUpdateAttack;
				m_pMercenaryData.onChangeJoinMercenaryData -= onChangeJoinMercenaryData;
				m_pMercenaryData.onLearnAbleMercenarySkill -= onLearnAbleMercenarySkill;
				m_pMercenaryData.onMercenaryStern -= onMercenaryStern;
			}
			// Removing a handler that was never added has no effect in C#, so both unsubscriptions
			// are made without checking.
			GameDataManager.getInstance().onUpdateGold -= onUpdatePrice;
			LocalizeManager.getInstance().onChangeLanguage -= onChangeLanguage;
			
			m_pMercenaryData = null;

			// Assigning null removes every handler on the event, not only onFinishEvent.
			m_LevelUpEffect.GetComponent<AnimationSingleEvent>().onNextStepEvent = null; 

			Destroy( this.gameObject );
		}
	}
}
