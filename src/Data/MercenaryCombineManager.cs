/*
 * Loads combination definitions from the data table, tests the battle formation against each one,
 * and keeps the reward bonuses that the currently matched combinations give. The formation slots
 * are laid out three per row. init builds a table of check functions indexed by CombineType and
 * sorts the row and column combinations by Grade into hint groups, so it must run before any other
 * call. checkCombineData is the main path: it marks newly matched combinations as open, queues
 * success popups, replaces the active list and re-sums the bonuses, calling the hero or mercenary
 * listener when a total changes. The hint methods score a guessed lineup against a hidden
 * combination as strikes, balls and outs, and setCombineLocalData restores saved open flags.
 */
using System;
using System.Collections.Generic;
using System.Text;
using com.alrivex.battlecat.server;
using com.alrivex.battlecat.popup;

namespace com.alrivex.battlecat.data
{
	public class MercenaryCombineManager
	{	
		// 전체 조합 업데이트 리스너 - 영웅
		public onUpdateMercenaryCombine onUpdateHero;
		// 전체 조합 업데이트 리스너 - 용병
		public onUpdateMercenaryCombine onUpdateMercenary;
		
		// 조합 조건 체크 함수
		public delegate bool checkCombine(MercenaryData[] pJoinList, int nCombineValue, int[] pCombineList);
		// 조합 체크 함수 리스트
		MercenaryCombineManager.checkCombine[] m_pCheckFunction;

		// 전체 조합 목록
		List<MercenaryCombineData> m_pDataList;
		// 실제 오픈된 조합 목록
		List<MercenaryCombineData> m_pActiveCombineList;
		// 조합 힌트 목록
		Dictionary<E_COMBINE_TYPE, List<MercenaryCombineData>> m_pCombineHelperList;

		// 조합 탭 증가율
		float m_fTapIncrease;
		// 조합 용병 증가율
		float m_fMercenaryIncrease;
		// 조합 용병 전체 증가율
		float m_fTotalMercenaryDamage;
		// 조합 이동 속도
		float m_fMoveSpeed;
		// 조합 보스 골드 증가량
		float m_fBossGoldIncrease;
		// 조합 몬스터 골드 증가량
		float m_fMonsterGoldIncrease;

		// 발견한 조합 카운트
		int m_nOpenCount;
		// 조합 힌트 비교값
		int m_nCombineHintScore;
		// 조합 힌트가 제공될 수
		int m_nHintCount = 5;
		
		/// <summary>
		/// Does no setup, so init must be called before checkCombineData, the hint methods or the
		/// list properties; the lists and check functions stay null until then.
		/// </summary>
		public MercenaryCombineManager() {
		}
		
		public void init() {
			// 조합 체크함수 초기화
			m_pCheckFunction = new MercenaryCombineManager.checkCombine[7];
			// The array position is the CombineType value from the table, because checkCombineData
			// dispatches with m_pCheckFunction[CombineType]; types run from 0 to 6 and must keep
			// this order.
			m_pCheckFunction[0] = new MercenaryCombineManager.checkCombine(checkLevel);
			m_pCheckFunction[1] = new MercenaryCombineManager.checkCombine(checkLevelTotal);
			m_pCheckFunction[2] = new MercenaryCombineManager.checkCombine(checkLevelHorizontalIndex);
			m_pCheckFunction[3] = new MercenaryCombineManager.checkCombine(checkLevelVerticalIndex);
			m_pCheckFunction[4] = new MercenaryCombineManager.checkCombine(checkHorizontalIndex);
			m_pCheckFunction[5] = new MercenaryCombineManager.checkCombine(checkVerticalIndex);
			m_pCheckFunction[6] = new MercenaryCombineManager.checkCombine(checkVerticalTotalIndex);
			// 조합 데이터리스트 초기화
			m_pDataList = new List<MercenaryCombineData>();
			// 조합 힌트 함수 초기화
			m_pCombineHelperList = new Dictionary<E_COMBINE_TYPE, List<MercenaryCombineData>>();

			// 전투 진형 조합 체크 데이터 가져오기
			MercenaryCombineTable[] pCombinationTableList = DataTableManager.getInstance().dataTable.MercenaryCombine;
			for (int n = 0; n < pCombinationTableList.Length; n++) {
				MercenaryCombineData pCombinationData = new MercenaryCombineData();
				// 조합 결과 테이블 가져오기
				CombineAbilityTable combineTable = DataTableManager.getInstance().dataTable.CombineAbility[pCombinationTableList[n].RewardType];
				// The ability row is picked by the combination's RewardType, so RewardType also
				// serves as an index into the CombineAbility table.
				pCombinationData.setTable(pCombinationTableList[n], combineTable);
				m_pDataList.Add(pCombinationData);
				// 조합 힌트 데이터 추가하기
				addCombineHelperData(pCombinationData);
			}
			// 현재 조합 데이터에서 조합 성공 데이터만 가지고 있는 리스트 초기화
			m_pActiveCombineList = new List<MercenaryCombineData>();
			// 조합 힌트 순서 초기화
			m_pCombineHelperList[E_COMBINE_TYPE.E_HORIZON_0].Sort(CompareClass);
			// Each hint group is ordered by ascending Grade, so
			// getMercenaryCombineHintDataToSequence hands out the lowest-grade unopened
			// combination first; List.Sort is not stable, so the order among equal grades is not
			// fixed.
			m_pCombineHelperList[E_COMBINE_TYPE.E_HORIZON_1].Sort(CompareClass);
			m_pCombineHelperList[E_COMBINE_TYPE.E_HORIZON_2].Sort(CompareClass);
			m_pCombineHelperList[E_COMBINE_TYPE.E_VERTICAL_0].Sort(CompareClass);
			m_pCombineHelperList[E_COMBINE_TYPE.E_VERTICAL_1].Sort(CompareClass);
			m_pCombineHelperList[E_COMBINE_TYPE.E_VERTICAL_2].Sort(CompareClass);
		}

		// 조합 힌트를 가져온다
		// 스트라이크 볼 아웃 판정
		public string getCombineDataHintToNumberBaseballGame(E_COMBINE_TYPE eCombineType, int[] pMercennaryIndex)
		{
			// Example: a guess of {5, 7, -1} against a hint whose CombineList is {0, 5, 9, 7}
			// scores 10 for 5 in its own position and 1 for 7 in another, so the score is 11 and
			// the text reads one strike, one ball and one out.
			int nStrikeCount = 0;
			int nBallCount = 0;
			int nOutCount = 0;
			// The score is zeroed here because the sequence lookup adds to the field instead of
			// assigning it.
			m_nCombineHintScore = 0;
			
			MercenaryCombineData pHintData = getMercenaryCombineHintDataToSequence(eCombineType, pMercennaryIndex);
			// A zero score covers an empty hint group, a group whose combinations are all open,
			// and a guess with no matching mercenary; each of these gives three outs.
			if(m_nCombineHintScore == 0)
			{
				nOutCount = 3;
			}
			else
			{
				// The tens digit counts strikes and the ones digit counts balls, and outs are what
				// remains of three.
				nStrikeCount = m_nCombineHintScore / 10;
				nBallCount = m_nCombineHintScore % 10;
				// 10개 들어가잇는 볼을 0개로 처리한다
				if(nBallCount == 10) nBallCount = 0;
				nOutCount = 3 - (nStrikeCount + nBallCount);
			}

			// Parts with a zero count are left out, so a full match reads only as three strikes.
			StringBuilder strbuild = new StringBuilder();
			if(nStrikeCount > 0)
			{
				strbuild.Append(nStrikeCount.ToString()).Append("스트라이 ");
			}
			if(nBallCount > 0)
			{
				strbuild.Append(nBallCount.ToString()).Append("볼 ");
			}

			if(nOutCount > 0)
			{
				strbuild.Append(nOutCount.ToString()).Append("아웃");
			}

			return strbuild.ToString();
		}

		/// <summary>
		/// Scans every combination in the group, opened or not, and keeps the one with the highest
		/// summed score. Ties keep the earlier entry, and when nothing scores above zero it returns
		/// null with a score of 0. The winning score is left in m_nCombineHintScore for the caller
		/// to split into strikes and balls.
		/// </summary>
		MercenaryCombineData getMercenaryCombineHintDataToScore(E_COMBINE_TYPE eCombineType, int[] pMercennaryIndex)
		{
			if(m_pCombineHelperList[eCombineType].Count == 0) return null;
			
			int nMatchCount = 0;
			MercenaryCombineData pFindData = null;
			MercenaryCombineData pCheckData = null;
			for(int h = 0; h < m_pCombineHelperList[eCombineType].Count; h ++)
			{
				// 조합 힌트 배열에서 하나씩 가져온다
				 pCheckData = m_pCombineHelperList[eCombineType][h];
				 int nScore = 0;
				// 조합을 구성하고 있는 용병 갯수만큼 돌리면서
				for(int i = 0; i < pMercennaryIndex.Length; i ++)
				{
					if(pMercennaryIndex[i] != -1)
					{
						nScore += checkCombineToBaseNumber(pMercennaryIndex[i], pCheckData.CombineList, i);
					}
				}
				
				if(nScore > nMatchCount)
				{
					nMatchCount = nScore;
					pFindData = pCheckData;
				}
			}
			// 몇개가 일치하는지 수치값을 가지고 있는다
			// 10의 자릿수는 스트라이크 1의 자릿수는 볼 판정을 할 수 있다
			m_nCombineHintScore = nMatchCount;
			return pFindData;
		}
		
		/// <summary>
		/// Compares one guessed mercenary at guess position nIndex with the three mercenaries in
		/// CombineList[1..3]. It returns 10 when the mercenary is found at the same position, 1
		/// when it is found at another position, and 0 when it is absent. The first match ends the
		/// loop, so a mercenary listed twice in a combination counts only once.
		/// </summary>
		int checkCombineToBaseNumber(int nMerenaryIndex, int[] pCombineList, int nIndex)
		{
			for (int n = 0; n < 3; n++)
			{
				int nTargetMercenary = pCombineList[n + 1];
				if (nMerenaryIndex == nTargetMercenary && n == nIndex)
				{
					return 10;
				}
				else if (nMerenaryIndex == nTargetMercenary && n != nIndex)
				{
					return 1;
				}
			}
			return 0;
		}
		
		// 기존 스코어방식을 폐기처리함
		// 등급 순으로 정렬된 목록에서 오픈되지 않은 첫 조합을 힌트로 사용
		MercenaryCombineData getMercenaryCombineHintDataToSequence(E_COMBINE_TYPE eCombineType, int[] pMercennaryIndex)
		{
			// An empty group yields null and leaves the score at 0.
			if(m_pCombineHelperList[eCombineType].Count == 0) return null;
			
			MercenaryCombineData pFindData = null;
			
			// Because the group is sorted by Grade, the first unopened entry is the lowest-grade
			// combination still hidden, and only that entry is scored and returned. If every entry
			// is open, the loop ends without scoring and returns the last entry in the group.
			for (int i = 0; i < m_pCombineHelperList[eCombineType].Count; i++)
			{
				pFindData = m_pCombineHelperList[eCombineType][i];
				//오픈되지 않은 조합중,
				if(pFindData.isOpen) continue;
				//조합을 구성하고 있는 용병 갯수만큼 돌리면서 점수를 더한다
				for (int j = 0; j < pMercennaryIndex.Length; j ++)
				{
					if(pMercennaryIndex[j] != -1)
					{
						m_nCombineHintScore += checkCombineToBaseNumber(pMercennaryIndex[j], pFindData.CombineList, j);
					}
				}
				
				return pFindData;
			}
			
			return pFindData;
		}

		/// <summary>
		/// Orders by ascending Grade; equal grades compare as 0.
		/// </summary>
		int CompareClass(MercenaryCombineData pMercenaryCombineData1, MercenaryCombineData pMercenaryCombineData2)
		{
			if(pMercenaryCombineData1.Grade > pMercenaryCombineData2.Grade) return 1;
			if(pMercenaryCombineData1.Grade < pMercenaryCombineData2.Grade) return -1;
			return 0;
		}
		
		/// <summary>
		/// Only type 4 combinations (three slots in a row) and type 5 combinations (three slots in
		/// a column) get hint groups. CombineList[0] is the starting slot: 0, 3 or 6 for rows, and
		/// 0, 1 or 2 for columns.
		/// </summary>
		void addCombineHelperData(MercenaryCombineData pCombineData)
		{
			// 가로 0 1 2 세로 0 1 2 타입으로 나누어 넣는다
			int nType = pCombineData.CombineType;
			int nValue = pCombineData.CombineValue;
			int[] pListInfo = pCombineData.CombineList;

			// A type 4 or 5 entry whose start slot is not one of the listed values falls through
			// to this default and lands in the first row group.
			E_COMBINE_TYPE eCombineType = E_COMBINE_TYPE.E_HORIZON_0;
			if(nType == 4)
			{
				// 가로 인덱스 0 1 2
				if(pListInfo[0] == 0) eCombineType = E_COMBINE_TYPE.E_HORIZON_0;
				else if(pListInfo[0] == 3) eCombineType = E_COMBINE_TYPE.E_HORIZON_1;
				else if(pListInfo[0] == 6) eCombineType = E_COMBINE_TYPE.E_HORIZON_2;
			}
			else if(nType == 5)
			{
				// 세로 인덱스 0 1 2
				if(pListInfo[0] == 0) eCombineType = E_COMBINE_TYPE.E_VERTICAL_0;
				else if(pListInfo[0] == 1) eCombineType = E_COMBINE_TYPE.E_VERTICAL_1;
				else if(pListInfo[0] == 2) eCombineType = E_COMBINE_TYPE.E_VERTICAL_2;
			}
			else
			{
				// Level-based and full-formation combinations get no hints.
				return;
			}
			
			// 바로 넣어버리자
			if(m_pCombineHelperList.ContainsKey(eCombineType) == false)
				m_pCombineHelperList[eCombineType] = new List<MercenaryCombineData>();
			
			m_pCombineHelperList[eCombineType].Add(pCombineData);
		}
		
		// 용병 조합 체크함수

		public void checkCombineData(MercenaryData[] pJoinList, bool bViewPopup) {
			// bActive records whether any combination opened for the first time during this pass,
			// and it drives the save below.
			bool bActive = false;
			List<MercenaryCombineData> pCombineDataList = new List<MercenaryCombineData>();
			for (int n = 0; n < m_pDataList.Count; n++) {
				int nCombineType = m_pDataList[n].CombineType;
				int nCombineValue = m_pDataList[n].CombineValue;
				int[] pCombineList = m_pDataList[n].CombineList;
				// Each definition is tested with the check function at its CombineType index. A
				// combination stays open once set, but only the ones matched now go into the new
				// active list.
				bool bResult = m_pCheckFunction[nCombineType](pJoinList, nCombineValue, pCombineList);
				if (bResult) {
					if (m_pDataList[n].isOpen == false) {
						m_pDataList[n].isOpen = true;
						// The count rises once per combination, because the isOpen guard keeps
						// repeat matches from counting again.
						m_nOpenCount++;
						bActive = true;
					}
					pCombineDataList.Add(m_pDataList[n]);
				}
			}
			if (bActive && bViewPopup) {
				// A pass with bViewPopup false marks combinations open in memory without calling
				// saveCombineData.
				LocalServer.getInstance().saveCombineData();
			}
			// 여기에 새로 열린 녀석이 있는지 체크해서 팝업을 한번만 띄우자
			if (bViewPopup) {
				for (int n = 0; n < pCombineDataList.Count; n++) {
					// A popup is queued only for a combination that was not in the previous pass's
					// active list and still has isNew set, so keeping the same formation does not
					// repeat the popup.
					bool addPopup = true;
					for (int m = 0; m < m_pActiveCombineList.Count; m++) {
						// 현재 진형의 리스트에 새로열린 녀석이 들어있으면
						if (m_pActiveCombineList[m] == pCombineDataList[n]) {
							// 팝업을 띄우지 않는다
							addPopup = false;
						}
					}
					if (addPopup && pCombineDataList[n].isNew) {
						CombineSuccessPopupData pCombineSuccessPopupData = new CombineSuccessPopupData();
						pCombineSuccessPopupData.mercenaryCombineData = pCombineDataList[n];
						PopupManager.instance.addPopupInsert(E_POPUP_TYPE.E_COMBINE_SUCCESS, pCombineSuccessPopupData, 0);
					}
				}
				m_pActiveCombineList = pCombineDataList;
			}
			// The active list is replaced on every call, whether or not popups are shown, so the
			// next pass compares against the current matches.
			m_pActiveCombineList = pCombineDataList;
			
			// 조합 효과 합산 계산
			float tapIncrease = 0;
			float mercenaryIncrease = 0;
			float totalMercenaryDamage = 0;
			float moveSpeed = 0;
			float bossGoldIncrease = 0;
			float monsterGoldIncrease = 0;
			// Bonuses are summed per RewardType from the current matches only; types 0 to 5 are
			// used and any other type adds nothing. Example: two active combinations of RewardType
			// 0 worth 5 and 10 give a tap increase of 15.
			for (int n = 0; n < m_pActiveCombineList.Count; n++) {
				if (m_pActiveCombineList[n].RewardType == 0) { //탭 DPS 증가
					tapIncrease += m_pActiveCombineList[n].RewardValue;
				} else if (m_pActiveCombineList[n].RewardType == 1) { //용병 증가
					mercenaryIncrease += m_pActiveCombineList[n].RewardValue;
				} else if (m_pActiveCombineList[n].RewardType == 2) { //전체 용병 % 증가
					totalMercenaryDamage += m_pActiveCombineList[n].RewardValue;
				} else if (m_pActiveCombineList[n].RewardType == 3) { //이동 속도 %증가
					moveSpeed += m_pActiveCombineList[n].RewardValue;
				} else if (m_pActiveCombineList[n].RewardType == 4) { //보스 골드 증가
					bossGoldIncrease += m_pActiveCombineList[n].RewardValue;
				} else if (m_pActiveCombineList[n].RewardType == 5) { //일반 몬스터 골드 증가
					monsterGoldIncrease += m_pActiveCombineList[n].RewardValue;
				}
			}
			// The gold bonuses are stored without calling any listener, and readers get them
			// through the properties.
			m_fBossGoldIncrease = bossGoldIncrease;
			m_fMonsterGoldIncrease = monsterGoldIncrease;
			// 영웅
			if (m_fTapIncrease != tapIncrease) {
				m_fTapIncrease = tapIncrease;
				if (onUpdateHero != null) onUpdateHero(0);
			}
			// 용병 수
			if (m_fMercenaryIncrease != mercenaryIncrease) {
				m_fMercenaryIncrease = mercenaryIncrease;
				if (onUpdateMercenary != null) onUpdateMercenary(1);
			}
			// 전체 용병 능력 증가
			if (m_fTotalMercenaryDamage != totalMercenaryDamage) {
				m_fTotalMercenaryDamage = totalMercenaryDamage;
				if (onUpdateMercenary != null) onUpdateMercenary(2);
			}
			// 이동 속도
			if (m_fMoveSpeed != moveSpeed) {
				m_fMoveSpeed = moveSpeed;
				if (onUpdateHero != null) onUpdateHero(3);
			}
		}

		/// <summary>
		/// Returns early for a null or unjoined mercenary, or when nothing is active. Otherwise it
		/// collects active combinations of types 0, 1 and 6 unconditionally, and the other types
		/// only when the mercenary's index appears in CombineList[1..3]; a combination that names
		/// the same index twice is added twice.
		/// </summary>
		void checkSelectDataActiveCombineList(MercenaryData pSelectData) {
			if (pSelectData == null) return;
			if (pSelectData.isJoin == false) return;
			if (m_pActiveCombineList.Count == 0) return;
			
			List<MercenaryCombineData> pActiveCombineDataList = new List<MercenaryCombineData>();
			// 조합 성공한 리스트 순회
			for (int n = 0; n < m_pActiveCombineList.Count; n++) {
				if (m_pActiveCombineList[n].CombineType == 0 || m_pActiveCombineList[n].CombineType == 1 || m_pActiveCombineList[n].CombineType == 6) {
					pActiveCombineDataList.Add(m_pActiveCombineList[n]);
				} else {
					for (int m = 0; m < 3; m++) {
						if (m_pActiveCombineList[n].CombineList[m + 1] == pSelectData.index) {
							pActiveCombineDataList.Add(m_pActiveCombineList[n]);
						}
					}
				}
			}
		}

		// 해당 용병이 포함되어 있는 미조합 리스트를 가져온다
		public List<MercenaryCombineData> getCombinationListWithMercenaryData(MercenaryData pMercenaryData) {
			// Only unopened combinations are returned, in table order, so the result is empty once
			// every combination that includes this mercenary has been found.
			List<MercenaryCombineData> pCombinationDataList = new List<MercenaryCombineData>();
			MercenaryCombineData pCombinationData = null;

			for (int n = 0; n < m_pDataList.Count; n++) {
				pCombinationData = m_pDataList[n];
				if (pCombinationData.isOpen) continue;
				if (checkIncludeMercenaryData(pMercenaryData, pCombinationData)) {
					pCombinationDataList.Add(pCombinationData);
				}
			}
			return pCombinationDataList;
		}

		// 해당 용병이 포함되어 있는지 체크
		public bool checkIncludeMercenaryData(MercenaryData pMercenaryData, MercenaryCombineData pMercenaryCombineData) {
			int nCombineType = pMercenaryCombineData.CombineType;
			int nCombineValue = pMercenaryCombineData.CombineValue;
			int[] pCombineList = pMercenaryCombineData.CombineList;
			// Types 0 and 1 depend only on level. Types 2 and 3 need the level to equal
			// CombineValue and the index to be listed. The remaining types only need the index
			// listed from CombineList[1] onward, which skips position 0.
			if (nCombineType == 0) { //레벨체크 고정값
				if (pMercenaryData.Level == nCombineValue) return true;
			} else if (nCombineType == 1) { //레벨체크 - 
				// With CombineValue 20, levels 11 and lower qualify.
				if (pMercenaryData.Level < nCombineValue - 8) return true;
			} else {
				if (nCombineType == 2 || nCombineType == 3) { //레벨 고정값 인덱스 정렬
					if (pMercenaryData.Level != nCombineValue) {
						return false;
					}
				}
				for (int n = 1; n < pCombineList.Length; n++) {
					if (pCombineList[n] == pMercenaryData.index) {
						return true;
					}
				}
			}
			return false;
		}
		
		// 배치된 모든 용병의 레벨이 기준값과 같은지 체크
		public bool checkLevel(MercenaryData[] pJoinList, int nCombineValue, int[] pCombineList) {
			// Every slot must be filled, so one empty slot fails the check, while an empty
			// formation array passes.
			for (int n = 0; n < pJoinList.Length; n++) {
				if (pJoinList[n] == null) {
					return false;
				}
				if (pJoinList[n].Level != nCombineValue) {
					return false;
				}
			}
			return true;
		}

		// 배열의 총 합을 계산
		public bool checkLevelTotal(MercenaryData[] pJoinList, int nCombineValue, int[] pCombineList) {
			int n = 0;
			// 배열을 순회하면서 총 합을 계산한다
			for (int i = 0; i < pJoinList.Length; i ++) {
				if(pJoinList[i] != null) {
					n += pJoinList[i].Level;
				}
			}
			
			if(n != nCombineValue){
				return false;
			}
			return true;
		}

		// 해당 용병인지 체크
		public bool checkLevelHorizontalIndex(MercenaryData[] pJoinList, int nCombineValue, int[] pCombineList) {
			// CombineList[0] is the first of three consecutive slots. Each slot must hold the
			// mercenary listed at CombineList[1..3], in that order, at exactly the CombineValue
			// level. The start must leave two slots after it, or the indexing throws.
			int i = pCombineList[0];
			if (pJoinList[i] == null || pJoinList[i].Level != nCombineValue || pJoinList[i].index != pCombineList[1]) {
				return false;
			}
			if (pJoinList[i + 1] == null || pJoinList[i + 1].Level != nCombineValue || pJoinList[i + 1].index != pCombineList[2]) {
				return false;
			}
			if (pJoinList[i + 2] == null || pJoinList[i + 2].Level != nCombineValue || pJoinList[i + 2].index != pCombineList[3]) {
				return false;
			}
			return true;
		}
		
		
		// 배열을 세로로 검색한다
		// 1 |2 |3
		// 4	|5	|6
		// 7	|8	|9
		// 해당 레벨, 인덱스, 인덱스, 인덱스
		// 세로체크는 배열 0번째 인덱스부터 돌리기 때문에 인덱스는 0 1 2 만 들어갈 수 있다.
		public bool checkLevelVerticalIndex(MercenaryData[] pJoinList, int nCombineValue, int[] pCombineList) {
			// Steps of 3 walk down one column of the three-wide grid, so start 1 checks slots 1, 4
			// and 7.
			int i = pCombineList[0];
			if (pJoinList[i] == null || pJoinList[i].Level != nCombineValue || pJoinList[i].index != pCombineList[1]) {
				return false;
			}
			if (pJoinList[i + 3] == null || pJoinList[i + 3].Level != nCombineValue || pJoinList[i + 3].index != pCombineList[2]) {
				return false;
			}
			if (pJoinList[i + 6] == null || pJoinList[i + 6].Level != nCombineValue || pJoinList[i + 6].index != pCombineList[3]) {
				return false;
			}
			return true;
		}

		// 해당 용병인지 체크
		public bool checkHorizontalIndex(MercenaryData[] pJoinList, int nCombineValue, int[] pCombineList) {
			// Uses the same row test as the level version, but CombineValue is ignored, so any
			// level counts.
			int i = pCombineList[0];
			if (pJoinList[i] == null || pJoinList[i].index != pCombineList[1]) {
				return false;
			}
			if (pJoinList[i + 1] == null || pJoinList[i + 1].index != pCombineList[2]) {
				return false;
			}
			if (pJoinList[i + 2] == null || pJoinList[i + 2].index != pCombineList[3]) {
				return false;
			}
			return true;
		}
		
		// 해당 용병인지 체크
		public bool checkVerticalIndex(MercenaryData[] pJoinList, int nCombineValue, int[] pCombineList) {
			// Uses the column test without the level rule: start 2 checks slots 2, 5 and 8 against
			// CombineList[1..3].
			int i = pCombineList[0];
			if (pJoinList[i] == null || pJoinList[i].index != pCombineList[1]) {
				return false;
			}
			if (pJoinList[i + 3] == null || pJoinList[i + 3].index != pCombineList[2]) {
				return false;
			}
			if (pJoinList[i + 6] == null || pJoinList[i + 6].index != pCombineList[3]) {
				return false;
			}
			return true;
		}

		//배열 순서대로 조합 타입 확인
		public bool checkVerticalTotalIndex(MercenaryData[] pJoinList, int nCombineValue, int[] pCombineList) {
			// 배열 0 1 2 3 4 5 6 7 8
			for (int i = 0; i < pJoinList.Length; i ++) {
				// Every slot must be filled, and slot i must hold exactly the mercenary in
				// CombineList[i]. Here CombineList[0] is a mercenary index, not a start slot, and
				// the list needs at least as many entries as the formation.
				if(pJoinList[i] == null) {
					return false;
				}
				if(pJoinList[i].index != pCombineList[i]) {
					return false;
				}
			}
			return true;
		}
		
		public List<MercenaryCombineData> ActiveCombineList {
			// Returns the list object itself. checkCombineData replaces the list with a new one
			// instead of editing it, so a held reference keeps the older matches.
			get { return m_pActiveCombineList; }
		}
		
		// 용병 조합 리스트
		public List<MercenaryCombineData> CombineList {
			get { return m_pDataList; }
		}

		// 탭 증가율 %
		public float TapIncrease {
			get { return m_fTapIncrease; }
		}

		// 용병 증가율 %
		public float MercenaryIncrease {
			get { return m_fMercenaryIncrease; }
		}

		// 용병 전체 증가율 %
		public float TotalMercenaryDamage {
			get { return m_fTotalMercenaryDamage; }
		}

		// 이동 속도 증가율 %
		public float MoveSpeed {
			get { return m_fMoveSpeed; }
		}

		// 보스 골드 증가 
		public float BossGoldIncrease {
			get { return m_fBossGoldIncrease; }
		}

		// 몬스터 골드 증가
		public float MonsterGoldIncrease {
			get { return m_fMonsterGoldIncrease; }
		}

		// 발견한 조합 카운트
		public int OpenCount {
			// checkCombineData adds one for each first-time open. The setter lets the count be
			// restored, since setCombineLocalData changes only the open flags.
			get { return m_nOpenCount; }
			set { m_nOpenCount = value; }
		}


		// 조합 힌트 제공 가능한 수
		public int HintCount {
			get { return m_nHintCount; }
			set { m_nHintCount = value; }
		}
		
		/// <summary>
		/// Matches the saved record by Index and stops at the first hit; a record with no matching
		/// combination changes nothing. Clearing isNew keeps restored combinations from queuing a
		/// success popup in checkCombineData.
		/// </summary>
		public void setCombineLocalData(com.alrivex.battlecat.server.LocalCombineLibrary pLocalCombineLibrary) {
			for(int n = 0; n < m_pDataList.Count; n++) {
				if(m_pDataList[n].Index == pLocalCombineLibrary.Index) {
					m_pDataList[n].isOpen = pLocalCombineLibrary.bOpen;
					m_pDataList[n].isNew = false;
					break;
				}
			}
		}
		
		/// <summary>
		/// Drops the listeners, check functions and lists, and calls remove on each combination.
		/// Afterwards init must run again before checkCombineData, which would otherwise hit the
		/// null lists.
		/// </summary>
		public void remove() {
			onUpdateHero = null;
			onUpdateMercenary = null;

			if (m_pCheckFunction != null) {
				for (int n = 0; n < m_pCheckFunction.Length; n++) {
					if (m_pCheckFunction[n] != null) {
						m_pCheckFunction[n] = null;
					}
				}
				m_pCheckFunction = null;
			}
			if (m_pActiveCombineList != null) {
				m_pActiveCombineList.Clear();
				m_pActiveCombineList = null;
			}

			if (m_pDataList != null) {
				for (int i = 0; i < m_pDataList.Count; i++) {
					if (m_pDataList[i] != null) {
						m_pDataList[i].remove();
					}
				}
				m_pDataList.Clear();
				m_pDataList = null;
			}
		}
	}
}
