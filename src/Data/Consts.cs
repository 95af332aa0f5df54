using UnityEngine;

namespace com.alrivex.battlecat.data
{
	/// <summary>
	/// Members have no explicit values, so each kind's number is its position; inserting or
	/// reordering shifts every later value.
	/// </summary>
	public enum E_UNIT_TYPE {
		E_HERO,
		E_MERCENARY,
		E_MONSTER,
		E_ELF,
		E_MISSILE,
	}

	public enum E_HERO_TYPE {
		E_WARRIOR,
		E_PRIEST,
		E_ARCHER,
	}
	/// <summary>
	/// The existing notes give the rule: one unit waits, two or more move until in attack range.
	/// </summary>
	public enum E_HERO_STATE {
		E_WAIT, // 1마리
		E_MOVE, // 2마리 이상 && !공격 가능
		E_ATTACK_ABLE, // 2마리 이상 && 공격거리 진입
		E_ATTACK,
		
	}
	/// <summary>
	/// Values follow declaration order, so anything stored or indexed by number depends on this
	/// order staying fixed.
	/// </summary>
	public enum E_DAILY_MISSION {
		E_TAP_COUNT,//채굴횟수 : 정보 갱신
		E_HERO_LEVEL_UP,//레벨업 : 정보 갱신
		E_MERCENARY_LEVEL_UP,// 용병 레벨업
		E_KILL_MONSTER,//몬스터 죽이기 : 정보 갱신
		E_RESURRECTION_COUNT,//부활 : 정보 갱신
		E_STAGE_CLEAR,//스테이지 클리어 : 정보 갱신
		E_ADS_REWARD,//광고보고 보상 수령 : 정보 갱신
		E_HERO_SKILL,// 스킬 사용
	}

	public enum E_LOCAL_TYPE {
		E_KR,
		E_JP,
		E_EN,
		E_CH,
	}

	public enum E_MAP_TYPE{ // 맵 타입
		E_FLOOR,
		E_FLOOR_UP,
		E_FLOOR_DOWN,
		E_END,
	}

	/// <summary>
	/// E_MAX counts the real kinds and must stay last, so adding a monster goes before it.
	/// </summary>
	public enum E_MONSTER_TYPE { // 몬스터 타입
		E_MONSTER_01,
		E_MONSTER_02,
		E_MONSTER_03,
		E_MONSTER_04,
		E_MONSTER_05,
		E_MONSTER_06,
		E_MONSTER_07,
		E_MONSTER_08,
		E_MAX,
	}

	/// <summary>
	/// E_MAX is last so it equals the number of projectile kinds; insert new ones above it.
	/// </summary>
	public enum E_MISSILE_TYPE { // 투사체 타입
		E_MISSILE_01,
		E_MISSILE_02,
		E_MISSILE_03,
		E_MISSILE_04,
		E_MISSILE_05,
		E_MISSILE_06,
		E_MISSILE_07,
		E_MISSILE_08,
		E_MAX,
	}

	public enum ADS_CALL_STATE{
		NONE_STATE,
		PRESENT_STATE, // 선물 보상;
		BUFF_STATE, // 일정시간 버프;
		SHOP_STATE, // 상점에서 광고보고 재화 획득;
		ROULETTE_STATE, // 룰렛에서 당첨;
		STONE_STATE, // 원석 획득;
		SKILL_STATE, //40레벨 스킬 획득1
	}

	public enum ADS_CALL_BANNER_STATE{
	}

	/// <summary>
	/// Shop row position (ShopDataManager indexes its list with these).
	/// </summary>
	public enum E_ITEM_TYPE {
		E_COOLTIM_FULL, // 스킬 쿨타임 초기화
		E_AUTO_FINGER, // 자동 터치
		E_SPECIAL_ATTACK, // 필살기
		E_ADS_POPUP_REMOVE, // 광고 제거 (인앱)
	}

	public enum E_PRICE_TYPE {
		E_PRICE_TYPE_CASH = 1,
		E_PRICE_TYPE_IAP = 2,
	}

	/// <summary>
	/// Treasure row position (TreasureDataManager.TreasureList).
	/// </summary>
	public enum E_TREASURE_INDEX {
		E_HERO_LEVEL_UP_COST = 1, // 영웅 레벨업 비용 할인
		E_HERO_TAP_DPS_PRO = 2, // 크리티컬 확률
		E_HERO_TAP_DPS_POWER = 3, // 크리티컬 데미지
		E_SKILL_GOLD_INCREASE = 7, // 골드 스킬 증가
		E_BOSS_MONSTER_HP = 10, // 보스 체력 감소
		E_BOSS_GOLD_INCREASE = 11, // 보스 골드 증가
		E_NORMAL_MONSTER_HP = 13, // 일반 몬스터 체력 감소
		E_TAP_GOLD_INCREASE = 14, // 일반 몬스터 골드 증가
		E_DPS_UP = 15, // 동료 공격력 증가
		E_MERCENARY_COST = 16, // 동료 강화비용 감소
		E_STERN = 20, // 동료 기절 시간 감소
		E_HERO_MOVE_SPEED = 22, // 영웅 이동 속도
		E_ALL_HERO_SPEED = E_HERO_MOVE_SPEED,
		E_HERO_TAP_DPS_DAMAGE = 23, // 공격 스킬 증가
	}

	public enum E_HERO_ABILITY {
		E_ATTACK,
		E_CRITICAL,
		E_MOVE_SPEED,
	}

	/// <summary>
	/// Mercenary ability slot, in the order of MercenaryData's ability fields.
	/// </summary>
	public enum E_ABILITY {
		DPS_INCREASE = 1, // 자기자신 dps 증가
		SELF_JOIN_DPS_INCREASE = 8, // 참여 중일 때 자기자신 dps 증가
	}

	public enum E_LVEL_UP_COUNT {
		E_TEN = 10,
	}

	public enum E_ELF_LEVEL {
		E_LEVEL_1 = 1,
	}

	/// <summary>
	/// Index into the level elf's Value list: the level a resurrection restarts at.
	/// </summary>
	public enum E_ELF_INDEX {
		E_ELF_RETROSPECT = 3,
	}

	/// <summary>
	/// E_MAX sits last so it counts the effect kinds; keep it after every real entry.
	/// </summary>
	public enum E_EFFECT_TYPE {
		E_GOLD_EFFECT,
		E_CASH_EFFECT,
		E_NORMAL_DAMAGE,
		E_CRITICAL_DAMAGE,
		E_TOUCH_EFFECT,
		E_MERCENARY_EFFECT,
		E_GOLD_VALUE_EFFECT,
		E_GHOST_UNIT,
		E_P_TOUCH_EFFECT,
		E_UI_GOLD_EFFECT,
		E_UI_CASH_EFFECT,
		E_MAX,
	}

	public delegate void OnEventCallback(UnityEngine.Events.UnityAction Callback);
	public delegate void OnActiveCallback(bool Result);


	public enum WEB_VIEW_TYPE{
		NOTICE_TYPE,
		HELP_TYPE
	}

	/// <summary>
	/// The notes pair VERTICAL with 가로4 and HORIZON with 세로4, so the names and notes disagree; go
	/// by the notes' layout when matching values.
	/// </summary>
	public enum E_COMBINE_TYPE {
		E_VERTICAL_0, // 가로4
		E_VERTICAL_1,
		E_VERTICAL_2,
		E_HORIZON_0, // 세로4
		E_HORIZON_1,
		E_HORIZON_2,
	}

	public delegate void onAdsViewComplete(bool bSuccess);
	public delegate void onEndForceTip();
	public delegate void onSetForceTip(string szTip);

	public delegate void onUpdateData();
	public delegate void onChangeHeroData();
	public delegate void onHeroDataUpdate();

	public delegate void onResourceLoadComplete();
	public delegate void onAttackAble(bool bAble);
	
	public delegate void onLearnAbleMercenarySkill(MercenaryData pMercenaryData);
	public delegate void onUpgradeAbleMercenaryData(bool bAble);
	
	
	public delegate void onMercenaryStern(bool bStern);

	/// <summary>
	/// Carries three upgrade previews at once: levels and prices for 10 steps, 100 steps and the
	/// maximum affordable.
	/// </summary>
	public delegate void onOnceUpgradeData(
		int nLevel10, double dPrice10,
		int nLevel100, double dPrice100,
		int nLevelMax, double dPriceMax);

	public delegate void onUpdateGold();
	public delegate void onUpdateCash();
	public delegate void onUpdateKey();

	public delegate void onUpdateMercenaryManager();
	public delegate void onChangeJoinMercenaryData(MercenaryData pData);

	public delegate void onSelectCombineHintSlot(MercenaryCombineData pCombineData);
	public delegate void onUpdateMercenaryCombine(int nBuffType);

	public delegate void onRemoveEffect(com.alrivex.battlecat.game.GameEffectUnit pEffectUnit);

	public delegate void onChangeLanguage();

}
