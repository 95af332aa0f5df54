/*
 * Owns every mercenary built from the table and a fixed nine-slot join list, and keeps several
 * cached values in sync. These are: the total DPS of leveled mercenaries, their total level, the
 * attack of leveled mercenaries that are neither joined nor in the stern state, ten ability
 * increases gathered from learned skills, and a tap DPS bonus built from them. Player actions and
 * events from elves, treasures, gold and combinations all feed into these recalculations, which
 * then fire onUpdateMercenaryManager or onUpdateMercenarySkill. init must run before
 * initDataBinding and initData, and remove undoes both.
 */
namespace com.alrivex.battlecat.data
{
	using UnityEngine;
	using System;
	using System.Collections.Generic;
	using com.alrivex.battlecat.message;
	using com.alrivex.battlecat.server;
	using com.alrivex.battlecat.popup;
	using com.alrivex.battlecat.sound;

	public class MercenaryDataManager
	{
		public onUpdateMercenaryManager onUpdateMercenaryManager;
		public onUpdateMercenaryManager onUpdateMercenarySkill;
		public onBuyMercenaryData onBuyMercenaryData;
		/// <summary>
		/// Slot indices run 0 to 8; -1 is written whenever a mercenary leaves a slot.
		/// </summary>
		private const int JOIN_COUNT = 9;
		/// <summary>
		/// Position equals table position, and the saved join layouts store positions in this list.
		/// </summary>
		private List<MercenaryData> m_pMercenaryList;
		/// <summary>
		/// Slots may be null; the same mercenary object is shared with m_pMercenaryList.
		/// </summary>
		private MercenaryData[] m_pJoinMercenaryList;
		private MercenaryCombineManager m_pMercenaryCombineManager;
		/// <summary>
		/// Selects which of the three saved layouts (0, 1 or 2) fills the join list.
		/// </summary>
		private int m_nJoinInventoryIndex;
		private double m_dWaitMercenaryAttack;							// 합쳐동료 공격력 제외. 일반 공격력
		/// <summary>
		/// Sum of Attack over the leading run of leveled mercenaries, clamped to double.MaxValue if
		/// it overflows or becomes NaN.
		/// </summary>
		private double m_dTotalMercenaryDps;
		private int m_nTotalLevel;
		private float[] m_pAbilityIncrease;								// 레벨 스킬 능력치 증가값
		private double m_dMercenaryAttackTapDpsAdd;						// 합성스킬 능력 치 증가 값
		private int m_nSternCount;										// 기절 카운트

		/// <summary>
		/// Increased when levelUpMercenary takes a mercenary to level 1.
		/// </summary>
		private int m_nOpenMercenaryCount;

		public MercenaryDataManager()
		{

		}

		/// <summary>
		/// Builds mercenaries in table order and gives each one a link to the previous one.
		/// setTotalDps, setTotalLevel, allSkillLearn and isAllLearnSkill stop at the first level-0
		/// entry, which assumes mercenaries are leveled in list order. Calling again does nothing
		/// once the list exists.
		/// </summary>
		public void init()
		{
			if(m_pMercenaryList != null)
				return;

			m_pJoinMercenaryList = new MercenaryData[JOIN_COUNT];
			m_pMercenaryCombineManager = new MercenaryCombineManager();
			m_pMercenaryCombineManager.init();
			MercenaryTable[] pMercenaryTableList = DataTableManager.getInstance().dataTable.Mercenary;
			m_pMercenaryList = new List<MercenaryData>();
			m_pAbilityIncrease = new float[10];
			for(int i=0; i<pMercenaryTableList.Length; i++)
			{
				MercenaryData pMercenaryData = new MercenaryData();
				pMercenaryData.setTable(pMercenaryTableList[i]);
				pMercenaryData.CharacterData = GameDataManager.getInstance().characterDataManager.getCharData(pMercenaryTableList[i].Resource_Name);
				if(i != 0)
				{
					pMercenaryData.setPreMercenaryData(m_pMercenaryList[i-1]);
				}
				m_pMercenaryList.Add(pMercenaryData);
				// Each mercenary reports its stern changes here so that the running count and the
				// waiting attack stay current.
				pMercenaryData.onMercenaryStern += onMercenaryStern;
			}
		}

		/// <summary>
		/// Needs init and the other managers to exist first; each call adds another subscription,
		/// and remove takes away one of each.
		/// </summary>
		public void initDataBinding()
		{
			GameDataManager.getInstance().elfDataManager.MercenaryAttackElf.onStartElfAbility += onUpdateElfData;						// 엘프 능력치 최초 시작시 이벤트
			GameDataManager.getInstance().elfDataManager.MercenaryAttackElf.onEndElfAbility += onUpdateElfData;							// 엘프 능력치 끝이 났을때 이벤트
			GameDataManager.getInstance().treasureDataManager.onUpdateMercenaryAssistTreasure += onUpdateMercenaryAssistTreasure;			// 동료 보조 유물 변화
			GameDataManager.getInstance().onUpdateGold += onUpdateGold;																		// 골드 변화
			MercenaryCombineManager.onUpdateMercenary += onUpdateMercenaryCombine;															// 동료 합체 능력치
		}

		/// <summary>
		/// Buff type 1 recomputes every attack and the totals, buff type 2 recomputes only the tap
		/// bonus, and any other value is ignored.
		/// </summary>
		private void onUpdateMercenaryCombine(int nBuffType) {
			if(nBuffType == 1) {				// 합성 동료 DPS
				setAllMercenaryAttack();
			}
			else if(nBuffType == 2) {
				setMercenaryAttackTapDpsAdd();
			}
		}

		/// <summary>
		/// Recomputes the cached waiting attack, total DPS and total level after loading; the
		/// ability increases are rebuilt separately by onMercenaryLearnSkill.
		/// </summary>
		public void initData()
		{
			onSetWaitMercenaryAttack();
			setTotalDps();
			setTotalLevel();
		}

		// 컨디션 검색.
		private void onUpdateGold()
		{
			// Refreshes the upgrade state of every leveled mercenary on any gold change, then
			// notifies listeners once.
			for(int i=0; i<m_pMercenaryList.Count; i++)
			{
				if(m_pMercenaryList[i].Level > 0)
				{
					m_pMercenaryList[i].onUpgradeState();
				}
			}

			if(onUpdateMercenaryManager != null) onUpdateMercenaryManager();
		}

		#region 동료 액션
		// 동료 레벨업 버튼 클릭
		public bool levelUpMercenary(MercenaryData pData)
		{
			// Affordability is checked against Price before anything changes, so a false return
			// has no side effects. At MAX_LEVEL the mercenary evolves, and skills are rebuilt
			// before levelUp runs.
			if(GameDataManager.getInstance().Gold < pData.Price) return false;

			// 최고 레벨이면 진화 시킴.
			if(pData.Level == DataDefine.MAX_LEVEL)
			{
				pData.evolveMercenary();
				onMercenaryLearnSkill();
			}

			// 강화
			pData.levelUp();
			// Level 1 right after levelUp is the buy case: the open count grows and a buy message
			// goes out instead of a level-up message.
			if(pData.Level == 1)
			{
				m_nOpenMercenaryCount++;
				MessageDispatcher.getInstance().dispatchMessage(null, null, E_MESSAGETYPE.E_MERCENARY_BUY);
			} else {
				MessageDispatcher.getInstance().dispatchMessage(null, null, E_MESSAGETYPE.E_MERCENARY_LEVEL_UP);
			}
			// One level counts as one unit of daily mission progress; the bulk methods below pass
			// 10, 100 or the returned count.
			GameDataManager.getInstance().dailyMissionDataManager.setMissionValue(E_DAILY_MISSION.E_MERCENARY_LEVEL_UP, 1);
			onUpgradeMercenaryData(pData);
			saveMercenaryData();
			return true;
		}

		// 동료 Open Skill.
		public void openSkill(MercenaryData pData)
		{
			// learnSkill only changes the mercenary, so the ability array is then rebuilt from
			// scratch.
			pData.learnSkill(false);
			onMercenaryLearnSkill();
			saveMercenaryData();

			MessageDispatcher.getInstance().dispatchMessage(null, null, E_MESSAGETYPE.E_MERCENARY_SKILL_OPEN);
			if(onUpdateMercenarySkill != null) onUpdateMercenarySkill();
		}

		// 동료 10 강 버튼 클릭
		public void levelUp10(MercenaryData pData)
		{
			pData.onceLevelUp10();
			GameDataManager.getInstance().dailyMissionDataManager.setMissionValue(E_DAILY_MISSION.E_MERCENARY_LEVEL_UP, 10);
			onUpgradeMercenaryData(pData);
			saveMercenaryData();
		}

		// 동료 100 강 버튼 클릭
		public void levelUp100(MercenaryData pData)
		{
			pData.onceLevelUp100();
			GameDataManager.getInstance().dailyMissionDataManager.setMissionValue(E_DAILY_MISSION.E_MERCENARY_LEVEL_UP, 100);
			onUpgradeMercenaryData(pData);
			saveMercenaryData();
		}

		// 동료 Max 강 버튼 클릭
		public void levelUpMax(MercenaryData pData)
		{
			// The count returned by onceLevelUpMax becomes the daily mission delta.
			int nLevelValue = pData.onceLevelUpMax();
			GameDataManager.getInstance().dailyMissionDataManager.setMissionValue(E_DAILY_MISSION.E_MERCENARY_LEVEL_UP, nLevelValue);
			onUpgradeMercenaryData(pData);
			saveMercenaryData();
		}

		// 동료 추가/제외하기 클릭
		public void joinMercenary(MercenaryData pData)
		{
			// Toggles membership: a joined mercenary leaves its slot, and any other takes the
			// first free slot or opens the manage popup.
			onCheckChangeJoin(pData);
			saveMercenaryData();
		}
		#endregion

		// 동료 보조 유물 변화
		private void onUpdateMercenaryAssistTreasure(TreasureData pData)
		{
			if(pData.Index == 15)	{	// 동료 공격력 증가
				setAllMercenaryAttack();
				setTotalDps();			// 동료 총 DPS 갱신
			}
			else if(pData.Index == 16) {	// 동료 강화비용 감소
				setAllMercenaryPrice();
			}
			else if(pData.Index == 17) {	// 동료 터치 공격 DPS 증가
				setMercenaryAttackTapDpsAdd();
			}
			else if(pData.Index == 18) {	// 몬스터 골드 증가
			}
			else if(pData.Index == 19) {	// 골드 보너스 몬스터 출현률 증가
			}
		}

		/// <summary>
		/// Tap bonus = total DPS × (ability slot 2 + treasure 17 value + combine damage) / 100.
		/// Example: total DPS 1000, slot 2 = 5, treasure 10, combine 20 gives 50 + 100 + 200 = 350.
		/// It reads m_dTotalMercenaryDps, so setTotalDps must run first, and the hero's tap damage
		/// is rebuilt afterwards.
		/// </summary>
		private void setMercenaryAttackTapDpsAdd()
		{
			float fValue2 = GameDataManager.getInstance().mercenaryDataManager.MercenaryCombineManager.TotalMercenaryDamage * 0.01f;
			m_dMercenaryAttackTapDpsAdd = 
				(m_dTotalMercenaryDps * (m_pAbilityIncrease[2] * 0.01))
					+ (m_dTotalMercenaryDps * (GameDataManager.getInstance().treasureDataManager.TreasureList[17].Value * 0.01f))
					+ (m_dTotalMercenaryDps * fValue2);

			if(double.IsInfinity(m_dMercenaryAttackTapDpsAdd) || double.IsNaN(m_dMercenaryAttackTapDpsAdd)) {
				m_dMercenaryAttackTapDpsAdd = double.MaxValue;
			}

			GameDataManager.getInstance().heroDataManager.setTapDamage();
			GameDataManager.getInstance().heroDataManager.updateHeroData();
		}

		// 동료 강화 비용 전체 갱신
		public void setAllMercenaryPrice()
		{
			for(int i=0; i<m_pMercenaryList.Count; i++)
			{
				if(m_pMercenaryList[i].Level > 0)
				{
					m_pMercenaryList[i].setPrice();
				}
			}
		}

		private void onUpdateElfData(ElfData pElfData)
		{
			setAllMercenaryAttack();
		}

		/// <summary>
		/// Refreshes every leveled mercenary's attack, then rebuilds total DPS and waiting attack
		/// from the new values before notifying.
		/// </summary>
		public void setAllMercenaryAttack() {
			for(int i=0; i<m_pMercenaryList.Count; i++)
			{
				if(m_pMercenaryList[i].Level > 0)
				{
					m_pMercenaryList[i].setAttack();
				}
			}

			setTotalDps();
			onSetWaitMercenaryAttack();

			if(onUpdateMercenaryManager != null) onUpdateMercenaryManager();
		}

		public void onUpgradeMercenaryData(MercenaryData pData) {
			// Level 1 with joinIndex -2 is the first-purchase case. It tries to take a free slot,
			// and only a successful join runs the combination check with its popup. The buy
			// callback and the tap damage refresh run either way.
			if(pData.Level == 1 && pData.joinIndex == -2) {
			
				if(joinMercenaryData(pData)) {
					checkCombine(true);
				}

				if(onBuyMercenaryData != null) onBuyMercenaryData();

				GameDataManager.getInstance().heroDataManager.setTapDamage();		// 터치 공격력 갱신.
			}

			onSetWaitMercenaryAttack();
			setTotalDps();
			setTotalLevel();
			
			if(onUpdateMercenaryManager != null) onUpdateMercenaryManager();
		}

		// 총 DPS 갱신
		public void setTotalDps()
		{
			// Stops at the first level-0 mercenary rather than skipping it: levels 3, 1, 0, 5 sum
			// only the first two. It also calls setAttack on each mercenary it counts.
			m_dTotalMercenaryDps = 0;
			for(int i=0; i<m_pMercenaryList.Count; i++)
			{
				if(m_pMercenaryList[i].Level > 0) {
					m_pMercenaryList[i].setAttack();
					m_dTotalMercenaryDps += m_pMercenaryList[i].Attack;
				}
				else break;
			}

			if(double.IsInfinity(m_dTotalMercenaryDps) || double.IsNaN(m_dTotalMercenaryDps)) {
				m_dTotalMercenaryDps = double.MaxValue;
			}
		}

		public void setTotalLevel()
		{
			// Same early stop as setTotalDps: levels 3, 1, 0, 5 give a total of 4.
			m_nTotalLevel = 0;
			for(int i=0; i<m_pMercenaryList.Count; i++)
			{
				if(m_pMercenaryList[i].Level > 0) {
					m_nTotalLevel += m_pMercenaryList[i].Level;
				}
				else break;
			}
		}

		/// <summary>
		/// Returns false when the layout is already active. Otherwise it empties every slot, marks
		/// those mercenaries as not joined, and refills the slots from the chosen saved array,
		/// where -1 means an empty slot. Valid indices are 0, 1 and 2, and each saved entry must be
		/// a position in m_pMercenaryList.
		/// </summary>
		public bool changeJoinInventory(int nInventoryIndex)
		{
			if(m_nJoinInventoryIndex == nInventoryIndex) return false;

			m_nJoinInventoryIndex = nInventoryIndex;
			for(int i=0; i<m_pJoinMercenaryList.Length; i++)
			{
				if (m_pJoinMercenaryList[i] == null) {
					continue;
				}
				m_pJoinMercenaryList[i].joinIndex = -1;
				m_pJoinMercenaryList[i].join(false);
				m_pJoinMercenaryList[i] = null;
			}

			int[] nJoinInventoryIndexList = null;
			if(m_nJoinInventoryIndex == 0) nJoinInventoryIndexList = LocalServer.getInstance().getLocalMercenary.EquipMercenary1;
			else if(m_nJoinInventoryIndex == 1) nJoinInventoryIndexList = LocalServer.getInstance().getLocalMercenary.EquipMercenary2;
			else if(m_nJoinInventoryIndex == 2) nJoinInventoryIndexList = LocalServer.getInstance().getLocalMercenary.EquipMercenary3;
			
			for(int i=0; i<nJoinInventoryIndexList.Length; i++)
			{
				if (nJoinInventoryIndexList[i] == -1) {
					continue;
				}
				m_pJoinMercenaryList[i] = m_pMercenaryList[nJoinInventoryIndexList[i]];
				m_pJoinMercenaryList[i].joinIndex = i;
				m_pJoinMercenaryList[i].join(true);
			}

			onSetWaitMercenaryAttack();
			saveMercenaryData();
			return true;
		}

		/// <summary>
		/// Puts the mercenary into the lowest empty slot and saves that slot. Finding the mercenary
		/// itself in a slot before any empty one counts as success with no change. When all nine
		/// slots hold others, joinIndex becomes -1, the manage popup opens with this mercenary, and
		/// the method returns false.
		/// </summary>
		private bool joinMercenaryData(MercenaryData pMercenaryData)
		{
			bool bEmptyJoin = false;
			for(int i=0; i<JOIN_COUNT; i++)
			{
				if(m_pJoinMercenaryList[i] == null)
				{
					m_pJoinMercenaryList[i] = pMercenaryData;
					pMercenaryData.joinIndex = i;
					pMercenaryData.join(true);
					bEmptyJoin = true;

					LocalServer.getInstance().saveJoinData(pMercenaryData.index, i);
					break;
				}
				else if(m_pJoinMercenaryList[i] == pMercenaryData)
				{
					bEmptyJoin = true;
					break;
				}
			}

			if(!bEmptyJoin)
			{
				pMercenaryData.joinIndex = -1;
				PopupMercenaryManage pPopup = PopupManager.instance.forcePopup(E_POPUP_TYPE.E_MERCENARY_MANAGE) as PopupMercenaryManage;		// Popup 키기
				pPopup.setData(pMercenaryData);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Moves the mercenary into nJoinIndex. If that slot is taken and the mover already has a
		/// slot, the occupant takes the mover's old slot. If the mover has no slot, the occupant is
		/// removed. If the target is empty, the mover's old slot is cleared. Nothing is saved here.
		/// </summary>
		public void changeJoinMercenaryData(MercenaryData pMercenaryData, int nJoinIndex)
		{
			int nMyIndex = pMercenaryData.joinIndex;
			MercenaryData pJoinMerceData = m_pJoinMercenaryList[nJoinIndex];

			if(pJoinMerceData != null && nMyIndex >= 0)
			{
				setJoinData(pJoinMerceData, nMyIndex);
			}
			else if(pJoinMerceData != null)
			{
				removeJoinData(pJoinMerceData);
			}
			else if(pJoinMerceData == null && nMyIndex >= 0)
			{
				m_pJoinMercenaryList[nMyIndex] = null;
			}

			setJoinData(pMercenaryData, nJoinIndex);
			onSetWaitMercenaryAttack();
		}

		public void setJoinData(MercenaryData pMercenaryData, int nJoinIndex)
		{
			m_pJoinMercenaryList[nJoinIndex] = pMercenaryData;
			pMercenaryData.joinIndex = nJoinIndex;
			pMercenaryData.join(true);
		}

		/// <summary>
		/// A joinIndex outside 0 to 8, including -1, only clears the join flag; otherwise the slot
		/// is emptied and the waiting attack recomputed.
		/// </summary>
		public void removeJoinData(MercenaryData pMercenaryData)
		{
			if(pMercenaryData.joinIndex < 0 || pMercenaryData.joinIndex >= JOIN_COUNT) {
				pMercenaryData.join(false);
				return;
			}

			m_pJoinMercenaryList[pMercenaryData.joinIndex] = null;
			pMercenaryData.joinIndex = -1;
			pMercenaryData.join(false);

			onSetWaitMercenaryAttack();
		}
		

		/// <summary>
		/// Any occupant is removed through onCheckChangeJoin, which saves its slot as empty, before
		/// the new owner is saved to the same slot.
		/// </summary>
		public void joinMercenaryData(MercenaryData pMercenaryData, int nJoinIndex)
		{

			// 원래 있던 자리에 동료가 있다면 그 동료의 동료 상태를 넣어준다. (자리교체)
			if(m_pJoinMercenaryList[nJoinIndex] != null)
			{
				onCheckChangeJoin(m_pJoinMercenaryList[nJoinIndex]);
			}
			
			// 바뀐 인덱스에 동료를 등록한다.
			m_pJoinMercenaryList[nJoinIndex] = pMercenaryData;
			pMercenaryData.joinIndex = nJoinIndex;
			pMercenaryData.join(true);

			LocalServer.getInstance().saveJoinData(pMercenaryData.index, nJoinIndex);

			onSetWaitMercenaryAttack();
		}

		// 동료 추가/제외하기
		public void onCheckChangeJoin(MercenaryData pMercenaryData)
		{
			// 참가 동료라면 지워준다. 참가 동료가 아니라면 지정된 곳으로 넣어준다.
			if(pMercenaryData.isJoin)
			{
				// The slot is saved as -1 before joinIndex is reset, because the save needs the
				// old slot number.
				m_pJoinMercenaryList[pMercenaryData.joinIndex] = null;

				LocalServer.getInstance().saveJoinData(-1, pMercenaryData.joinIndex);
				pMercenaryData.joinIndex = -1;
				pMercenaryData.join(false);
			}
			else
			{
				joinMercenaryData(pMercenaryData);
			}
			onSetWaitMercenaryAttack();
		}

		// 동료 조합 체크
		public void checkCombine(bool bViewPopup)
		{
			// Passes the whole join array, null slots included, and forwards the popup flag.
			m_pMercenaryCombineManager.checkCombineData(m_pJoinMercenaryList, bViewPopup);
		}

		private void onSetWaitMercenaryAttack()
		{
			// Counts only leveled mercenaries that are outside the join list and not in the stern
			// state, and scans the whole list without stopping at level 0. Example: attacks 100
			// (joined), 50 and 30 (stern) give 50.
			m_dWaitMercenaryAttack = 0;
			for(int i=0; i<m_pMercenaryList.Count; i++)
			{
				if(m_pMercenaryList[i].Level > 0
				   && !m_pMercenaryList[i].isJoin
				   && !m_pMercenaryList[i].isStern)
				{
					m_dWaitMercenaryAttack += m_pMercenaryList[i].Attack;
				}
			}
		}

		#region 동료 스킬 컨트롤 :: 4강부터 스킬 가능하다. 4강이면 0 번 스킬 불가능, 5강이면 0번 스킬 가능, 6강이면 1번 스킬 가능 7강이면 2번 스킬 가능 8강이면 3번 스킬 가능 9강이면 4번 스킬 가능
		public void onMercenaryLearnSkill()		// 동료 스킬 배움
		{
			// 스킬 능력치 0으로 셋팅
			for(int i=0; i<10; i++)
			{
				// Rebuilt from zero each time so that repeated calls never count a skill twice.
				m_pAbilityIncrease[i] = 0;
			}

			for(int i=0; i<m_pMercenaryList.Count; i++)
			{
				if(m_pMercenaryList[i].Level > 0) {
					// Learned skills are LevelAbility entries 0 through openSkillIndex, and each
					// entry names one of the ten ability slots; an openSkillIndex of -1 adds
					// nothing.
					for(int j=0; j<m_pMercenaryList[i].openSkillIndex+1; j++)			// 스킬 배우는 횟수는 넘어가면 안된다
					{
						int nAbilityIndex = m_pMercenaryList[i].LevelAbility[j];		// 스킬 Index
						
						if(m_pMercenaryList[i].isEvolve)			// 진화 된 동료는 스킬 적용이 10배
						{
							m_pAbilityIncrease[nAbilityIndex] += m_pMercenaryList[i].getAbilityIncrease(nAbilityIndex) * 10f;
						}
						else
						{
							m_pAbilityIncrease[nAbilityIndex] += m_pMercenaryList[i].getAbilityIncrease(nAbilityIndex);
						}
					}
				}
			}

			// Total DPS is refreshed before the tap bonus because the bonus multiplies it.
			setTotalDps();
			setMercenaryAttackTapDpsAdd();

			for(int i=0; i<m_pMercenaryList.Count; i++) {
				if(m_pMercenaryList[i].Level > 0) {
					// Slot 7 is pushed to every leveled mercenary as an all-DPS increase.
					m_pMercenaryList[i].setAllMercenaryDpsIncrease(m_pAbilityIncrease[7]);
				}
			}

			if(onUpdateMercenarySkill != null) onUpdateMercenarySkill();							// 스킬 리스트 갱신.

		}

		// 어벤져스 스킬 사용.
		public void setSkillIncrease(float fValue)
		{
			fValue += GameDataManager.getInstance().treasureDataManager.TreasureList[5].Value;		// 스킬 유적 추가
			// Treasure 5 is added to fValue once before the loop, so every leveled mercenary gets
			// the same combined increase until endSkillIncrease.
			for(int i=0; i<m_pMercenaryList.Count; i++) {		// 전체 동료 보너스
				if(m_pMercenaryList[i].Level > 0) {
					m_pMercenaryList[i].setSkillIncrease(fValue);
				}
			}

			setTotalDps();

			if(onUpdateMercenaryManager != null) onUpdateMercenaryManager();
		}
		// 어벤져스 스킬 종료.
		public void endSkillIncrease()
		{
			for(int i=0; i<m_pMercenaryList.Count; i++) {		// 전체 동료 보너스
				if(m_pMercenaryList[i].Level > 0) {
					m_pMercenaryList[i].endSkillIncrease();
				}
			}

			setTotalDps();

			if(onUpdateMercenaryManager != null) onUpdateMercenaryManager();
		}
		#endregion

		public float getHeroTapDpsIncreaseRate()
		{
			float fValue = 0f;
			return fValue;
		}

		public void saveMercenaryData()
		{
			// Saves base data along with the mercenaries, locally only.
			LocalServer.getInstance().saveBaseData();
			LocalServer.getInstance().saveMercenaryData();
		}

		// 동료 스킬 전부오픈(무료)
		public void allSkillLearn()
		{
			// State 2 marks a mercenary with a skill ready to open. Each such mercenary opens all
			// its skills at once, and one sound plays if any did. Abilities are rebuilt and saved
			// even when nothing changed.
			bool bLearnSkill = false;
			for(int i=0; i<m_pMercenaryList.Count; i++)
			{
				if(m_pMercenaryList[i].Level == 0) break;	// 동료가 for문은 순서대로 열리기 때문에 처음 동료 레벨이 0이면 끝내도록 한다..
				if(m_pMercenaryList[i].learnSkillState() == 2)		// 스킬 열 수 있음
				{
					m_pMercenaryList[i].allLearnSkill();
					bLearnSkill = true;
				}
			}

			if(bLearnSkill)
			{
				SoundManager.instance.PlayEffect(E_SOUND_EFFECT.E_EFFECT_07);
			}

			onMercenaryLearnSkill();
			saveMercenaryData();
		}

		// 동료 중 스킬 열기가 가능한게 하나라도 있는지.
		public bool isAllLearnSkill
		{
			get
			{
				// Returns false at the first level-0 mercenary, so mercenaries after it are never
				// checked.
				for(int i=0; i<m_pMercenaryList.Count; i++)
				{
					if(m_pMercenaryList[i].Level <= 0) return false;
					if(m_pMercenaryList[i].learnSkillState() == 2)		// 스킬 열 수 있음
					{
						return true;
					}
				}
				return false;
			}
		}

		#region Debug / 부활...

		/// <summary>
		/// Returns every leveled mercenary to level 1, unevolved, with openSkillIndex -1. It runs
		/// the upgrade path for each one, which recomputes the totals, and rebuilds skills once at
		/// the end.
		/// </summary>
		public void Resurrection() {
			for(int i=0; i<m_pMercenaryList.Count; i++) {
				if (m_pMercenaryList[i].Level > 0) {
					m_pMercenaryList[i].Level = 1;
					m_pMercenaryList[i].isEvolve = false;
					m_pMercenaryList[i].openSkillIndex = -1;
					m_pMercenaryList[i].openSkill();
					m_pMercenaryList[i].resetSkillState();
					onUpgradeMercenaryData(m_pMercenaryList[i]);
				}
			}
			onMercenaryLearnSkill();
		}
		#endregion

		#region 동료 기절
		public void mercenaryStern()
		{
			// Tries random slots until one holds a joined mercenary not already in the stern
			// state, giving up after 100 misses, so an empty or fully affected join list changes
			// nothing. Only a successful pick saves.
			int nCount = 0;
			MercenaryData pMercenaryData = null;
			while(true)
			{
				int nRandom = UnityEngine.Random.Range(0, JOIN_COUNT);
				if(m_pJoinMercenaryList[nRandom] != null && !m_pJoinMercenaryList[nRandom].isStern)
				{
					pMercenaryData = m_pJoinMercenaryList[nRandom];
					m_pJoinMercenaryList[nRandom].startStern();
					break;
				}
				nCount++;
				if(nCount >= 100) break;
			}

			if(pMercenaryData != null)
			{
				saveMercenaryData();
			}
		}

		/// <summary>
		/// Recounts from scratch, replacing the running count that onMercenaryStern adjusts by one
		/// at a time.
		/// </summary>
		public void checkSternCount()
		{
			// 기절 개수 체크
			m_nSternCount = 0;
			for(int i=0; i<m_pMercenaryList.Count; i++)
			{
				if(m_pMercenaryList[i].Level > 0 && m_pMercenaryList[i].isStern)
				{
					m_nSternCount++;
				}
			}
		}

		/// <summary>
		/// The count moves by one per event, and the waiting attack is recomputed because
		/// mercenaries in the stern state are left out of it.
		/// </summary>
		private void onMercenaryStern(bool bStern)
		{
			if(bStern)
			{				// 기절 시킬때
				m_nSternCount++;
			}
			else
			{				// 기절 풀릴때
				m_nSternCount--;
			}

			onSetWaitMercenaryAttack();
		}
		#endregion

		public void update(float fElapsed)
		{
			// Advances the stern state of leveled mercenaries by fElapsed; level-0 ones are
			// skipped.
			for (int i=0; i<m_pMercenaryList.Count; i++) {
				if (m_pMercenaryList[i].Level > 0){
					m_pMercenaryList[i].updateStern(fElapsed);
				}

			}
		}
		

		#region 동료에게 받는 능력치 정보
		/// <summary>
		/// Slots of the array that onMercenaryLearnSkill fills: 0 tap DPS, 3 critical chance, 4
		/// critical damage, 5 monster gold, 6 boss damage, 8 and 9 gold monster. Slot 2 feeds the
		/// tap bonus and slot 7 the all-DPS increase.
		/// </summary>
		public float TapDpsIncrease
		{
			get { return m_pAbilityIncrease[0]; }
		}

		public double MercenaryAttackTapDpsAdd {
			get { return m_dMercenaryAttackTapDpsAdd; }
		}

		public float CriticalProbabilityIncrease
		{
			get { return m_pAbilityIncrease[3]; }
		}

		public float CriticalDamageIncrease
		{
			get { return m_pAbilityIncrease[4]; }
		}

		public float MonsterDropGoldIncrease
		{
			get { return m_pAbilityIncrease[5]; }
		}

		public float BossDamageIncrease
		{
			get { return m_pAbilityIncrease[6]; }
		}

		public float GoldMonsterAppearRateIncrease
		{
			get { return m_pAbilityIncrease[8]; }
		}

		public float GoldMonsterDropGoldIncrease
		{
			get { return m_pAbilityIncrease[9]; }
		}
		#endregion

		public double TotalMercenaryDps
		{
			get { return m_dTotalMercenaryDps; }
		}

		public int TotalLevel
		{
			get { return m_nTotalLevel; }
		}

		public List<MercenaryData> MercenaryList
		{
			get { return m_pMercenaryList; }
		}

		/// <summary>
		/// Returns the live array, so writes through it bypass joinIndex bookkeeping and saving.
		/// </summary>
		public MercenaryData[] JoinList
		{
			get { return m_pJoinMercenaryList; }
		}

		public double WaitMercenaryAttack
		{
			get { return m_dWaitMercenaryAttack; } 
		}

		/// <summary>
		/// Setting this directly skips the slot rebuild, and a later changeJoinInventory with the
		/// same index then returns false.
		/// </summary>
		public int JoinInventoryIndex
		{
			get { return m_nJoinInventoryIndex; }
			set { m_nJoinInventoryIndex = value; }
		}

		public int OpenMercenaryCount {
			get{ return m_nOpenMercenaryCount; }
			set{ m_nOpenMercenaryCount = value; }
		}

		public MercenaryCombineManager MercenaryCombineManager
		{
			get { return m_pMercenaryCombineManager; }
		}

		#region Share Methods
		public void remove()
		{
			// Clears callbacks and removes the initDataBinding subscriptions before releasing
			// mercenaries; the list ends up null so init can build it again.
			onUpdateMercenaryManager = null;
			onUpdateMercenarySkill = null;
			onBuyMercenaryData = null;

			GameDataManager.getInstance().elfDataManager.MercenaryAttackElf.onStartElfAbility -= onUpdateElfData;
			GameDataManager.getInstance().elfDataManager.MercenaryAttackElf.onEndElfAbility -= onUpdateElfData;
			GameDataManager.getInstance().treasureDataManager.onUpdateMercenaryAssistTreasure -= onUpdateMercenaryAssistTreasure;
			GameDataManager.getInstance().onUpdateGold -= onUpdateGold;
			MercenaryCombineManager.onUpdateMercenary -= onUpdateMercenaryCombine;
			
			if(m_pMercenaryList != null)
			{
				for(int i=0; i<m_pMercenaryList.Count;i++)
				{
					if(m_pMercenaryList[i] != null)
					{
						m_pMercenaryList[i].remove();
					}
				}
				m_pMercenaryList.Clear();
				m_pMercenaryList = null;
			}
			
			if(m_pJoinMercenaryList != null) {
				for(int i=0; i<m_pJoinMercenaryList.Length; i++)
				{
					if(m_pJoinMercenaryList[i] != null) {
						m_pJoinMercenaryList[i].remove();
						m_pJoinMercenaryList[i] = null;
					}
				}
				m_pJoinMercenaryList = null;
			}
			
			m_pAbilityIncrease = null;
			
			if(m_pMercenaryCombineManager != null) {
				m_pMercenaryCombineManager.remove();
				m_pMercenaryCombineManager = null;
			}
		}
		#endregion
	}
}
