/*
 * Plays the battle screen through the host's text commands: a tap at (360, 800) strikes the target
 * monster, a wait runs frames and timers, and a press calls a named handler. Each test boots a
 * guest or returning save through Boot. It then checks the live managers, private fields read by
 * reflection, and, through Saved, the JSON files written to the save folder. The boss, stage-clear
 * and ad tests start from sub-stage 8 or 9 with a level-100 hero, so a few taps reach the boss.
 */
using System;
using System.IO;
using System.Linq;
using com.alrivex.battlecat;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.game;
using com.alrivex.battlecat.popup;
using com.alrivex.battlecat.server;
using com.alrivex.battlecat.ui;
using UnityEngine;
using Xunit;

namespace BattleCat.Tests
{
    public class BattleJobsTests
    {
        static GameDataManager Data => GameDataManager.getInstance();
        static StageDataManager Stage => GameDataManager.getInstance().stageDataManager;
        static Popup Current => PopupManager.instance.getCurrentPopup;

        static string Saved(string name) => File.ReadAllText(Path.Combine(Boot.Folder, name + ".json"));

        [Fact]
        public void Battle_TapsKillMonstersGoldLandsAndTheSubStageAdvancesAndIsSaved()
        {
            Boot.Guest();
            double gold = Data.Gold;

            Boot.Until("tap 360 800 5", () => LocalServer.getInstance().getLocalGameRecord.AccumulateMonsterKill > 0);
            // Checked before any wait has run; the next line then allows up to ten half-second
            // waits for the gold to rise.
            Assert.Equal(gold, Data.Gold);                       // the gold is still flying
            Boot.Until("wait 0.5", () => Data.Gold > gold, 10);       // and lands
            Assert.True(Stage.currentMonstIndex >= 1);

            // By the time the sub-stage reaches 1 it must already be saved to LocalStageData.json,
            // and the kills so far must have brought in more than 5 gold.
            Boot.Until("tap 360 800 10", () => Stage.currentSubStage == 1);
            Assert.Contains("\"SubStage\":1", Saved("LocalStageData"));
            Assert.True(Data.Gold > gold + 5);
        }

        [Fact]
        public void TapAttack_InsideTheBandDamagesSometimesCritically_OutsideOrUnderAPopupNothing()
        {
            GameScene scene = Boot.Guest();
            Boot.Until("wait 0.5", () => scene.m_UnitManager.heroUnit.isAttackAble() && scene.m_UnitManager.targetMonster != null, 20);
            MonsterUnit target = scene.m_UnitManager.targetMonster;
            double hp = target.Hp;

            // The tap at y 100 falls outside the band, and the tap at y 800 lands while the stage
            // map popup is open, so the HP must be exactly unchanged.
            Boot.Do("tap 360 100");
            Boot.Do("press StageNameDisplay.onClickStageDisplay");
            Boot.Do("tap 360 800");
            Assert.Equal(hp, target.Hp);
            Boot.Do("press StageMapPopup.close");
            Boot.Do("wait 1");

            Boot.Do("tap 360 800");
            Assert.Equal(hp - Data.heroDataManager.Attack, target.Hp);
            Boot.Do("tap 360 800");                              // each tap strikes once, none is lost
            Assert.Equal(hp - 2 * Data.heroDataManager.Attack, target.Hp);

            bool critical = false;
            // Makes up to 3000 taps. A tap counts as critical only when the same monster is still
            // targeted after it and its HP fell by CriticalAttack within 1e-6, so a tap that kills
            // the monster or changes the target never counts.
            for (int i = 0; i < 3000 && !critical; i++)
            {
                target = scene.m_UnitManager.targetMonster;
                hp = target != null ? target.Hp : 0;
                Boot.Do("tap 360 800");
                critical = target != null && scene.m_UnitManager.targetMonster == target && Math.Abs(hp - target.Hp - Data.heroDataManager.CriticalAttack) < 1e-6;
            }
            Assert.True(critical);
        }

        [Fact]
        public void BossFight_SubStage9EntersTheBossMap_TheTimerLoses_ChallengeAgain_KillOpensStageClear()
        {
            GameScene scene = Boot.Returning(8, 9, 100);

            Boot.Until("tap 360 800 5", () => Boot.Get<bool>(scene, "m_bBossMap"));
            Assert.Equal(9, Stage.currentSubStage);

            Boot.Until("tap 360 800 5", () => scene.m_UnitManager.targetMonster != null && scene.m_UnitManager.targetMonster.isStageBoss);
            // Allows up to 40 one-second waits for the boss timer to run out; the target is then
            // no longer the stage boss, and the single UIBossButton is active.
            Boot.Until("wait 1", () => Stage.isWaitBossBattle, 40);
            Assert.False(scene.m_UnitManager.targetMonster.isStageBoss);
            Assert.True(EngineHost.Objects<UIBossButton>().Single().gameObject.activeSelf);

            Boot.Do("press UIBossButton.onClickChallengeBoss");
            Assert.False(Stage.isWaitBossBattle);
            Assert.True(scene.m_UnitManager.targetMonster.isStageBoss);
            Boot.Until("tap 360 800 5", () => Current is PopupStageClear, 60);
            Assert.Equal(1, Stage.currentMainStage);
            Assert.Contains("\"MainStage\":1", Saved("LocalStageData"));
        }

        [Fact]
        public void StageClear_TheAdSpinsAndAddsPriceTimesRate()
        {
            Boot.Returning(9, 9, 100);
            Boot.Until("tap 360 800 5", () => Current is PopupStageClear, 60);
            Boot.Do("wait 3");                                   // the boss gold lands
            PopupStageClear clear = (PopupStageClear)Current;
            // m_dPrice is read by reflection after the boss gold has landed, so the later
            // comparison sees only what the ad adds.
            double gold = Data.Gold, price = Boot.Get<double>(clear, "m_dPrice");

            Boot.Do("press PopupStageClear.onClickAdsView");
            Boot.Do("wait 0.5");

            PopupSpinAnimation spin = Assert.IsType<PopupSpinAnimation>(Current);
            // Within half a second the ad replaces the popup with PopupSpinAnimation and adds
            // price × m_fBonusRate; for example, a price of 100 and a rate of 2 would add 200.
            Assert.Equal(gold + price * Boot.Get<float>(spin, "m_fBonusRate"), Data.Gold);
        }

        [Fact]
        public void StageClear_TheCountdownMovesOnWithoutASpin()
        {
            GameScene scene = Boot.Returning(9, 9, 100);
            Boot.Until("tap 360 800 5", () => Current is PopupStageClear, 60);
            Boot.Do("wait 3");
            double gold = Data.Gold;

            // Eleven seconds after the clear with no press, both popups are gone, the boss map is
            // left, no gold was added and the main stage is still 1.
            Boot.Do("wait 8");

            Assert.False(Current is PopupStageClear || Current is PopupSpinAnimation);
            Assert.False(Boot.Get<bool>(scene, "m_bBossMap"));
            Assert.Equal(gold, Data.Gold);
            Assert.Equal(1, Stage.currentMainStage);
        }

        [Fact]
        public void StageMap_TheStageDisplayOpensTheMapOfCastles()
        {
            Boot.Guest();
            Boot.Do("press StageNameDisplay.onClickStageDisplay");

            StageMapPopup map = Assert.IsType<StageMapPopup>(Current);
            // Each of the 30 icons must hold the very sprite SpriteManager returns for its Castle
            // table row's Resource_Index, cast to E_CASTLE.
            Assert.Equal(30, map.m_StageMapIconList.Length);
            for (int i = 0; i < 30; i++)
                Assert.Same(SpriteManager.instance.getCastleIconSprite((E_CASTLE)DataTableManager.getInstance().dataTable.Castle[i].Resource_Index), map.m_StageMapIconList[i].m_CastleIcon.sprite);
            Assert.Equal(map.m_StageMapIconList[0].transform.localPosition.y - 60f, map.m_Arrow.transform.localPosition.y);
        }

        // The save as if the player had left that many seconds ago, then a second start.
        static GameScene ComeBack(double secondsAway)
        {
            string path = Path.Combine(Boot.Folder, "LocalPlayerBaseData.json");
            LocalPlayerBaseData data = JsonUtility.FromJson<LocalPlayerBaseData>(File.ReadAllText(path));
            // LastOfflineUpdate is moved back by secondsAway in the saved file before
            // Title(Boot.Folder) restarts on the same folder, so the second start reads the edited
            // value.
            data.LastOfflineUpdate -= secondsAway;
            File.WriteAllText(path, JsonUtility.ToJson(data));
            Boot.Title(Boot.Folder);
            return Boot.Started();
        }

        [Fact]
        public void OfflineGold_ASecondStartAfterTimeAwayOffersItAndTheButtonAddsIt_CappedAt3Days()
        {
            Boot.Guest();
            // Pausing saves LastOfflineUpdate, which ComeBack then edits.
            Boot.Do("pause");
            GameScene scene = ComeBack(0);
            Assert.False(scene.m_InGameUIContainer.m_OfflineGoldButton.activeSelf);    // under 60 s away
            Assert.Equal(0, Boot.Get<double>(scene, "m_dOfflineGold"));

            scene = ComeBack(4 * 86400);
            double offered = Boot.Get<double>(scene, "m_dOfflineGold");
            Assert.True(offered > 0);
            Assert.True(scene.m_InGameUIContainer.m_OfflineGoldButton.activeSelf);
            double gold = Data.Gold;
            Boot.Do("press InGameUIContainer.onClickOfflineGold");
            Assert.IsType<PopupOfflineGold>(Current);
            Assert.False(scene.m_InGameUIContainer.m_OfflineGoldButton.activeSelf);
            Boot.Do("wait 3");
            Assert.Equal(gold + offered, Data.Gold, 6);

            scene = ComeBack(10 * 86400);
            // Ten days away (864000 s) yields the same offer as four days (345600 s), since both
            // are past the three-day cap of 259200 s.
            Assert.Equal(offered, Boot.Get<double>(scene, "m_dOfflineGold"));
        }

        [Fact]
        public void GoldBuff_TheAdRaisesStageGoldFor2Hours_The11thOfADayIsRefused()
        {
            Boot.Guest();
            double baseGold = Stage.getStageBaseGold();
            Boot.Do("press InGameUIContainer.onClickGoldSole");
            Boot.Do("press PopupCatSoleGold.onAdsView");
            Boot.Do("wait 0.5");

            Assert.Equal(1, Data.GoldSoleCount);
            Assert.True(Data.isGoldSoleBuff);
            // The buff ends 7200 s (two hours) after the view time and multiplies the stage base
            // gold by 1.25; the count is written to the save at once.
            Assert.Equal(Data.ViewGoldSoleTime + 7200, Data.EndGoldSoleTime);
            Assert.Equal(baseGold * 1.25, Stage.getStageBaseGold(), 6);
            Assert.Contains("\"GoldSoleCount\":1", Saved("LocalPlayerBaseData"));

            // The daily count is set to 10 directly, so the next ad view is refused: the count
            // stays 10 and PopupCatSoleGold stays open.
            Data.GoldSoleCount = 10;
            Boot.Do("press InGameUIContainer.onClickGoldSole");
            Boot.Do("press PopupCatSoleGold.onAdsView");
            Boot.Do("wait 0.5");
            Assert.Equal(10, Data.GoldSoleCount);
            Assert.IsType<PopupCatSoleGold>(Current);
        }

        [Fact]
        public void AdsFairy_AClickGivesOneReward_TheAdPathGrantsItsGoldOnce()
        {
            GameScene scene = Boot.Guest();
            InGameAdsElfUnit fairy = scene.m_InGameUIContainer.m_InGameAdsElfUnit;
            PopupAdsElfView view = null;
            bool goldClick = false;
            // Each round forces the fairy in, waits and clicks it. A click yields either a popup
            // or a direct reward. A direct reward is followed by a second click that must add
            // nothing, and a gold-only change must equal five times the stage base gold read
            // before the click.
            for (int i = 0; i < 100 && (view == null || !goldClick); i++)
            {
                EngineHost.Invoke(() => fairy.changeStateMove());   // the fairy flies in (after 180 s)
                Boot.Do("wait 1");
                double gold = Data.Gold, cash = Data.FreeCash, fiveTimesBase = Stage.getStageBaseGold() * 5;
                Boot.Do("press InGameAdsElfUnit.onClickAdsElfUnit");
                // A reward-type-0 popup is kept only after a direct gold reward has been seen. A
                // kept popup is left open and the loop ends once both are found, so it is still
                // current for the ad press below. Any other popup is closed.
                if (Current is PopupAdsElfView v && Boot.Get<int>(v, "m_nRewardType") == 0 && goldClick) view = v;
                else if (Current != null) Boot.Do("press " + Current.GetType().Name + ".close");
                else
                {
                    Boot.Do("press InGameAdsElfUnit.onClickAdsElfUnit");   // leaving: no second reward
                    Boot.Do("wait 3");
                    if (Data.Gold != gold && Data.FreeCash == cash)
                    {
                        Assert.Equal(gold + fiveTimesBase, Data.Gold, 6);
                        goldClick = true;
                    }
                }
            }
            Assert.True(goldClick);
            Assert.NotNull(view);

            // The ad view adds m_dRewardValue once and closes the popup, and AccumulateAdFairy
            // must be exactly 1 after all the clicks.
            double before = Data.Gold, reward = Boot.Get<double>(view, "m_dRewardValue");
            Boot.Do("press PopupAdsElfView.onAdsView");
            Boot.Do("wait 3");
            Assert.Null(Current);
            Assert.Equal(before + reward, Data.Gold, 6);
            Assert.Equal(1, LocalServer.getInstance().getLocalGameRecord.AccumulateAdFairy);
        }

        [Fact]
        public void Pause_SavesAndOpensThePausePopup_CloseResumes_BackClosesOrAsksToExit_ExitEndsTheRun()
        {
            GameScene scene = Boot.Guest();
            Boot.Do("pause");
            Assert.IsType<PopupGamePause>(Current);
            Assert.True(Boot.Get<bool>(scene, "m_bStopGame"));
            Assert.Equal(LocalServer.getInstance().getLocalPlayerBaseData.LastOfflineUpdate,
                JsonUtility.FromJson<LocalPlayerBaseData>(Saved("LocalPlayerBaseData")).LastOfflineUpdate);
            Assert.NotEqual(0, LocalServer.getInstance().getLocalPlayerBaseData.LastOfflineUpdate);

            Boot.Do("resume");
            Boot.Do("press PopupGamePause.close");
            Boot.Do("wait 1");
            Assert.False(Boot.Get<bool>(scene, "m_bStopGame"));
            Assert.Null(Current);

            Boot.Do("press StageNameDisplay.onClickStageDisplay");
            // Escape first closes the open stage map; with no popup left, a second escape opens
            // PopupGameExit, whose exit button quits the engine host.
            Boot.Do("key escape");
            Assert.Null(Current);
            Boot.Do("key escape");
            Assert.IsType<PopupGameExit>(Current);

            Boot.Do("press PopupGameExit.onGameExit");
            Assert.True(EngineHost.HasQuit);
        }
    }
}
