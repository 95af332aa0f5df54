/*
 * Drives battle-side reactions for the lead hero. init caches the data managers and units and
 * subscribes to the hero's attack-able event and to every hero skill's use and end events; it must
 * run before update. Those handlers set shared flags for attack-ability, the ghost skill and boss
 * mode. The per-frame update reads these flags to deal mercenary damage once a second, count down
 * the boss timer and fire auto-finger attacks. Most effects leave through MessageDispatcher
 * messages rather than direct calls.
 */
using UnityEngine;
using com.alrivex.battlecat.server;
using com.alrivex.battlecat.message;
using com.alrivex.battlecat.data;
namespace com.alrivex.battlecat.game
{
	public class BattleAssist 
	{
		private UnitManager m_pUnitManager;
        private MercenaryDataManager m_pMercenaryDataManager;
		/// <summary>
		/// Accumulates seconds while the hero can attack; each full second yields one mercenary
		/// hit.
		/// </summary>
		private float m_fMercenaryAttackTimer;
        private HeroDataManager m_pHeroDataManager;
        private StageDataManager m_pStageDataManager;
        private HeroGhostUnit m_pHeroGhostUnit;
        private ui.UIBossButton m_pUIBossButton;
		private HeroUnit m_pHeroUnit;
		private MonsterUnit m_pTargetMosnter;
		private bool m_bGhostSkill;
		private bool m_bAutoTouch;
		private int m_nTouchCount;
		private float m_fTouchSecTimer;
        private ui.UIEnemyInfo m_pUIEnemyInfo;
        private StageNameDisplay m_pStageNameDisplay;
        /// <summary>
        /// Seconds left against the current boss, reset to 30 when a boss is the target at an
        /// attack-ability change.
        /// </summary>
        private float m_fBattleTimer;
        private bool m_bBoss;
        private bool m_bAttackAble;
        private float m_fLastFinger;
        /// <summary>
        /// Auto-finger interval in seconds: 0.2 / 6 is about 0.0333, so roughly 30 attack messages
        /// a second at high frame rates.
        /// </summary>
        private float m_fAutoFingerCount = 0.2f / 6f;
		public BattleAssist()
		{
		}
        public void init(UnitManager pUnitManager, ui.UIEnemyInfo pUIEnemyInfo, StageNameDisplay pStageNameDisplay, ui.UIBossButton pUIBossButton)
		{
            m_pUnitManager = pUnitManager;            
            m_pUIEnemyInfo = pUIEnemyInfo;
            m_pStageNameDisplay = pStageNameDisplay;
            m_pUIBossButton = pUIBossButton;
            m_pMercenaryDataManager = GameDataManager.getInstance().mercenaryDataManager;
			// The leader must be non-null: the subscription below and the ghost and boss logic all
			// use it.
			m_pHeroUnit = m_pUnitManager.getHeroLeader();
            m_pHeroUnit.onAttackAble += new onAttackAble(onHeroAttackAble);
            m_pHeroDataManager = GameDataManager.getInstance().heroDataManager;
            m_pStageDataManager = GameDataManager.getInstance().stageDataManager;
            m_pHeroGhostUnit = m_pUnitManager.heroUnitManager.GhostUnit;
			this.initHeroSkillEvent ();
		}

        /// <summary>
        /// 영웅의 금지구역 여부 체크, 몬스트 리스트에 공격가능한 몬스터가 생김
        /// </summary>
        /// <param name="bAttackAble"></param>
        private void onHeroAttackAble(bool bAttackAble)
        {
            // With no change in attack-ability, only refresh the ghost's target so it follows the
            // hero's current one, then skip the transition work.
            if (m_bAttackAble == bAttackAble)
            {
                if (m_bAttackAble && m_bGhostSkill)
                {
                    m_pHeroGhostUnit.setTarget(m_pHeroUnit.getTarget);
                }
                return;
            }

            m_bAttackAble = bAttackAble;
            if (m_bAttackAble)
            {                
                // A slot-5 skill used while the hero could not attack stays active and fires here.
                // Otherwise an owned special-attack shop item triggers the mortal blow message.
                if (m_pHeroDataManager.HeroSkillList[5].isActiveSkill || m_pHeroDataManager.HeroSkillList[5].isAdsActiveSKill)
                {
                    MessageDispatcher.getInstance().dispatchMessage(null, null, E_MESSAGETYPE.E_SPECIAL_ATTACK, 0f, null);
                    m_pHeroDataManager.HeroSkillList[5].endActiveSkill();
                }
                else
                {
                    ShopData pShopData = GameDataManager.getInstance().shopDataManager.getSpecialAttack;
                    if(pShopData.ItemCount > 0)
                        MessageDispatcher.getInstance().dispatchMessage(null, null, E_MESSAGETYPE.E_MORTAL_BLOW, 0f, null);
                    
                }

                if (m_bGhostSkill)
                {
                    m_pHeroGhostUnit.setTarget(m_pHeroUnit.getTarget);                    
                }

                // Boss button count: a normal target at order index 3 shows 4, and a boss shows
                // 10.
                if (m_pHeroUnit.getTarget != null && m_pHeroUnit.getTarget.isBossMonster == false)
                {
                    m_pUIBossButton.setMonsterCount(m_pHeroUnit.getTarget.MonsterOrderIndex +1);
                }
                else if (m_pHeroUnit.getTarget != null && m_pHeroUnit.getTarget.isBossMonster == true)
                {
                    m_pUIBossButton.setMonsterCount(10);
                }

                MessageDispatcher.getInstance().dispatchMessage(null, null, E_MESSAGETYPE.E_HERO_ATTACK_ABLE, 0f, null);
            }
            else
            {
                // Losing attack-ability hides the ghost but keeps m_bGhostSkill set, so the ghost
                // is retargeted on the next switch to attackable.
                if (m_bGhostSkill)
                {                    
                    m_pHeroGhostUnit.disappear();
                }
            }

            //보스 인지 판단
            if (m_pHeroUnit.getTarget && m_pHeroUnit.getTarget.isBossMonster == true)
            {
                // This check runs on both transitions; the target test uses Unity's object-to-bool
                // conversion, so a destroyed target counts as none. A boss target starts a fresh
                // 30-second timer, which checkBossBattleTime counts down only while the hero can
                // attack.
                m_pStageNameDisplay.setBoss();                
                m_bBoss = true;
                m_fBattleTimer = 30f;
            }
            else if (m_pHeroUnit.getTarget && m_pHeroUnit.getTarget.isWaitBoss)
            {
                // A waiting boss is handled the same as a normal target.
                m_bBoss = false;
                m_pStageNameDisplay.setNormal();
            }
            else
            {
                m_bBoss = false;
                m_pStageNameDisplay.setNormal();
            }
        }
        #region [Hero Skill Event]
        /// <summary>
        /// Hooks every hero skill to the same two handlers, which branch on the skill Index.
        /// </summary>
        private void initHeroSkillEvent()
        {
            for (int i = 0; i < m_pHeroDataManager.HeroSkillList.Count; i++)
            {
                m_pHeroDataManager.HeroSkillList[i].onUseHeroSkillData += new onUseHeroSkillData(onUseHeroSkillData);
                m_pHeroDataManager.HeroSkillList[i].onEndHeroSkillData += new onEndHeroSkillData(onEndHeroSkillData);
            }
        }
        /// <summary>
        /// Applies each skill's effect by Index. 0 summons the ghost. 1 to 4 pass Value(1), and for
        /// 2 also Value(2), to the mercenary, hero or stage managers. 5 fires the special attack.
        /// </summary>
        private void onUseHeroSkillData(HeroSkillData pSkillData)
        {
            switch (pSkillData.Index)
            { 
                case 0:
                    m_bGhostSkill = true;                    
                    m_pHeroGhostUnit.setSkillData(pSkillData);
                    // The ghost gets a target only if the hero can already attack; otherwise
                    // onHeroAttackAble supplies one later.
                    if (m_bAttackAble)
                    {
                        m_pHeroGhostUnit.setTarget(m_pHeroUnit.getTarget);
                    }
                    break;
                case 1:
                    m_pMercenaryDataManager.setSkillIncrease(pSkillData.Value(1));
                    break;
                case 2:
                    m_pHeroDataManager.setSkillCriticalIncrease(pSkillData.Value(1), pSkillData.Value(2));                    
                    break;
                case 3:
                    m_pStageDataManager.setSkillGoldIncrease(pSkillData.Value(1));                  
                    break;
                case 4:
                    m_pHeroDataManager.setSkillAttackIncrease(pSkillData.Value(1));
                    break;
                case 5://액티브 사용                   
                    // If the hero cannot attack yet, the skill stays active and onHeroAttackAble
                    // fires it on the next switch to attackable.
                    if (m_bAttackAble)
                    {
                        MessageDispatcher.getInstance().dispatchMessage(null, null, E_MESSAGETYPE.E_SPECIAL_ATTACK, 0f, null);
                        m_pHeroDataManager.HeroSkillList[5].endActiveSkill();
                    }
                    break;
            }           
        }
        /// <summary>
        /// Reverses each effect applied in onUseHeroSkillData. Slot 5 needs nothing, because
        /// endActiveSkill runs as soon as it fires.
        /// </summary>
        private void onEndHeroSkillData(HeroSkillData pSkillData)
        {
            switch (pSkillData.Index)
            { 
                case 0:
                    m_bGhostSkill = false;
                    m_pHeroGhostUnit.disappear();
                    m_pHeroGhostUnit.endSkillData();
                    break;
                case 1:
                    m_pMercenaryDataManager.endSkillIncrease();
                    break;
                case 2:
                    m_pHeroDataManager.setEndCriticalIncrease();                    
                    break;
                case 3:
                    m_pStageDataManager.endSkillGoldIncrease();                    
                    break;
                case 4:
                    m_pHeroDataManager.setEndAttackIncrease();
                    break;
                case 5:
                    break;
            }           
        }
        #endregion   
		public void update(float fElapsed)
		{
			// Per-frame order: mercenary damage, boss timer, auto-finger, then the
			// mercenary-attack elf.
			this.mercenaryAttack(fElapsed);
			this.checkBossBattleTime(fElapsed);
            this.checkAutoFingerShopItem(fElapsed);
            GameDataManager.getInstance().elfDataManager.MercenaryAttackElf.action(fElapsed);        
		}

        private void checkAutoFingerShopItem(float fElapsed)
        {
            ShopData pAutoShopData = GameDataManager.getInstance().shopDataManager.getAutoFingerItem;
            // The timer advances only while the auto-finger item is in use; otherwise it keeps its
            // value.
            if (pAutoShopData.isUse == false) return;

            m_fLastFinger += fElapsed;
            // Subtracting the interval keeps the remainder, but at most one message goes out per
            // call. For example, a 0.1 s frame sends one message and carries about 0.067 s.
            if (m_fLastFinger >= m_fAutoFingerCount)
            {
                m_fLastFinger -= m_fAutoFingerCount;
                MessageDispatcher.getInstance().dispatchMessage(null, null, E_MESSAGETYPE.E_ATTACK_HERO_ENEMY, 0f, null);
            }
        }
        private void checkBossBattleTime(float fElapsed)
        {
            // Counts down only during a boss fight while the hero can attack.
            if (m_bBoss == false) return;
            if (m_bAttackAble == false) return;

            m_fBattleTimer -= fElapsed;
            m_pUIEnemyInfo.setBattleTimer(m_fBattleTimer);
            // m_bBoss is cleared before the dispatch so the lose message goes out once. The UI's
            // last shown value may be at or below zero.
            if (m_fBattleTimer <= 0f)
            {
                m_bBoss = false;
                MessageDispatcher.getInstance().dispatchMessage(m_pHeroUnit, null, E_MESSAGETYPE.E_LOSE_BOSS, 0f, null);
            }            
        }
        public void onClickChallengeBoss()
        {
            // Button handler that requests a boss fight by message, with the hero as sender.
            MessageDispatcher.getInstance().dispatchMessage(m_pHeroUnit, null, E_MESSAGETYPE.E_CHALLENGE_BOSS, 0f, null);
        }
        public void onClickLoseBoss()
        {
            // Button handler for giving up a boss fight; it sends the same message the timeout
            // sends.
            MessageDispatcher.getInstance().dispatchMessage(m_pHeroUnit, null, E_MESSAGETYPE.E_LOSE_BOSS, 0f, null);
        }

		#region [Mercenary Action]
		/// <summary>
		/// The timer resets whenever the hero cannot attack, so the first hit lands a full second
		/// after attacking resumes. Subtracting 1 keeps leftover time. At most one hit lands per
		/// call, dealing the manager's WaitMercenaryAttack to the hero's target.
		/// </summary>
		private void mercenaryAttack(float fElapsed)
		{
			if (m_pHeroUnit == null) return;

			if (m_pHeroUnit.isAttackAble() == false)
            {
                m_fMercenaryAttackTimer = 0f;
                return;
            }
			
			this.m_fMercenaryAttackTimer += fElapsed;	
				
			if(this.m_fMercenaryAttackTimer >= 1)
			{	
				m_fMercenaryAttackTimer --;
				m_pHeroUnit.getTarget.damage( m_pMercenaryDataManager.WaitMercenaryAttack);			
			}
		}
		#endregion
		public void remove()
		{			
		}
	}
}
