/*
 * Runs the main battle scene: it loads sprites, then monster resources, then the current stage
 * map, and only starts the per-frame loop once the map-resource-complete message arrives. Most
 * gameplay events reach it as Telegram messages from MessageDispatcher, and each is routed through
 * a table indexed by message type to one private handler. Stage progress is driven by units asking
 * for the next or current map floor, with sub-stage 9 treated as the boss map. Shared flags
 * (m_bStart, m_bNetworkLoad, m_bStopGame, m_bBossMap) decide which parts of Update run and how map
 * requests are answered. Progress, records and currency are saved through LocalServer after most
 * state changes.
 */
using UnityEngine;
using System.Collections;
using com.alrivex.battlecat.sound;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.message;
using com.alrivex.battlecat.game;
using com.alrivex.battlecat.game.unit;
using com.alrivex.battlecat.ui;
using com.alrivex.battlecat.popup;
using com.alrivex.battlecat.server;
using com.alrivex.battlecat.tutorial;
using com.alrivex.battlecat.plugin;

namespace com.alrivex.battlecat
{
    /// <summary>
    /// Scene controller that holds the inspector-assigned managers and UI, advances stages, applies
    /// tap and skill damage, reacts to pause and resume, and hands out ad and offline rewards.
    /// </summary>
    public class GameScene : MonoBehaviour
    {
        public BossMapManager m_BossMapManager;
        public MapManager m_MapManager;
        public UnitManager m_UnitManager;
        public StageCameraController m_StageCamera;
        public UIEnemyInfo m_UIEnemyInfo;
        public ui.menu.UISkillButtonManager m_UISkillButtonManager;
        public UIHeroInfo m_UIHeroInfo;
        public StageNameDisplay m_StageNameDisplay;
        public ui.menu.UIMenuManager m_UIMenuManager;
        public UIBossButton m_UIBossButton;
        public InGameUIContainer m_InGameUIContainer;
        public StartCastleUnit m_StartCastleUnit;
        public UIBossWarning m_UIBossWarning;
        public tutorial.TutorialManager m_TutorialManager;
        public BattleFinger m_BattleFinger;
        public AnimationSingleEvent m_ResurrectionEffect;

        /// <summary>
        /// Data managers are taken from the GameDataManager singleton in Awake and are shared with
        /// the rest of the game, so changes made here are visible to other systems.
        /// </summary>
        StageDataManager m_pStageDataManager = null;
        HeroDataManager m_pHeroDataManager = null;

        BattleAssist m_pBattleAssist = null;
        GoodsAssist m_pGoodsAssist = null;

        ElfDataManager m_pElfDataManager = null;

        /// <summary>
        /// Set by startGame and cleared on resurrection or scene change; Update does nothing while
        /// it is false.
        /// </summary>
        bool m_bStart = false;
        bool m_bLoadMap = false;
        bool m_bLoadMapComplete = false;
        /// <summary>
        /// True while the hero is on the boss floor. It switches map requests to m_BossMapManager,
        /// stops MapManager updates, and makes NextChapterHero count as a stage clear.
        /// </summary>
        bool m_bBossMap = false;

        /// <summary>
        /// Makes the attendance popup appear at most once per scene instance, and only after its
        /// tutorial and connection checks have passed.
        /// </summary>
        bool m_bCheckTodayAttend = false;

        /// <summary>
        /// Set when the pause popup is shown and cleared only by the E_RESUME_GAME message. While
        /// it is set, Update still checks the back button but skips all game updates.
        /// </summary>
        bool m_bStopGame = false;

        /// <summary>
        /// Set during web views and rewarded ads. Update returns right after the heartbeat check,
        /// so even the back button is ignored.
        /// </summary>
        bool m_bNetworkLoad = false;

        /// <summary>
        /// Stays false for the first stage load after scene start or after a resurrection, so the
        /// banner is requested only from the second load onward.
        /// </summary>
        bool m_bBannerLoad = false;

        /// <summary>
        /// Keys earned by the last resurrection. The result popup shows it once after the new stage
        /// loads and then resets it to zero.
        /// </summary>
        int m_nRessurectionKeyCount = 0;

        bool m_bFrontAds = false;
        /// <summary>
        /// Guards CheckHeartBeat so only one heartbeat request runs at a time; the request callback
        /// clears it whether it succeeds or fails.
        /// </summary>
        bool m_bConnectServer = false;

        /// <summary>
        /// Pending offline gold. While it is above zero the offline-gold button stays active and
        /// resume checks do not recompute it.
        /// </summary>
        double m_dOfflineGold = 0;

        /// <summary>
        /// Order matters here: the handler table is built before anything can dispatch a message,
        /// and UnitManager is initialised before its hero leader is given to the camera and to
        /// BattleAssist.
        /// </summary>
        private void Awake()
        {
            initGameMessageHandler();

            BillingManager.Instance.InitializePurchasing();

            m_pStageDataManager = GameDataManager.getInstance().stageDataManager;
            m_pHeroDataManager = GameDataManager.getInstance().heroDataManager;
            m_pElfDataManager = GameDataManager.getInstance().elfDataManager;
            m_pBattleAssist = new BattleAssist();
            m_pGoodsAssist = new GoodsAssist();

            m_pGoodsAssist.init();

            m_UnitManager.init();

            m_UISkillButtonManager.setData(m_pHeroDataManager.HeroSkillList);


            m_StageCamera.setPlayer(m_UnitManager.getHeroLeader());

            m_pBattleAssist.init(m_UnitManager, m_UIEnemyInfo, m_StageNameDisplay, m_UIBossButton);

            m_UIHeroInfo.init();

            // Starts the asynchronous load chain: sprites, then monster resources in
            // onSpriteLoadComplete, then the stage map in onMonsterLoadComplete.
            UnitSpriteRendererContainer.getInstance().LoadSpriteContainer(onSpriteLoadComplete);

            m_MapManager.setCamera(m_StageCamera);

            GameDataManager.getInstance().todayAttendData.checkNewDay();

            AdmobManager.Instance.CreatVideoBaseAds();

            // The subscription is made last, after every handler target is ready; remove() later
            // clears the whole delegate.
            MessageDispatcher.getInstance().onMessageHandler += onGameMessageHandler;
        }

        /// <summary>
        /// Second step of the load chain, reached only after the sprite container reports
        /// completion.
        /// </summary>
        void onSpriteLoadComplete()
        {
            m_UnitManager.monsterUnitManager.LoadResource(onMonsterLoadComplete);
        }

        /// <summary>
        /// Last load step. initStage requests the map list, and the game itself starts only when
        /// the map-resource-complete message reaches LoadMapResourceComplete.
        /// </summary>
        void onMonsterLoadComplete()
        {
            initStage();
            m_dOfflineGold = m_pGoodsAssist.checkOfflineGold();
        }

        /// <summary>
        /// Short delay before play begins. It then enables Update, hides the scene-change overlay,
        /// starts the heroes and runs the start-of-game UI checks.
        /// </summary>
        IEnumerator startGame()
        {


            yield return new WaitForSeconds(0.3f);

            // Stops coroutines started on this component, so that no other startGame or earlier
            // coroutine keeps running alongside the new game.
            StopAllCoroutines();

            m_bStart = true;

            SceneChanger.instance.disable();

            // m_bBossMap was set in stageLoadComplete just before this coroutine was started, so
            // the hero starts in the mode that matches the loaded map.
            m_UnitManager.heroUnitManager.startMoveHero(m_bBossMap);

            // Offline gold computed in onMonsterLoadComplete is shown as a button only after the
            // game has started.
            if (m_dOfflineGold > 0)
            {
                m_InGameUIContainer.ActiveButton(E_GAME_BUTTON.E_OFFLINE_GOLD);
            }

            m_StartCastleUnit.changeAniAppear();

            m_TutorialManager.checkFlowTutorial();

            showTodayAttend();

            m_BattleFinger.onTouchFinger();
        }

        /// <summary>
        /// Callback for the banner request. It opens the banner popup only when loading succeeded
        /// and that popup is not already queued, so repeated callbacks do not stack popups.
        /// </summary>
        public void ShowBanner(bool Result)
        {
            if (Result)
            {
                if (!PopupManager.instance.isAddPopup(E_POPUP_TYPE.E_ADS_BANNER))
                {
                    PopupManager.instance.forcePopup(E_POPUP_TYPE.E_ADS_BANNER);
                }
            }
        }

        /// <summary>
        /// Shows the daily attendance popup at most once per scene. The popup waits until the
        /// mercenary-buy tutorial is cleared and both internet and platform server are connected.
        /// If any of these checks fails, the flag stays unset, so MercenaryBuy or a later startGame
        /// can try again.
        /// </summary>
        void showTodayAttend()
        {
            if (!m_TutorialManager.isClearTutorial(E_TUTORIAL.E_MERCENARY_BUY))
            {
                return;
            }

            if (!GameTimer.Instance.isConnectInternet || !PlatformManager.Instance.IsConeectedServer)
            {
                return;
            }


            if (m_bCheckTodayAttend)
            {
                return;
            }

            // Marked before the reward check, so a player who already claimed today is not checked
            // again in this scene.
            m_bCheckTodayAttend = true;

            if (GameDataManager.getInstance().todayAttendData.isTodayReward)
            {
                return;//출석느 하릴있뜸
            }

            PopupManager.instance.forcePopup(E_POPUP_TYPE.E_TODAY_ATTEND);
        }

        /// <summary>
        /// Moves the units onto the boss floor. nMonstIndex selects where the boss monster is
        /// placed: it is 0 when entering from sub-stage 8 and the saved monster index when a boss
        /// stage is reloaded. Sub-stage 9 is both the boss entry in the stage list and the
        /// sub-stage index used here.
        /// </summary>
        void setBossMap(int nMonstIndex)
        {
            m_bBossMap = true;
            m_pStageDataManager.nextSubStage(9);
            m_BossMapManager.setMapFloor(m_MapManager.getBossMapData());
            m_UnitManager.startStage(m_BossMapManager.getMapFloor());
            StageData data = m_pStageDataManager.getCurrentStageList()[9];
            m_UnitManager.monsterUnitManager.setMonsterDataList(data, m_pStageDataManager.stageLevel);
            m_UnitManager.setBossMapToMonster(m_BossMapManager.getMapFloor(), nMonstIndex);
            setStageNameDisplay(data);
            // The boss floor uses a fixed camera start instead of following the leader's position
            // as normal stages do.
            m_StageCamera.setStartCamera(new Vector3(-3.6f, -14, -10));
            m_UnitManager.heroUnitManager.startMoveHero(true);
            SceneChanger.instance.EndStageChangeLoading();
            m_UIBossWarning.startEffect();
        }

        /// <summary>
        /// Called when a unit walks off its floor. It ends at an E_END map, switches to the boss
        /// map after floor 1 of sub-stage 8, reloads the stage when no next map exists, and
        /// otherwise moves the unit to the next floor. Only the leader also updates the current
        /// map, spawns monsters, changes the stage name and saves.
        /// </summary>
        void onRequireNextMapData(BaseUnit pUnit, MapData pCurrentMapData)
        {
            if (pCurrentMapData.mapType == E_MAP_TYPE.E_END)
            {
                return;
            }

            if (pCurrentMapData.getStageData().SubIndex == 8 && pCurrentMapData.floorIndex == 1)  // 보스 맵으로 들어가는 길목일 경우.
            {
                setBossMap(0);

                return;
            }

            // Leaving floor 1 of any sub-stage resets the boss button's monster count to 0.
            if (pCurrentMapData.floorIndex == 1)
            {
                m_UIBossButton.setMonsterCount(0);
            }

            MapData mapData = pCurrentMapData.NextMapData;
            if (mapData == null)
            {
                // No next floor means the stage's map list is used up, so the whole stage is
                // rebuilt from the stage data.
                nextStage();

                return;
            }

            // The sub-stage advances for every unit that crosses, not just the leader, so
            // followers crossing the same border call it again with the same index.
            m_pStageDataManager.nextSubStage(mapData.getStageData().SubIndex);

            pUnit.setFloor(mapData, false);

            if (!pUnit.isLeader())//주인공일 때만 그라운드만 변경하고 다음 스테이지 정보를 넘긴다.
            {
                return;
            }

            m_MapManager.setCurrentMapData(mapData);
                
            setMapToMonster(mapData);

            setStageNameDisplay(mapData.getStageData());

            // Progress is saved each time the leader enters a new floor.
            LocalServer.getInstance().saveBaseData();
            LocalServer.getInstance().SaveStageData();
        }

        void getBossMapData(BaseUnit pUnit)
        {

        }

        /// <summary>
        /// Puts a unit back on the floor the game is using now: the boss floor in boss mode,
        /// otherwise the MapManager's current map. If no map exists yet, the unit is left
        /// unchanged.
        /// </summary>
        void onRequireCurrentMapData(BaseUnit pUnit)
        {
            MapData data = null;
            if (m_bBossMap)
            {
                data = m_BossMapManager.getMapFloor(); 
            }
            else
            {
                data = m_MapManager.getCurrentMapData();
            }

            if (data == null)
            {
                return;
            }

            pUnit.setFloor(data, true);       
            
        }

        /// <summary>
        /// Fills a floor with monsters. Floor -1 gets none, and floor 0 first reloads the monster
        /// data list for its stage, so the data changes once per sub-stage rather than per floor.
        /// </summary>
        void setMapToMonster(MapData pMapData)
        {
            if (pMapData.floorIndex == -1)
            {
                return;
            }

            if (pMapData.floorIndex == 0)
            {
                m_UnitManager.monsterUnitManager.setMonsterDataList(pMapData.getStageData(), m_pStageDataManager.stageLevel);
            }

            m_UnitManager.setMapToMonster(pMapData, m_pStageDataManager.stageLevel, 0);
        }

        void setStageNameDisplay(StageData pStageData)
        {
            m_StageNameDisplay.onChangeStage(pStageData);
        }

        void onNextChapter()
        {
        }

        /// <summary>
        /// Clears the current map list, shows the scene-change overlay, counts a daily stage-clear
        /// mission and unit unlocks, then loads the stage again through initStage.
        /// </summary>
        void nextStage()
        {
            m_MapManager.removeStageList();
            SceneChanger.instance.able();
            GameDataManager.getInstance().dailyMissionDataManager.setMissionValue(E_DAILY_MISSION.E_STAGE_CLEAR, 1);
            m_pHeroDataManager.checkStageClearOpenUnit(m_pStageDataManager.currentMainStage);
            initStage();
        }

        /// <summary>
        /// Requests the map list for the current sub-stage. nSkillState becomes 2 only outside the
        /// boss sub-stage once the monster index reaches 5. For example, sub-stage 3 with index 6
        /// gives 2, while sub-stage 9 with index 6 gives 0.
        /// </summary>
        void initStage()
        {
            m_bLoadMap = true;
            m_bLoadMapComplete = false;

            int nSubIndex = m_pStageDataManager.currentSubStage;
            int nMonstIndex = m_pStageDataManager.currentMonstIndex;
            int nSkillState = 0;

            if(nSubIndex != 9 && nMonstIndex >= 5)
            {
                nSkillState = 2;
            }

            m_StartCastleUnit.changeAniWait();

            m_MapManager.setMapList(m_pStageDataManager.getStageMapList(nSubIndex), nSkillState, null);
        }

        /// <summary>
        /// Sets up the loaded stage. It positions the map and camera limits, then either enters the
        /// boss floor for sub-stage 9 or starts the units on floor 0 of the sub-stage with monsters
        /// from the saved monster index.
        /// </summary>
        void stageLoadComplete()
        {
            SoundManager.instance.NextBgm();
            
            m_MapManager.setInitPosition();
            m_StageCamera.setEndPosition(m_MapManager.getStageEndPosition().x);

            int nSubIndex = m_pStageDataManager.currentSubStage; 
            int nMonstIndex = m_pStageDataManager.currentMonstIndex;

            StageData data = null;

            // The boss button counts from 1. A saved monster index of 2 shows 3, and indexes of 5
            // or more leave the count unchanged here.
            if (nMonstIndex < 5)
            {
                m_UIBossButton.setMonsterCount(nMonstIndex + 1);
            }

            if (nSubIndex == 9)//보스 맵임
            {
                data = m_pStageDataManager.getCurrentStageList()[9];
                m_UnitManager.monsterUnitManager.setMonsterDataList(data, m_pStageDataManager.stageLevel);
                setBossMap(nMonstIndex);
            }
            else
            {
                // Normal stages must clear boss mode, because resurrection and MoveNextStage can
                // reload a stage after a boss fight.
                m_bBossMap = false;
                MapData mapData = m_MapManager.getMapDataFromStageInfo(nSubIndex, 0);
                m_UnitManager.startStage(mapData);
                m_UIBossButton.setMonsterCount(m_pStageDataManager.currentMonstIndex + 1);
                m_UnitManager.monsterUnitManager.setMonsterDataList(mapData.getStageData(), m_pStageDataManager.stageLevel);
                m_UnitManager.setMapToMonster(mapData, m_pStageDataManager.stageLevel, nMonstIndex);
                m_StageCamera.setStartCamera(m_UnitManager.getHeroLeader().gameObject.transform.position);
                m_StageCamera.setPlayer(m_UnitManager.getHeroLeader());
                // One MapManager step is run here so the map is positioned before startGame
                // enables the per-frame loop.
                m_MapManager.action(Time.deltaTime);
                m_MapManager.setCurrentMapData(mapData);
                setStageNameDisplay(mapData.getStageData());

            }

            // The treasure tutorial takes priority over the banner from main stage 2 onward until
            // it is cleared.
            if(!m_TutorialManager.isClearTutorial(E_TUTORIAL.E_TREASURE) && m_pStageDataManager.currentMainStage >= 2)
            {
                m_TutorialManager.startTutorial(E_TUTORIAL.E_TREASURE);
            }
            else
            {
                if (m_bBannerLoad)
                {
                    AdmobManager.Instance.RequestBanner(ShowBanner);
                }
            }

            // Set after the check, so the first load of the scene skips the banner and later loads
            // request it.
            m_bBannerLoad = true;
            checkResurrectionResultPopup();
        }

        void initHero()
        {
        }

        void initMercenary()
        {

        }

        void initEvent()
        {

        }

        /// <summary>
        /// Update gates run in a fixed order. Nothing runs before the game starts; the heartbeat
        /// runs even during web views and ads; the back button works even while paused; gameplay
        /// updates run only when neither network loading nor pause is active.
        /// </summary>
        void Update()
        {
            if (!m_bStart)
            {
                return;
            }

            CheckHeartBeat();

            if (m_bNetworkLoad)
            {
                return;
            }

            checkBackButton();
            

            if (m_bStopGame)
            {
                return;
            }

            float fDeltaTime = Time.deltaTime;

            // The boss floor is static, so MapManager is not advanced there.
            if (!m_bBossMap)
            {
                m_MapManager.action(fDeltaTime);
            }
            
            m_UnitManager.action(fDeltaTime);

            m_pBattleAssist.update(fDeltaTime);

            GameEffectManager.instance.action(fDeltaTime);

            m_UISkillButtonManager.action(fDeltaTime);

            m_StageCamera.cameraUpdate(fDeltaTime);

            m_UIHeroInfo.action(fDeltaTime);

            PopupManager.instance.action(fDeltaTime);

            m_InGameUIContainer.action(fDeltaTime);

            m_UIBossWarning.action(fDeltaTime);

            m_BattleFinger.action(fDeltaTime);

            GameDataManager.getInstance().mercenaryDataManager.update(fDeltaTime);

            SoundManager.instance.action();

            // After a handled touch, polling waits for m_fAutoFingerCount seconds. At about 60
            // frames per second, 1/30 s skips roughly the next two frames.
            if(m_fLastFinger > 0f)
            {
                m_fLastFinger -= fDeltaTime;
            }
            else
            {
                checkGameTouch();
            }

            
        }

        /// <summary>
        /// Sends a key-refresh heartbeat once the last key update is more than 300 time units older
        /// than GameTimer's current time. For example, with a last update of 1000 it fires once
        /// CurrentTime reaches 1301. Nothing is sent before any key update has been recorded (value
        /// 0) or while offline.
        /// </summary>
        void CheckHeartBeat()
        {
            if (m_bConnectServer)
            {
                return;
            }

            if (MemoryServerManager.Instance.LastKeyUpdate == 0)
            {
                return;
            }

            //1.갱신 시간이 5분 이상 경과 하면 열쇠 갱신
            if (!GameTimer.Instance.isConnectInternet)
            {
                return;
            }

            if (GameTimer.Instance.CurrentTime > MemoryServerManager.Instance.LastKeyUpdate + 300)
            {
                m_bConnectServer = true;
                StartCoroutine(MemoryServerManager.Instance.HeartBeat(delegate (bool bSuccess)
                {
                    m_bConnectServer = false;

                }));
            }
        }

        /// <summary>
        /// Signature shared by every entry in the message handler table.
        /// </summary>
        public delegate void onGameMessageHandlerFunction(Telegram msg);

        /// <summary>
        /// Tears down the scene before a scene change. It releases each manager and UI part, clears
        /// the dispatcher, language and ad listeners, and empties the popup manager. The dispatcher
        /// delegate is set to null, which drops every subscriber and not just this scene.
        /// </summary>
        public void remove()
        {
            m_BossMapManager.remove();
            m_MapManager.remove();
            m_UnitManager.remove();
            m_StageCamera.remove();
            m_UIEnemyInfo.remove();
            m_UISkillButtonManager.remove();
            m_UIHeroInfo.remove();
            m_StageNameDisplay.remove();
            m_UIMenuManager.remove();
            m_UIBossButton.remove();
            m_InGameUIContainer.remove();
            m_StartCastleUnit.remove();
            m_pBattleAssist.remove();
            m_pGoodsAssist.remove();
            UnitSpriteRendererContainer.getInstance().remove();
            MessageDispatcher.getInstance().onMessageHandler = null;
            PopupManager.instance.remove();
            LocalizeManager.getInstance().onChangeLanguage = null;
            AdmobManager.Instance.removeEventListener();
            // Last: the removes above unsubscribe from this instance, and a getInstance after it
            // would build a new one from the save.
            GameDataManager.getInstance().remove();
        }

        /// <summary>
        /// Lookup table from E_MESSAGETYPE value to handler, filled once in Awake.
        /// </summary>
        onGameMessageHandlerFunction[] m_pGameMessageHandler = null;
        void initGameMessageHandler()
        {
            // Holds 42 slots indexed by the enum's integer value. Any message type whose value is
            // 42 or more needs a larger array.
            m_pGameMessageHandler = new onGameMessageHandlerFunction[42];
            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_FIND_MONSTER_HERO)] = FindMonsterHero;
            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_FIND_MONSTER_MERCENARY)] = FindMonsterMercenary;

            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_CURRENT_CHAPTER_HERO)] = CurrentChapaterHero;
            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_CURRENT_CHAPTER_MERCENARY)] = CurrentChapterMercenary;

            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_NEXT_CHAPTER_HERO)] = NextChapterHero;
            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_STAGE_CLEAR)] = StageClear;
            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_NEXT_STAGE)] = MoveNextStage;
            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_BOSS_STAGE)] = BossStage;

            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_DEAD_MONSTER)] = DeadMonster;

            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_ATTACK_HERO_ENEMY)] = AttackHeroEnemy;

            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_NEXT_CHAPTER_MERCENARY)] = NextChapterMercenary;

            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_NEXT_CHAPTER_ELF)] = NextChapterElf;

            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_ATTACK_ELF_00)] = AttackElf00;

            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_LOAD_MAP_RESOURCE_COMPLETE)] = LoadMapResourceComplete;

            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_LOSE_BOSS)] = LoseBoss;
            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_CHALLENGE_BOSS)] = ChallengeBoss;

            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_RESURRECTION)] = Resurrection;
            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_VIRTUAL_RESURRECTION)] = VirtualResurrection;

            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_RESET_COOLTIME)] = ResetCoolTime;
            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_MORTAL_BLOW)] = MortalBlow;
            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_GHOST_SKILL_ATTACK)] = GhostSkillAttack;
            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_ATTACK_DAMAGE)] = AttackDamage;

            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_ADS_GOLD_FROM_SHOP)] = AdsGoldFromShop;
            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_ADS_CASH_FROM_SHOP)] = AdsCashFromShop;
            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_ACQUIRE_OFFLINE_GOLD)] = AcquireOfflineGold;
            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_ADS_ELF_CLICK)] = AdsElfClick;
            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_MERCENARY_STERN)] = MercenaryStern;
            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_SPECIAL_ATTACK)] = SpecialAttack;
            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_GET_GOLD)] = GetGold;
            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_HERO_LEVEL_UP)] = HeroLevelUp;
            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_HERO_ATTACK_ABLE)] = HeroAttackAble;
            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_MERCENARY_BUY)] = MercenaryBuy;
            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_MERCENARY_LEVEL_UP)] = MercenaryLevelUp;
            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_MERCENARY_SKILL_OPEN)] = MercenarySkillOpen;
            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_MERCENARY_SKILL_ABLE)] = MercenarySkillAble;
            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_SCENE_CHANGE_TITLE)] = SceneChangeMenu;
            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_REWARD_ADS_START)] = RewardAdsStart;
            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_REWARD_ADS_END_SUCCESS)] = RewardAdsEndSuccess;
            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_REWARD_ADS_END_FAIL)] = RewardAdsEndFail;
            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_RESUME_GAME)] = ResumeGame;
            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_WEBVIEW_START)] = WeviewStart;
            m_pGameMessageHandler[(int)(E_MESSAGETYPE.E_WEBVIEW_END)] = WeviewEnd;

        }

        /// <summary>
        /// Undoes the pause from OnApplicationPause: sound comes back on and Update resumes
        /// gameplay.
        /// </summary>
        private void ResumeGame(Telegram msg)
        {
            SoundManager.instance.BgmOn();
            SoundManager.instance.EffectOn();
            m_bStopGame = false;
        }

        private void WeviewStart(Telegram msg)
        {
            m_bNetworkLoad = true;
        }

        private void WeviewEnd(Telegram msg)
        {
            m_bNetworkLoad = false;
        }

        /// <summary>
        /// Freezes gameplay while a rewarded ad plays and shows the network-loading overlay.
        /// </summary>
        private void RewardAdsStart(Telegram msg)
        {
            m_bNetworkLoad = true;
            SceneChanger.instance.startNetworkLoading(); ;
        }

        private void RewardAdsEndSuccess(Telegram msg)
        {
            m_bNetworkLoad = false;
        }

        /// <summary>
        /// Only the failure path hides the network-loading overlay here.
        /// </summary>
        private void RewardAdsEndFail(Telegram msg)
        {
            m_bNetworkLoad = false;
            SceneChanger.instance.endNetworkLoading();
        }

        /// <summary>
        /// Final step of each stage load, reached after the map reports its resources are loaded.
        /// The load flags are cleared after stageLoadComplete and before startGame turns the loop
        /// on.
        /// </summary>
        private void LoadMapResourceComplete(Telegram msg)
        {
            stageLoadComplete();
            m_bLoadMapComplete = false;
            m_bLoadMap = false;
            StartCoroutine(startGame());
        }

        /// <summary>
        /// Entered when the hero takes the boss path. The monsters are removed and the boss button
        /// reset, then the hero asks for the next map from its current one; from floor 1 of
        /// sub-stage 8 that leads into setBossMap.
        /// </summary>
        private void BossStage(Telegram msg)
        {
            // The sender is expected to be a HeroUnit. The `as` cast yields null for any other
            // sender.
            HeroUnit hero = msg.sender as HeroUnit;
            hero.changeIdleState();

            m_pStageDataManager.isWaitBossBattle = false;
            m_UnitManager.monsterUnitManager.remove();
            m_UIBossButton.setNormalMonster();
            m_UIBossButton.setMonsterCount(0);
            onRequireNextMapData(hero, hero.getMapData());
        }

        /// <summary>
        /// A hero leaving its floor on a normal map asks for the next floor; on the boss map,
        /// leaving means the boss stage is cleared.
        /// </summary>
        private void NextChapterHero(Telegram msg)
        {
            HeroUnit hero = msg.sender as HeroUnit;
            hero.changeIdleState();
            if (!m_bBossMap)
            {
                onRequireNextMapData(hero, hero.getMapData());
            }
            else //보스 맵에서 스테이지 클리어임
            {
                StageClear(msg);
            }
        }

        /// <summary>
        /// Handles a boss-stage clear. It closes open popups, shows the clear popup with boss gold,
        /// hides the boss button, advances stage data, raises the best-stage record if passed, and
        /// saves. Loading the next stage is left to the E_NEXT_STAGE handler.
        /// </summary>
        private void StageClear(Telegram msg)
        {
            PopupManager.instance.removePopupAll();
            SoundManager.instance.PlayEffect(E_SOUND_EFFECT.E_EFFECT_04);

            PopupStageClear popup = (PopupManager.instance.forcePopup(E_POPUP_TYPE.E_STAGE_CLEAR) as PopupStageClear);

            popup.setData(m_pStageDataManager.getStageBossGold());
            
            m_UIBossButton.gameObject.SetActive(false);
            m_UIBossButton.setMonsterCount(0);

            m_pStageDataManager.nextStage();

            // MaxStage only rises. For example, moving to main stage 12 with a record of 11 stores
            // 12, while replaying an earlier stage keeps 11.
            if (m_pStageDataManager.currentMainStage > LocalServer.getInstance().getLocalGameRecord.MaxStage)
            {
                LocalServer.getInstance().getLocalGameRecord.MaxStage = m_pStageDataManager.currentMainStage;
                LocalServer.getInstance().saveGameRecord();
            }

            PlatformManager.Instance.setAchievementStage();

            LocalServer.getInstance().saveBaseData();
            LocalServer.getInstance().SaveStageData();
        }

        /// <summary>
        /// Leaves boss mode before the stage is rebuilt, so stageLoadComplete and Update treat the
        /// new stage as a normal map.
        /// </summary>
        private void MoveNextStage(Telegram msg)
        {
            m_bBossMap = false;
            nextStage();
        }

        /// <summary>
        /// Followers go through the same floor transition as the hero. Only the leader changes the
        /// shared map state.
        /// </summary>
        private void NextChapterMercenary(Telegram msg)
        {
            MercenaryUnit mercenary = msg.sender as MercenaryUnit;
            onRequireNextMapData(mercenary, mercenary.getMapData());
        }

        private void NextChapterElf(Telegram msg)
        {
            ElfUnit mercenary = msg.sender as ElfUnit;
            onRequireNextMapData(mercenary, mercenary.getMapData());
        }

        /// <summary>
        /// Counts a kill for daily missions and records, updates the best score, and reports
        /// achievements.
        /// </summary>
        private void DeadMonster(Telegram msg)
        {
            GameDataManager.getInstance().dailyMissionDataManager.setMissionValue(E_DAILY_MISSION.E_KILL_MONSTER, 1);

            MonsterUnit pMonster = (MonsterUnit)msg.sender;
			m_UnitManager.monsterUnitManager.onDieMonsterUnit(pMonster);

            LocalServer.getInstance().getLocalGameRecord.AccumulateMonsterKill++;
            if (pMonster.isBossMonster)
            {
                LocalServer.getInstance().getLocalGameRecord.AccumulateBossMosnterKill++;
            }
            else
            {
                LocalServer.getInstance().getLocalGameRecord.AccumulateBaseMonsterKill++;
            }

			// Progress score is stageLevel × 10 + monster index + 1. For example, level 3 with
			// index 4 gives 35. It is sent to the ranking only when it beats MaxScore.
			long nTotalProgerss = m_pStageDataManager.stageLevel * 10 + GameDataManager.getInstance().stageDataManager.currentMonstIndex + 1;
            if (LocalServer.getInstance().getLocalGameRecord.MaxScore < nTotalProgerss)
            {
                LocalServer.getInstance().getLocalGameRecord.MaxScore = nTotalProgerss;
                PlatformManager.Instance.setRankingData(LocalServer.getInstance().getLocalGameRecord.MaxScore);
            }

            PlatformManager.Instance.setAchievementMonster();

            LocalServer.getInstance().saveGameRecord();

            // If the hero's current target is a boss, the monster index is set to 10 and saved,
            // which is above the range 0–4 that stageLoadComplete shows on the boss button.
            if (m_UnitManager.targetMonster != null)
            {
                if (m_UnitManager.targetMonster.isBossMonster)
                {
                    GameDataManager.getInstance().stageDataManager.currentMonstIndex = 10;
                    LocalServer.getInstance().SaveStageData();
                }
            }
        }

        /// <summary>
        /// Picks the hero's next target. While a boss fight is deferred, that is the waiting boss
        /// and the button offers a challenge. Otherwise it is the front monster, with the button
        /// showing boss mode for a boss and hidden for a normal monster.
        /// </summary>
        private void FindMonsterHero(Telegram msg)
        {
            HeroUnit hero = msg.sender as HeroUnit;
            MonsterUnit monster = null;
            if (m_pStageDataManager.isWaitBossBattle)
            {
                monster = m_UnitManager.monsterUnitManager.getWaitBossMonster();
                m_UIBossButton.setBoss(false);
            }
            else
            {
                monster = m_UnitManager.monsterUnitManager.getForwardMonster();

                if(monster != null && monster.isBossMonster)
                {
                    m_UIBossButton.setBoss(true);
                }
                else
                {
                    m_UIBossButton.gameObject.SetActive(false);
                    m_UIBossButton.setNormalMonster();
                }    
            }

            // onFindMonster's result feeds the enemy info panel, and the target choice is saved as
            // stage data.
            m_UIEnemyInfo.setMonster(m_UnitManager.onFindMonster(msg.sender, monster));

            LocalServer.getInstance().SaveStageData();
        }

        private void GhostSkillAttack(Telegram msg)
        {
            
        }

        private void FindMonsterMercenary(Telegram msg)
        {
            MercenaryUnit mercenary = (MercenaryUnit)(msg.sender);
            mercenary.setTarget();

        }

        private void CurrentChapaterHero(Telegram msg)
        {
            MonsterUnit monster = m_UnitManager.monsterUnitManager.getForwardMonster();

            
            m_UnitManager.onFindMonster(msg.sender, monster);
        }

        /// <summary>
        /// A mercenary on this message is put back on the current floor instead of moving on.
        /// </summary>
        private void CurrentChapterMercenary(Telegram msg)
        {
            onRequireCurrentMapData(msg.sender);
        }

        #region 주인공 관련 메세지
        private void AttackDamage(Telegram msg)
        {

        }

        /// <summary>
        /// Tap attack. A touch effect is always shown at the last tap position. Damage is dealt
        /// only when the hero can attack and has a target, with a critical hit adding sound and
        /// camera shake. BattleFinger is notified even when no damage is done.
        /// </summary>
        private void AttackHeroEnemy(Telegram msg)
        {
            // Taps that arrive while paused or during network loading are dropped entirely.
            if (m_bStopGame || m_bNetworkLoad)
            {
                return;
            }

            m_UnitManager.touchActive();
            GameEffectManager.instance.getEffect(E_EFFECT_TYPE.E_P_TOUCH_EFFECT, m_vLastTouchPosition, 0);

            if (m_UnitManager.heroUnit.isAttackAble() && m_UnitManager.targetMonster != null)
            {
                // The elf ability on mercenaries is checked before each damaging tap.
                GameDataManager.getInstance().elfDataManager.checkElfAbilityMercenary();

                if (m_pHeroDataManager.isCritical())
                {
                    double dCriticalAttack = m_pHeroDataManager.CriticalAttack;
                    m_UnitManager.targetMonster.damage(dCriticalAttack);
                    m_UIHeroInfo.addDamage(dCriticalAttack);
                    GameEffectManager.instance.getEffect(E_EFFECT_TYPE.E_CRITICAL_DAMAGE, new Vector3(130, 180), dCriticalAttack);
                    SoundManager.instance.PlayEffect(E_SOUND_EFFECT.E_EFFECT_08);
                    m_StageCamera.shakeCritical();
                }
                else
                {
                    SoundManager.instance.PlayEffectTap();
                    double dAttack = m_pHeroDataManager.Attack;
                    m_UnitManager.targetMonster.damage(dAttack);
                    m_UIHeroInfo.addDamage(dAttack);
                    GameEffectManager.instance.getEffect(E_EFFECT_TYPE.E_NORMAL_DAMAGE, new Vector3(130, 180), dAttack);
                }
            }

            m_BattleFinger.touchScreen();
        }

        /// <summary>
        /// Snow-elf attack deals hero Attack × Value(1) × 0.01. For example, Attack 200 and
        /// Value(1) 30 deal 60. Without a snow elf nothing happens.
        /// </summary>
        private void AttackElf00(Telegram msg)
        {
            double dAttack = m_pHeroDataManager.Attack;
            ElfData snowElf = m_pElfDataManager.SnowElf;
            if (snowElf == null)
            {
                return;
            }

            dAttack *= snowElf.Value(1) * 0.01f;
            m_UnitManager.targetMonster.damage(dAttack);
            GameEffectManager.instance.getEffect(E_EFFECT_TYPE.E_NORMAL_DAMAGE, new Vector3(130, 180), dAttack);
        }

        /// <summary>
        /// Deferring the boss after losing to it. The wait flag is set, and if a waiting boss
        /// exists the button is shown in challenge mode and the hero is aimed at that boss.
        /// </summary>
        private void LoseBoss(Telegram msg)
        {
            SoundManager.instance.PlayEffect(E_SOUND_EFFECT.E_EFFECT_05);
            m_pStageDataManager.isWaitBossBattle = true;
            MonsterUnit monster = m_UnitManager.monsterUnitManager.getWaitBossMonster();

            if (monster == null)
            {
                return;
            }

            m_UIBossButton.gameObject.SetActive(true);
            m_UIBossButton.setBoss(false);

            m_UIEnemyInfo.setMonster(m_UnitManager.onFindMonster(m_UnitManager.heroUnit, monster));
        }

        /// <summary>
        /// Undoes LoseBoss. It clears the wait flag, removes the waiting-boss unit the hero was
        /// aimed at, and retargets the hero to the front monster with the button in boss mode.
        /// </summary>
        private void ChallengeBoss(Telegram msg)
        {
            m_pStageDataManager.isWaitBossBattle = false;
            m_UIBossButton.setBoss(true);
            m_UnitManager.monsterUnitManager.removeWaitBossUnit(m_UnitManager.heroUnit.getTarget);
            m_UIEnemyInfo.setMonster(m_UnitManager.onFindMonster(m_UnitManager.heroUnit, m_UnitManager.monsterUnitManager.getForwardMonster()));
        }

        /// <summary>
        /// Prestige reset. Gameplay and the next banner are disabled, and GameDataManager returns
        /// the keys earned. Records, missions and achievements are updated, every local save is
        /// written, and the remote save runs only when the platform server is connected. The stage
        /// itself is rebuilt after the effect animation ends.
        /// </summary>
        private void Resurrection(Telegram msg)
        {
            m_bStart = false;
            m_bBannerLoad = false;

            GameEffectManager.instance.allRemoveEffect();

            m_nRessurectionKeyCount = GameDataManager.getInstance().Resurrection(); //열쇠갯수 확인

            LocalServer.getInstance().getLocalGameRecord.AccumulateKey += m_nRessurectionKeyCount;
            LocalServer.getInstance().getLocalGameRecord.AccumulateResurrection++;
            GameDataManager.getInstance().dailyMissionDataManager.setMissionValue(E_DAILY_MISSION.E_RESURRECTION_COUNT, 1);
            PlatformManager.Instance.setAchievementResurrection();

            LocalServer.getInstance().saveBaseData();
            LocalServer.getInstance().SaveStageData();
            LocalServer.getInstance().saveMercenaryData();
            LocalServer.getInstance().saveHeroData();
            LocalServer.getInstance().saveGameRecord();

            if (PlatformManager.Instance.IsConeectedServer)
            {
                FirebaseServer.Instance.SaveAllData();
            }

            //이펙트
            m_ResurrectionEffect.gameObject.SetActive(true);
            m_ResurrectionEffect.GetComponent<Animator>().Play("ResurrectionEffect", -1, 0);
            // The animation event later calls onResurrectionEffectComplete, which is the only step
            // that resumes play through initStage.
            m_ResurrectionEffect.onNextStepEvent = onResurrectionEffectComplete;
        }

        /// <summary>
        /// Clears monsters, the hero's target and the map list, then starts a fresh stage load.
        /// startGame sets m_bStart again once the load finishes.
        /// </summary>
        private void onResurrectionEffectComplete()
        {
            m_ResurrectionEffect.gameObject.SetActive(false);
            m_UnitManager.monsterUnitManager.remove();
            m_UnitManager.heroUnit.setTarget(null);
            m_MapManager.removeStageList();
            SceneChanger.instance.able();
            initStage();
        }

        /// <summary>
        /// Called from stageLoadComplete. It shows the resurrection result once with the key count
        /// and then zeroes the count so later stage loads skip it.
        /// </summary>
        private void checkResurrectionResultPopup()
        {
            if (m_nRessurectionKeyCount == 0)
            {
                return;
            }

            PopupHeroResurrectionResult popup = (PopupManager.instance.forcePopup(E_POPUP_TYPE.E_HERO_RESURRECTION_RESULT)) as PopupHeroResurrectionResult;
            popup.setData(m_nRessurectionKeyCount);
            m_nRessurectionKeyCount = 0;
        }

        private void VirtualResurrection(Telegram msg)
        {
            GameDataManager.getInstance().VirtualResurrection();
            LocalServer.getInstance().saveBaseData();
        }

        //전사의 스킬 재사용 시간 초기화
        private void ResetCoolTime(Telegram msg)
        {
            m_pHeroDataManager.resetCoolTime();   
        }

        /// <summary>
        /// Instant kill that deals exactly the target's current Hp. It consumes one special-attack
        /// shop item and saves shop data, but only when the hero can attack and has a target.
        /// </summary>
        private void MortalBlow(Telegram msg)
        {
            if (!m_UnitManager.heroUnit.isAttackAble())
            {
                return;
            }

            if (m_UnitManager.targetMonster == null)
            {
                return;
            }

            double dAttackDamage = m_UnitManager.targetMonster.Hp;
            m_UnitManager.targetMonster.damage(dAttackDamage);
            m_UIHeroInfo.addDamage(dAttackDamage);
            GameEffectManager.instance.getEffect(E_EFFECT_TYPE.E_NORMAL_DAMAGE, new Vector3(130, 180), dAttackDamage);
            GameDataManager.getInstance().shopDataManager.getSpecialAttack.useShopItem();
            LocalServer.getInstance().saveShopData();
        }    
        #endregion

        /// <summary>
        /// Both shop ad handlers play a rewarded video. The reward is granted only in the
        /// completion callback when it reports success.
        /// </summary>
        private void AdsGoldFromShop(Telegram msg)
        {
            AdmobManager.Instance.ShowRewardBasedVideo(ADS_CALL_STATE.SHOP_STATE, onAdsViewCompleteGoldFromShop);
        }

        private void AdsCashFromShop(Telegram msg)
        {
            AdmobManager.Instance.ShowRewardBasedVideo(ADS_CALL_STATE.SHOP_STATE, onAdsViewCompleteCashFromShop);
        }

        /// <summary>
        /// Routes every dispatched message by its type's integer value into the table built in
        /// initGameMessageHandler.
        /// </summary>
        public void onGameMessageHandler(Telegram msg)
        {
            E_MESSAGETYPE type = msg.msg;
            m_pGameMessageHandler[(int)(type)].Invoke(msg);
        }

        
        void onAdsViewCompleteGoldFromShop(bool bSuccess)//상점 광고 보기, 무료 광고 보기
        {
            if (!bSuccess)
            {
                return;
            }

            // The gold amount comes from GoodsAssist and is shown as an effect. FreeCash is not
            // touched here, unlike the cash callback below.
            double pAdsGold = m_pGoodsAssist.getAdsGoldFromShop();
            GameEffectManager.instance.getUIGoldEffect(new Vector3(-246, -212), pAdsGold);
            LocalServer.getInstance().saveBaseData();
            FirebaseServer.Instance.SaveBaseData();
        }

        void onAdsViewCompleteCashFromShop(bool bSuccess)//상점 광고 보기, 무료 광고 보기
        {
            if (!bSuccess)
            {
                return;
            }

            int pAdsCash = m_pGoodsAssist.getAdsCashFromShop();
            GameEffectManager.instance.getUICashEffectForShop(new Vector3(-28, -212), pAdsCash);
            // Cash from a shop ad is added directly to FreeCash, then saved locally and remotely.
            GameDataManager.getInstance().FreeCash += pAdsCash;

            LocalServer.getInstance().saveBaseData();
            FirebaseServer.Instance.SaveBaseData();
        }

        /// <summary>
        /// On pause, the offline timestamp is always saved first. The pause popup and mute are then
        /// skipped while the ad banner popup is on top, during network loading (which ends the
        /// loading overlay instead), when already paused, or while a billing flow is in progress.
        /// On resume, the account and offline gold are checked.
        /// </summary>
        private void OnApplicationPause(bool bPause)
        {
            if (bPause)
            {
                LocalServer.getInstance().getLocalPlayerBaseData.LastOfflineUpdate = GameDataManager.getInstance().CurrentTime;
                LocalServer.getInstance().saveBaseData();
                if (PopupManager.instance.isOpenPopup && PopupManager.instance.getCurrentPopup.PopupType == E_POPUP_TYPE.E_ADS_BANNER)
                {
                    return;
                }

                if(m_bNetworkLoad)
                {
                    SceneChanger.instance.endNetworkLoading();
                    return;
                }      

                if(m_bStopGame)
                {
                    return;
                }

                if (!BillingManager.Instance.IsAppPrograss)
                {
                    PopupManager.instance.forcePopup(E_POPUP_TYPE.E_PAUSE_GAME);
                    m_bStopGame = true;

                    SoundManager.instance.BgmOff();
                    SoundManager.instance.EffectOff();
                }
                
            }
            else
            {
                checkResumeGoogleId();
                checkResumeOfflineGold();
            }
        }

        void checkResumeGoogleId()
        {
            // Only platform accounts are checked on resume. If the account no longer matches,
            // the player is logged out, local data is deleted and the game returns to the title.
            if (LocalServer.getInstance().getLocalLoginInfo.LoginType != (int)DefineType.eLoginType.PLATFORM)
            {
                return;
            }

            if (!GoogleManager.Instance.checkGoogleId())
            {
                PopupCommonAction popup = (PopupManager.instance.forcePopup(E_POPUP_TYPE.E_COMMON_ACTION)) as PopupCommonAction;
                popup.setData(LocalizeManager.getInstance().getText("TEXT_ACCOUNT_NOT_MATCH"), () =>
                {
                    PlatformManager.Instance.Logout(() =>
                    {
                        LocalServer.getInstance().DeleteLocalData();
                        MessageDispatcher.getInstance().dispatchMessage(null, null, E_MESSAGETYPE.E_SCENE_CHANGE_TITLE);
                    });
                });
            }
        }

        /// <summary>
        /// Recomputes offline gold after a resume only when none is pending, so an unclaimed amount
        /// is never overwritten.
        /// </summary>
        void checkResumeOfflineGold()
        {
            if (m_dOfflineGold > 0)
            {
                return;
            }

            m_dOfflineGold = m_pGoodsAssist.checkOfflineGold();
            if (m_dOfflineGold > 0)
            {
                m_InGameUIContainer.ActiveButton(E_GAME_BUTTON.E_OFFLINE_GOLD);
            }
        }

        /// <summary>
        /// Claims the pending offline gold. The popup and effect use the stored amount, then the
        /// amount is zeroed and the button hidden. For example, 1500 pending is shown once and
        /// becomes 0.
        /// </summary>
        private void AcquireOfflineGold(Telegram msg)
        {
            PopupOfflineGold popup = (PopupManager.instance.forcePopup(E_POPUP_TYPE.E_OFFLINE_GOLD)) as PopupOfflineGold;
            popup.setData(m_dOfflineGold);
            GameEffectManager.instance.getUIGoldEffect(new Vector3(0, 0), m_dOfflineGold);
            m_dOfflineGold = 0;
            m_InGameUIContainer.DeactiveButton(E_GAME_BUTTON.E_OFFLINE_GOLD);
        }

        private void AdsElfClick(Telegram msg)
        {
            // Random.Range with integer bounds excludes the maximum, so rand is 0 to 10. Each of
            // the eleven branches below has an equal chance.
            int rand = Random.Range(0, 11);

            if (rand == 0)
            {
                // For example, a stage base gold of 100 makes this reward 500. It is passed to the
                // gold effect and not added to Gold here.
                double m_reward = m_pStageDataManager.getStageBaseGold() * 5f;

                GameEffectManager.instance.getUIGoldEffect(m_InGameUIContainer.m_InGameAdsElfUnit.transform.localPosition, m_reward);
            }
            else if (rand == 1)
            {
                GameDataManager.getInstance().FreeCash++;
                GameEffectManager.instance.getUICashEffectForShop(m_InGameUIContainer.m_InGameAdsElfUnit.transform.localPosition, 1);
            }
            else if (rand == 2)
            {
                // Results 2 to 7 trigger hero skills 0 to 5 (rand − 2), and the UI is refreshed
                // with that skill's data.
                m_pHeroDataManager.HeroSkillList[0].useAdsElfSkill();
                m_InGameUIContainer.setHeroSkillData(m_pHeroDataManager.HeroSkillList[0]);
            }
            else if (rand == 3)
            {
                m_pHeroDataManager.HeroSkillList[1].useAdsElfSkill();
                m_InGameUIContainer.setHeroSkillData(m_pHeroDataManager.HeroSkillList[1]);
            }
            else if (rand == 4)
            {
                m_pHeroDataManager.HeroSkillList[2].useAdsElfSkill();
                m_InGameUIContainer.setHeroSkillData(m_pHeroDataManager.HeroSkillList[2]);
            }
            else if (rand == 5)
            {
                m_pHeroDataManager.HeroSkillList[3].useAdsElfSkill();
                m_InGameUIContainer.setHeroSkillData(m_pHeroDataManager.HeroSkillList[3]);
            }
            else if (rand == 6)
            {
                m_pHeroDataManager.HeroSkillList[4].useAdsElfSkill();
                m_InGameUIContainer.setHeroSkillData(m_pHeroDataManager.HeroSkillList[4]);
            }
            else if (rand == 7)
            {
                m_pHeroDataManager.HeroSkillList[5].useAdsElfSkill();
                m_InGameUIContainer.setHeroSkillData(m_pHeroDataManager.HeroSkillList[5]);
            }
            else if (rand == 8)
            {
                // Results 8 to 10 open the ad-elf popup with a reward kind of 0, 1 or 2 and its
                // amount.
                PopupAdsElfView popup = (PopupManager.instance.forcePopup(E_POPUP_TYPE.E_ADS_ELF)) as PopupAdsElfView;
                popup.setData(0, m_pGoodsAssist.getAdsGoldFromElf());
            }
            else if (rand == 9)
            {
                PopupAdsElfView popup = (PopupManager.instance.forcePopup(E_POPUP_TYPE.E_ADS_ELF)) as PopupAdsElfView;
                popup.setData(1, 5);
            }
            else if (rand == 10)
            {
                PopupAdsElfView popup = (PopupManager.instance.forcePopup(E_POPUP_TYPE.E_ADS_ELF)) as PopupAdsElfView;
                popup.setData(2, 60);
            }
            else
            {
                GameDataManager.getInstance().Gold += m_pStageDataManager.getStageBaseGold() * 5f;
            }
        }

        private void MercenaryStern(Telegram msg)
        {
            GameDataManager.getInstance().mercenaryDataManager.mercenaryStern();
        }

        /// <summary>
        /// Skill damage is a percentage of the target's MaxHp: skill 5's Value(0) plus treasure 8's
        /// Value. For example, MaxHp 1000 with 10 and 5 deals 150. Nothing happens without a target
        /// or when the hero cannot attack.
        /// </summary>
        private void SpecialAttack(Telegram msg)
        {
            if (!m_UnitManager.heroUnit.isAttackAble())
            {
                return;
            }

            if (m_UnitManager.targetMonster == null)
            {
                return;
            }

            double m_atk = m_UnitManager.targetMonster.MaxHp * (m_pHeroDataManager.HeroSkillList[5].Value(0) + GameDataManager.getInstance().treasureDataManager.TreasureList[8].Value) * 0.01f;

            m_UnitManager.targetMonster.damage(m_atk);
            m_UIHeroInfo.addDamage(m_atk);
            GameEffectManager.instance.getEffect(E_EFFECT_TYPE.E_NORMAL_DAMAGE, new Vector3(130,180), m_atk);
        }

        private void GetGold(Telegram msg)
        {
            // Tutorial chain on gold gain. Once gold reaches 5 before the level-up tutorial is
            // cleared, the base tutorial is ended if needed and level-up starts. Otherwise the
            // mercenary-buy tutorial starts when gold covers the first mercenary's price.
            if (GameDataManager.getInstance().Gold >= 5 && !m_TutorialManager.isClearTutorial(E_TUTORIAL.E_LEVEL_UP))
            {
                if (!m_TutorialManager.isClearTutorial(E_TUTORIAL.E_BASE))
                    m_TutorialManager.endTutorial(E_TUTORIAL.E_BASE);
                
                m_TutorialManager.startTutorial(E_TUTORIAL.E_LEVEL_UP);
            }
            else if (!m_TutorialManager.isClearTutorial(E_TUTORIAL.E_MERCENARY_BUY) && GameDataManager.getInstance().Gold >= GameDataManager.getInstance().mercenaryDataManager.MercenaryList[0].Price)
            {
                m_TutorialManager.startTutorial(E_TUTORIAL.E_MERCENARY_BUY);
            }
        }

        /// <summary>
        /// Ending the level-up tutorial may chain straight into the mercenary-buy tutorial. After
        /// that, the hero-skill tutorial starts at hero level 50.
        /// </summary>
        private void HeroLevelUp(Telegram msg)
        {
            if (!m_TutorialManager.isClearTutorial(E_TUTORIAL.E_LEVEL_UP))
            {
                m_TutorialManager.endTutorial(E_TUTORIAL.E_LEVEL_UP);

                if (GameDataManager.getInstance().Gold >= GameDataManager.getInstance().mercenaryDataManager.MercenaryList[0].Price)
                {
                    m_TutorialManager.startTutorial(E_TUTORIAL.E_MERCENARY_BUY);
                }
            }
            else if (!m_TutorialManager.isClearTutorial(E_TUTORIAL.E_HERO_SKILL) && GameDataManager.getInstance().heroDataManager.Level >= 50)
            {
                m_TutorialManager.startTutorial(E_TUTORIAL.E_HERO_SKILL);
            }
        }

        private void HeroAttackAble(Telegram msg)
        {

        }

        /// <summary>
        /// Finishing the mercenary-buy tutorial also retries the attendance popup, because
        /// showTodayAttend waits for that tutorial. The combine tutorial starts once 3 mercenaries
        /// are open.
        /// </summary>
        private void MercenaryBuy(Telegram msg)
        {
            if (!m_TutorialManager.isClearTutorial(E_TUTORIAL.E_MERCENARY_BUY))
            {
                m_TutorialManager.endTutorial(E_TUTORIAL.E_MERCENARY_BUY);
                showTodayAttend();
            }
            else if (!m_TutorialManager.isClearTutorial(E_TUTORIAL.E_MERCENARY_COMBINE) && GameDataManager.getInstance().mercenaryDataManager.OpenMercenaryCount >= 3)
            {
                m_TutorialManager.startTutorial(E_TUTORIAL.E_MERCENARY_COMBINE);
            }

            PlatformManager.Instance.setAchievementMercenary();
        }

        private void MercenaryLevelUp(Telegram msg)
        {

        }

        private void MercenarySkillOpen(Telegram msg)
        {

        }

        private void MercenarySkillAble(Telegram msg)
        {

        }

        /// <summary>
        /// m_bStart is cleared before teardown so Update stops touching managers that remove() is
        /// releasing.
        /// </summary>
        private void SceneChangeMenu(Telegram msg)
        {
            m_bStart = false;
            remove();
            SceneChanger.instance.ChangeScene("Title");
        }

        /// <summary>
        /// Android back key, on key release. It closes the banner, then closes the top popup if one
        /// is open, otherwise asks to exit.
        /// </summary>
        void checkBackButton()
        {
            if (Application.platform != RuntimePlatform.Android)
            {
                return;
            }

            if (!Input.GetKeyUp(KeyCode.Escape))
            {
                return;
            }
            AdmobManager.Instance.CloseBanner();
            if (PopupManager.instance.isOpenPopup)
            {
                PopupManager.instance.removeCurrentPopup();
            }
            else
            {
                PopupManager.instance.forcePopup(E_POPUP_TYPE.E_GAME_EXIT);
            }

            
        }

        /// <summary>
        /// Seconds left before touches are polled again; Update counts it down.
        /// </summary>
        float m_fLastFinger = 0;
        /// <summary>
        /// Touch polling interval of 1/30 s, applied after each new touch is handled.
        /// </summary>
        float m_fAutoFingerCount = 1f / 30f;

        /// <summary>
        /// Turns new touches into tap attacks. Only finger ids 0–4 are tracked, and a finger must
        /// be lifted before it can tap again. A tap counts only with no popup open and inside a
        /// vertical band, which is the menu band when the menu is open and the game band otherwise.
        /// Each call handles at most one began or ended touch before returning.
        /// </summary>
        void checkGameTouch()
        {
            Touch[] touches = Input.touches;

            foreach (Touch touch in touches)
            {
                int nFigerIndex = touch.fingerId;

                if (nFigerIndex >= 5)
                {
                    continue;
                }

                // Moved and stationary touches are ignored, so holding a finger down attacks only
                // once.
                if (touch.phase == TouchPhase.Began)
                {
                    if (!m_bTouch[nFigerIndex])
                    {
                        if (!PopupManager.instance.isOpenPopup)
                        {
                            Vector3 position = touch.position;
                            if (m_UIMenuManager.isOpenMenu)
                            {
                                if(position.y > GameData.MENU_TOUCH_Y_MIN && position.y < GameData.MENU_TOUCH_Y_MAX)
                                {
                                    m_vLastTouchPosition = position;
                                    MessageDispatcher.getInstance().dispatchMessage(null, null, E_MESSAGETYPE.E_ATTACK_HERO_ENEMY);
                                    m_bTouch[nFigerIndex] = true;

                                    GameDataManager.getInstance().dailyMissionDataManager.setMissionValue(E_DAILY_MISSION.E_TAP_COUNT, 1);
                                }                                
                            }
                            else
                            {
                                if (position.y > GameData.GAME_TOUCH_Y_MIN && position.y < GameData.GAME_TOUCH_Y_MAX)
                                {
                                    m_vLastTouchPosition = position;
                                    MessageDispatcher.getInstance().dispatchMessage(null, null, E_MESSAGETYPE.E_ATTACK_HERO_ENEMY);
                                    m_bTouch[nFigerIndex] = true;

                                    GameDataManager.getInstance().dailyMissionDataManager.setMissionValue(E_DAILY_MISSION.E_TAP_COUNT, 1);
                                }
                            }
                            // The polling delay restarts even when the touch fell outside the band
                            // and caused no attack.
                            m_fLastFinger = m_fAutoFingerCount;
                            return;
                        }
                    }                  
                }
                else if (touch.phase == TouchPhase.Ended)
                {
                    m_bTouch[nFigerIndex] = false;
                    return;
                }
            }
            

        }

        /// <summary>
        /// Per-finger flag, indexed by fingerId 0–4, that blocks repeat attacks until that finger's
        /// touch ends.
        /// </summary>
        bool[] m_bTouch = new bool[5];
        /// <summary>
        /// Default effect position used by AttackHeroEnemy until the first counted tap.
        /// </summary>
        Vector3 m_vLastTouchPosition = new Vector3(360, 640, 1);
    }
}
