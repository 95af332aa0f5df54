/*
 * Exercises single game parts through the calls the game itself makes: the hero state machine, the
 * timer's new-day check, record upload and readback, the popup manager, the local save server, the
 * message dispatcher, the billing flow and a short battle. Each test boots a title or guest game
 * through Boot and moves time only with Boot.Do("wait ...") or a direct update call. Calls into
 * scenes, coroutines and singletons go through EngineHost.Invoke, while the assertions run outside
 * it. Values delivered by callbacks are read only after a wait.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.alrivex.battlecat;
using com.alrivex.battlecat.ai;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.game;
using com.alrivex.battlecat.game.unit;
using com.alrivex.battlecat.message;
using com.alrivex.battlecat.popup;
using com.alrivex.battlecat.server;
using UnityEngine;
using Xunit;

namespace BattleCat.Tests
{
    // The parts the jobs run on, each called as the game calls it.
    public class PartsTests
    {
        [Fact]
        public void HeroStateMachineEntersChangesRunsAndReverts()
        {
            HeroUnit hero = Boot.Guest().m_UnitManager.getHeroLeader();
            var machine = new StateMachine<HeroUnit>(hero);

            // With no current state set, changeState is expected to do nothing: the current state
            // stays null instead of becoming Move.
            machine.changeState(AiHeroMove.getInstance());
            Assert.Null(machine.getCurrentState);

            machine.setCurrentState(AiHeroIdle.getInstance());
            // Changing from Idle to Move records Idle as the previous state and, by the assertion
            // below, sets the hero's animation to E_ANIM_0.
            machine.changeState(AiHeroMove.getInstance());
            Assert.True(machine.isInState(AiHeroMove.getInstance()));
            Assert.Same(AiHeroIdle.getInstance(), machine.getPreviousState);
            Assert.Equal(E_ANIMATION.E_ANIM_0, hero.m_HeroMotionController.CurrentAnimation);

            float x = hero.transform.position.x;
            // One update with a 1/30 s step must move the hero to the right, so Move's per-frame
            // work shifts the transform.
            machine.update(1 / 30f);
            Assert.True(hero.transform.position.x > x);

            // Revert swaps current and previous, so two reverts toggle Idle and Move and do not
            // walk further back; each entry also resets the animation (E_ANIM_1 for Idle).
            machine.revertToPreviousState();
            Assert.True(machine.isInState(AiHeroIdle.getInstance()));
            Assert.Equal(E_ANIMATION.E_ANIM_1, hero.m_HeroMotionController.CurrentAnimation);
            machine.revertToPreviousState();
            Assert.True(machine.isInState(AiHeroMove.getInstance()));
        }

        [Fact]
        public void NewDayOnlyAcrossMidnightOnceServerTimeIsKnown()
        {
            Boot.Title();
            // Before the title has fetched server time, the check answers false even for a time
            // one full DAY in the past.
            Assert.False(GameTimer.Instance.isServerTime());
            double yesterday = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + GameTimer.Instance.INIT_TIME * 3600 - GameTimer.Instance.DAY;
            Assert.False(GameTimer.Instance.checkNewDayToTime(yesterday));

            Boot.Do("wait 1");
            Assert.True(GameTimer.Instance.isServerTime());
            // Boot.Get reads the private start time by field name, so renaming m_dStartTime breaks
            // this test.
            double start = Boot.Get<double>(GameTimer.Instance, "m_dStartTime");
            // Floors the start to a whole multiple of DAY; with DAY = 86400 and start = 100000,
            // midnight is 86400.
            double midnight = Math.Floor(start / GameTimer.Instance.DAY) * GameTimer.Instance.DAY;
            // The boundary second itself counts as today, and one second before it counts as a new
            // day, so the comparison is strict below midnight.
            Assert.False(GameTimer.Instance.checkNewDayToTime(midnight));
            Assert.True(GameTimer.Instance.checkNewDayToTime(midnight - 1));
        }

        [Fact]
        public void FirebaseRecordIsWrittenAndReadBack()
        {
            Boot.Title();
            Boot.Do("wait 1");
            string json = null;
            EngineHost.Invoke(() =>
            {
                FireBaseManager pFirebase = Singleton<FireBaseManager>.Instance;
                pFirebase.FireBaseInit();
                pFirebase.UpLoadRawData("LocalPlayerBaseData", "player1", new LocalPlayerBaseData { Gold = 1234, Key = 5 });
                // GetUserData is a coroutine, so it is started on the manager and delivers its
                // result only after frames run.
                pFirebase.StartCoroutine(pFirebase.GetUserData("LocalPlayerBaseData", "player1", value => json = value));
            });
            Assert.Null(json);
            Boot.Do("wait 0.1");
            // The stored value comes back as JSON text, which JsonUtility must map onto the same
            // LocalPlayerBaseData fields.
            LocalPlayerBaseData pRecord = JsonUtility.FromJson<LocalPlayerBaseData>(json);
            Assert.Equal(1234, pRecord.Gold);
            Assert.Equal(5, pRecord.Key);
        }

        [Fact]
        public void ServerTimeComesFromTheTimeServerOrElseTheDeviceClock()
        {
            Boot.Title();
            Boot.Do("wait 1");
            Assert.True(GameTimer.Instance.isServerTime());
            // After the wait, CurrentTime minus INIT_TIME hours must be within 60 seconds of UTC
            // now.
            Assert.InRange(GameTimer.Instance.CurrentTime - GameTimer.Instance.INIT_TIME * 3600, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60, DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 60);

            // The time server's host entry is removed so the request fails; finally puts it back
            // so later tests reach the server again.
            string host = EngineHost.Settings.HostMap["api.timeserver.example"];
            EngineHost.Settings.HostMap.Remove("api.timeserver.example");
            try
            {
                bool bDone = false;
                // The coroutine needs a MonoBehaviour to run on; Single throws unless exactly one
                // TitleScene exists.
                TitleScene title = EngineHost.Objects<TitleScene>().Single();
                EngineHost.Invoke(() => title.StartCoroutine(GameTimer.Instance.setServerStartTime(() => bDone = true)));
                Boot.Do("wait 0.1");
                // Even on failure the callback runs, isServerTime turns false, and CurrentTime
                // still tracks the device clock within a minute.
                Assert.True(bDone);
                Assert.False(GameTimer.Instance.isServerTime());
                Assert.InRange(GameTimer.Instance.CurrentTime - GameTimer.Instance.INIT_TIME * 3600, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60, DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 60);
            }
            finally
            {
                EngineHost.Settings.HostMap["api.timeserver.example"] = host;
            }
        }

        [Fact]
        public void EveryRequestedPopupOpensAsTheClassOfItsType()
        {
            Boot.Guest();
            // Maps every popup type to the exact class forcePopup must return; the last six are
            // expected as the base Popup class.
            var pDeclared = new Dictionary<E_POPUP_TYPE, Type>
            {
                [E_POPUP_TYPE.E_ADS_BANNER] = typeof(PopupAdsBanner),
                [E_POPUP_TYPE.E_ADS_ELF] = typeof(PopupAdsElfView),
                [E_POPUP_TYPE.E_CAT_GOLD_SOLE] = typeof(PopupCatSoleGold),
                [E_POPUP_TYPE.E_COMBINE_INFO] = typeof(PopupMercenaryCombineInfo),
                [E_POPUP_TYPE.E_COMBINE_SUCCESS] = typeof(PopupMercenaryCombineSuccess),
                [E_POPUP_TYPE.E_COMMON_ACTION] = typeof(PopupCommonAction),
                [E_POPUP_TYPE.E_DAILY_MISSION] = typeof(PopupDailyMission),
                [E_POPUP_TYPE.E_ELF_BUY] = typeof(PopupBuyElfConfirm),
                [E_POPUP_TYPE.E_GAME_EXIT] = typeof(PopupGameExit),
                [E_POPUP_TYPE.E_HERO_RESURRECTION] = typeof(PopupHeroResurrection),
                [E_POPUP_TYPE.E_HERO_RESURRECTION_RESULT] = typeof(PopupHeroResurrectionResult),
                [E_POPUP_TYPE.E_HERO_UNIT_MANAGE] = typeof(PopupHeroManage),
                [E_POPUP_TYPE.E_HERO_UNIT_OPEN] = typeof(PopupHeroUnitOpen),
                [E_POPUP_TYPE.E_LOAD_DATA] = typeof(PopupLoadData),
                [E_POPUP_TYPE.E_LOGOUT] = typeof(PopupLogout),
                [E_POPUP_TYPE.E_MERCENARY_LIBRARY] = typeof(PopupMercenaryCombineLabrary),
                [E_POPUP_TYPE.E_MERCENARY_LIST_COMBINE] = typeof(PopupMercenaryListCombine),
                [E_POPUP_TYPE.E_MERCENARY_MANAGE] = typeof(PopupMercenaryManage),
                [E_POPUP_TYPE.E_MY_INFO] = typeof(PopupMyInfo),
                [E_POPUP_TYPE.E_OFFLINE_GOLD] = typeof(PopupOfflineGold),
                [E_POPUP_TYPE.E_OPTION] = typeof(PopupOption),
                [E_POPUP_TYPE.E_PAUSE_GAME] = typeof(PopupGamePause),
                [E_POPUP_TYPE.E_SAVE_DATA] = typeof(PopupSaveData),
                [E_POPUP_TYPE.E_SELECT_LANG] = typeof(PopupSelectLanguage),
                [E_POPUP_TYPE.E_SHOP_BUY_CONFIRM] = typeof(PopupShopItemConfirm),
                [E_POPUP_TYPE.E_SHOP_COMMON] = typeof(PopupShopCommon),
                [E_POPUP_TYPE.E_SHOP_COMPLETE] = typeof(PopupShopComplete),
                [E_POPUP_TYPE.E_SPIN_ANIMATION] = typeof(PopupSpinAnimation),
                [E_POPUP_TYPE.E_STAGE_CLEAR] = typeof(PopupStageClear),
                [E_POPUP_TYPE.E_TODAY_ATTEND] = typeof(PopupTodayAttend),
                [E_POPUP_TYPE.E_TRESUARE_BUY] = typeof(PopupTreasureBuy),
                [E_POPUP_TYPE.E_TRESUARE_GET] = typeof(PopupTreasureGet),
                [E_POPUP_TYPE.E_TRESUARE_INFO] = typeof(PopupTreasureInfo),
                [E_POPUP_TYPE.E_TRESUARE_SHORTAGE_KEY] = typeof(PopupTreasureShortageKey),
                // No class declares these: the scene holds them as plain popups.
                [E_POPUP_TYPE.E_SHOP_OFFLINE] = typeof(Popup),
                [E_POPUP_TYPE.E_TUTORIAL_COMBINE] = typeof(Popup),
                [E_POPUP_TYPE.E_TUTORIAL_ELF] = typeof(Popup),
                [E_POPUP_TYPE.E_TUTORIAL_HERO_MANAGE] = typeof(Popup),
                [E_POPUP_TYPE.E_TUTORIAL_HERO_SKILL] = typeof(Popup),
                [E_POPUP_TYPE.E_TUTORIAL_TREASURE] = typeof(Popup),
            };
            // Failures are collected instead of asserted one by one, so a single run reports every
            // wrong popup type.
            var pWrong = new List<string>();
            foreach (var pair in pDeclared)
            {
                Popup pPopup = null;
                // A throwing forcePopup is recorded with its exception name and message, and the
                // loop moves on to the next type.
                try { EngineHost.Invoke(() => pPopup = PopupManager.instance.forcePopup(pair.Key)); }
                catch (Exception e) { pWrong.Add(pair.Key + ": " + e.GetType().Name + " " + e.Message); continue; }
                // Exact type equality is used, so a subclass also counts as wrong; PopupType is
                // checked only for the declared subclasses.
                if (pPopup == null || pPopup.GetType() != pair.Value || (pair.Value != typeof(Popup) && pPopup.PopupType != pair.Key))
                    pWrong.Add(pair.Key + ": " + (pPopup == null ? "null" : pPopup.GetType().Name + " " + pPopup.PopupType));
            }
            Assert.Empty(pWrong);
        }

        [Fact]
        public void ASaveIsReadBackByAFreshLocalServerUntilDeleted()
        {
            Boot.Guest();
            GameDataManager.getInstance().Gold = 4321;
            // saveBaseData copies the Gold set in game data into the local save.
            EngineHost.Invoke(() => LocalServer.getInstance().saveBaseData());

            // Dropping the singleton makes getInstance build a new server, so 4321 can only come
            // from what saveBaseData stored.
            LocalServer.m_pInstance = null;
            Assert.Equal(4321, LocalServer.getInstance().getLocalPlayerBaseData.Gold);
            Assert.False(LocalServer.getInstance().isNewUser());

            // After DeleteLocalData the current instance already reports a new user, and a rebuilt
            // one starts with Gold 0.
            EngineHost.Invoke(() => LocalServer.getInstance().DeleteLocalData());
            Assert.True(LocalServer.getInstance().isNewUser());
            LocalServer.m_pInstance = null;
            Assert.Equal(0, LocalServer.getInstance().getLocalPlayerBaseData.Gold);
        }

        [Fact]
        public void ADelayedMessageArrivesOnlyAfterItsDelay()
        {
            Boot.Title();
            var pReceived = new List<E_MESSAGETYPE>();
            MessageDispatcher.getInstance().onMessageHandler += telegram => pReceived.Add(telegram.msg);
            // Null sender and receiver with a delay of 1 second; the handler records only the
            // message type.
            EngineHost.Invoke(() => MessageDispatcher.getInstance().dispatchMessage(null, null, E_MESSAGETYPE.E_DEAD_MONSTER, 1f));
            // Nothing may arrive by 0.9 s, and exactly one message must arrive by 1.1 s.
            Boot.Do("wait 0.9");
            Assert.Empty(pReceived);
            Boot.Do("wait 0.2");
            Assert.Equal(new[] { E_MESSAGETYPE.E_DEAD_MONSTER }, pReceived);
        }

        [Fact]
        public void FirebaseSaveBringsTheValuesBackOnLoad()
        {
            Boot.Guest();
            GameDataManager.getInstance().Gold = 777;
            EngineHost.Invoke(() =>
            {
                LocalServer.getInstance().saveBaseData();
                FirebaseServer.Instance.SaveAllData();
            });
            // The local copy is overwritten with 1, so a later 777 can only come from the remote
            // load.
            GameDataManager.getInstance().Gold = 1;
            EngineHost.Invoke(() => LocalServer.getInstance().saveBaseData());
            Assert.Equal(1, LocalServer.getInstance().getLocalPlayerBaseData.Gold);

            bool bDone = false;
            // LoadAllData is asynchronous and signals completion through its callback.
            EngineHost.Invoke(() => FirebaseServer.Instance.LoadAllData(() => bDone = true));
            Boot.Do("wait 0.2");
            Assert.True(bDone);
            Assert.Equal(777, LocalServer.getInstance().getLocalPlayerBaseData.Gold);
            // A fresh LocalServer still reads 777, so the load also rewrote the local save and did
            // not only change memory.
            LocalServer.m_pInstance = null;
            Assert.Equal(777, LocalServer.getInstance().getLocalPlayerBaseData.Gold);
        }

        [Fact]
        public void AnUnpaidPurchaseEndsInTheFailurePopupWithNoCash()
        {
            Boot.Guest();
            GameDataManager pGame = GameDataManager.getInstance();
            int nCash = pGame.Cash;
            // Picks the first in-app-priced shop row with a positive Function.
            ShopData pRow = pGame.shopDataManager.ShopList.First(s => s.PriceType == (int)E_PRICE_TYPE.E_PRICE_TYPE_IAP && s.Function > 0);
            EngineHost.Invoke(() => BillingManager.Instance.BuyProductIndex(pRow.Index));
            // Right after the call the purchase is marked in progress; 0.1 s later the flag is
            // cleared.
            Assert.True(BillingManager.Instance.IsAppPrograss);
            Boot.Do("wait 0.1");
            Assert.False(BillingManager.Instance.IsAppPrograss);
            // The failure shows in PopupShopCommon with its message, and Cash stays at its value
            // from before the purchase.
            Assert.IsType<PopupShopCommon>(PopupManager.instance.getCurrentPopup);
            Assert.Contains("The purchase failed.", Boot.Screen());
            Assert.Equal(nCash, pGame.Cash);
        }

        [Fact]
        public void HeroAndMercenaryWalkToTheFirstMonsterAndKillIt()
        {
            GameScene scene = Boot.Guest();
            // Enough gold to pay for unlocking the first mercenary slot below.
            GameDataManager.getInstance().Gold = 1000000;
            Boot.Do("press UIMenuManager.onClickMercenaryTab");
            Boot.Do("press UIMercenarySlot[0].onClickLockLevel");
            HeroUnit hero = scene.m_UnitManager.getHeroLeader();
            // Single asserts that unlocking produced exactly one mercenary on the field.
            MercenaryUnit merc = EngineHost.Objects<MercenaryUnit>().Single();
            float fHeroX = hero.transform.position.x, fMercX = merc.transform.position.x;
            MonsterUnit pDead = null;
            double dDeadHp = -1;
            // Keeps only the first dead-monster message and the monster's hp at that moment; later
            // deaths are ignored.
            MessageDispatcher.getInstance().onMessageHandler += telegram =>
            {
                if (telegram.msg == E_MESSAGETYPE.E_DEAD_MONSTER && pDead == null)
                {
                    pDead = (MonsterUnit)telegram.sender;
                    dDeadHp = pDead.m_dHp;
                }
            };

            var heroMachine = Boot.Get<StateMachine<HeroUnit>>(hero, "m_pStateMachine");
            // Waits in 0.1 s steps, at most 15 s in total, until the hero's own machine enters the
            // attack state.
            for (int i = 0; i < 150 && !heroMachine.isInState(AiHeroAttack.getInstance()); i++)
                Boot.Do("wait 0.1");
            MonsterUnit pTarget = scene.m_UnitManager.targetMonster;
            Assert.True(heroMachine.isInState(AiHeroAttack.getInstance()));
            Assert.True(hero.transform.position.x > fHeroX);
            // The hero must stop 0.6 units left of the targeted monster, compared to 3 decimal
            // places.
            Assert.Equal(pTarget.transform.position.x - 0.6f, hero.transform.position.x, 3);

            // Gives the kill up to 120 one-second waits.
            for (int i = 0; i < 120 && pDead == null; i++)
                Boot.Do("wait 1");
            // The first monster to die must be the targeted one, with hp exactly 0, and the
            // mercenary must have moved right as well.
            Assert.Same(pTarget, pDead);
            Assert.Equal(0d, dDeadHp);
            Assert.True(merc.transform.position.x > fMercX);
        }
    }
}
