/*
 * Exercises the hero menu as a player would. Each test boots a new guest through Boot and presses
 * named handlers of the hero, treasure and unit widgets. It then checks the hero and game data
 * managers, the files in the save folder and the screen text. Gold, cash and keys are set directly
 * on GameDataManager before the presses, so every check can be an exact price, and level prices
 * are recomputed with Price.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.alrivex.battlecat;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.game;
using com.alrivex.battlecat.message;
using com.alrivex.battlecat.popup;
using com.alrivex.battlecat.ui.menu;
using UnityEngine;
using Xunit;

namespace BattleCat.Tests
{
    // The hero's jobs (level up, skills, units, treasures, resurrection), pressed as the player does.
    public class HeroJobsTests
    {
        static GameDataManager Data => GameDataManager.getInstance();
        static HeroDataManager Hero => GameDataManager.getInstance().heroDataManager;
        static Popup Current => PopupManager.instance.getCurrentPopup;

        // The hero's level price of HeroDataManager.getLevelPrice without treasures, summed over the levels from..to.
        static double Price(int from, int to) =>
            Enumerable.Range(from, to - from + 1).Sum(l => Math.Round(5d * Math.Pow(1.075f, l - 1)));

        static void Page(string tab)
        {
            Boot.Guest();
            Boot.Do("press UIMenuManager." + tab);
            Boot.Do("wait 1");
        }

        [Fact]
        public void LevelUpButtonsTakeTheLevelPriceAndRaiseTheLevel()
        {
            Page("onClickHeroTab");
            var slot = EngineHost.Objects<UIHeroLevelUpSlot>().First();

            Data.Gold = 4;
            Boot.Do("press UIHeroLevelUpSlot.onClickUpgrade");
            // Four gold is below level 1's price of 5, so the press changes neither the level nor
            // the gold.
            Assert.Equal((1, 4d), (Hero.Level, Data.Gold));

            Data.Gold = 1e7;
            for (int i = 0; i < 3; i++) Boot.Do("press UIHeroLevelUpSlot.onClickUpgrade");
            Assert.Equal((4, 1e7 - Price(1, 3)), (Hero.Level, Data.Gold));
            Assert.True(slot.m_OnceLevelUp10Button.activeSelf);

            // This is one gold short of the ten levels 5 to 14 above level 4, so the bulk press
            // must do nothing.
            Data.Gold = Price(5, 14) - 1;
            Boot.Do("press UIHeroLevelUpSlot.onClickUpgrade10");
            Assert.Equal((4, Price(5, 14) - 1), (Hero.Level, Data.Gold));

            Data.Gold = 1e7;
            Boot.Do("press UIHeroLevelUpSlot.onClickUpgrade10");
            Assert.Equal((14, 1e7 - Price(5, 14)), (Hero.Level, Data.Gold));
            // Over half a second later the shown offer still holds; after it no bulk offer is left, and its buttons go.
            Boot.Do("wait 0.6");
            Assert.True(slot.m_OnceLevelUp100Button.activeSelf);
            Boot.Do("press UIHeroLevelUpSlot.onClickUpgrade100");
            // Together, the two bulk presses took Price(5, 14) and Price(15, 114), written as the
            // single sum Price(5, 114); level 14 plus 100 gives 114.
            Assert.Equal((114, 1e7 - Price(5, 114)), (Hero.Level, Data.Gold));
            Assert.False(slot.m_OnceLevelUp10Button.activeSelf || slot.m_OnceLevelUp100Button.activeSelf || slot.m_OnceLevelUpMaxButton.activeSelf);

            // One level costs the price of the level held, a bulk offer the prices of the levels above it.
            Boot.Do("press UIHeroLevelUpSlot.onClickUpgrade");
            double gold = 1e7 - Price(5, 114) - Price(114, 114);
            Assert.Equal((115, gold), (Hero.Level, Data.Gold));
            // m_nNextOnceLevelMax is the number of levels the Max button adds, so from level 115
            // it charges the prices of levels 116 to 115 + max.
            int max = Boot.Get<int>(Hero, "m_nNextOnceLevelMax");
            Assert.True(slot.m_OnceLevelUpMaxButton.activeSelf && max > 0);
            Boot.Do("press UIHeroLevelUpSlot.onClickUpgradeMax");
            Assert.Equal((115 + max, gold - Price(116, 115 + max)), (Hero.Level, Data.Gold));
            string screen = Boot.Screen();
            Assert.Contains("m_UIHeroLevelUpSlot/m_TfLevel: Lv." + Hero.Level, screen);
            Assert.Contains("m_UIHeroInfo/m_TfLevel: " + Hero.Level, screen);
        }

        [Fact]
        public void SkillsAreLearnedForGoldAndFireTheirEffectsUntilCoolingDown()
        {
            GameScene scene = Boot.Guest();
            Boot.Do("press UIMenuManager.onClickMercenaryTab");
            Boot.Do("wait 1");
            // Hiring a mercenary first gives the later TotalMercenaryDps check a hired mercenary
            // to count.
            Boot.Do("press UIMercenarySlot.onClickLockLevel");
            Boot.Do("press UIMenuManager.onClickHeroTab");
            Boot.Do("wait 1");
            Data.Gold = 1e9;
            for (int i = 1; i < 60; i++) Boot.Do("press UIHeroLevelUpSlot.onClickUpgrade");

            Data.Gold = 49;
            // 49 gold is one below the first skill's price of 50, so nothing is learned.
            Boot.Do("press UIHeroSkillSlot[0].onClickSkillLearn");
            Assert.Equal((0, 49d), (Hero.HeroSkillList[0].Level, Data.Gold));
            Data.Gold = 10000;
            for (int i = 0; i < 6; i++) Boot.Do($"press UIHeroSkillSlot[{i}].onClickSkillLearn");
            Assert.All(Hero.HeroSkillList, skill => Assert.Equal(1, skill.Level));
            // The six skills are learned at prices doubling from 50: 50 + 100 + 200 + 400 + 800 +
            // 1600 = 3150, leaving 6850.
            Assert.Equal(10000d - 50 - 100 - 200 - 400 - 800 - 1600, Data.Gold);

            var messages = new List<E_MESSAGETYPE>();
            // From here on the handler records every dispatched message type, so the number of
            // special attacks fired by the skills can be counted.
            MessageDispatcher.getInstance().onMessageHandler += t => messages.Add(t.msg);
            BattleAssist assist = Boot.Get<BattleAssist>(scene, "m_pBattleAssist");
            double attack = Hero.Attack, mercenaryDps = Data.mercenaryDataManager.TotalMercenaryDps;
            for (int i = 0; i < 6; i++) Boot.Do($"press UISkillButton[{i}].useSkill");
            Assert.True(Boot.Get<bool>(assist, "m_bGhostSkill"));
            Assert.True(Data.mercenaryDataManager.TotalMercenaryDps > mercenaryDps);
            Assert.Contains("m_HeroInfoSlotList[2]/m_TfValue: 11%", Boot.Screen());
            Assert.Equal(50f, Boot.Get<float>(Data.stageDataManager, "m_fSkillIncrease"));
            Assert.True(Hero.Attack > attack);
            // Assert.Single with a value requires exactly one E_SPECIAL_ATTACK among the recorded
            // messages.
            Assert.Single(messages, E_MESSAGETYPE.E_SPECIAL_ATTACK);
            Assert.True(Hero.HeroSkillList[0].isActiveSkill && Hero.HeroSkillList[5].isCoolTime);

            // 30 s on the buffs end; their cooldowns (120 s and more) still run, and a press fires nothing.
            Boot.Do("wait 31");
            Assert.True(Hero.HeroSkillList.All(skill => !skill.isActiveSkill && skill.isCoolTime));
            Assert.Contains("m_HeroInfoSlotList[2]/m_TfValue: 1%", Boot.Screen());
            messages.Clear();
            for (int i = 0; i < 6; i++) Boot.Do($"press UISkillButton[{i}].useSkill");
            Assert.True(Hero.HeroSkillList.All(skill => !skill.isActiveSkill));
            Assert.DoesNotContain(E_MESSAGETYPE.E_SPECIAL_ATTACK, messages);
        }

        [Fact]
        public void HeroUnitsOpenForCashAndEquip()
        {
            Page("onClickHeroTab");
            Boot.Do("press UIHeroPage.onClickOpenHeroManagementPopup");
            Assert.IsType<PopupHeroManage>(Current);

            // Unit index 1 costs 50 of the starting 100 cash, and the save shows the spend taken
            // from FreeCash.
            Boot.Do("press PopupHeroUnitSlot[1].onClickBuy");
            Boot.Do("press PopupHeroUnitOpen.onClickOpen");
            Assert.True(Hero.HeroDataList[0][1].isOpen);
            Assert.Equal(100 - 50, Data.Cash);
            Assert.IsType<PopupShopComplete>(Current);
            Assert.Contains("\"FreeCash\":50,", System.IO.File.ReadAllText(System.IO.Path.Combine(Boot.Folder, "LocalPlayerBaseData.json")));

            Boot.Do("press PopupShopComplete.close");
            Boot.Do("wait 1");
            Boot.Do("press PopupHeroUnitSlot[1].onClickEquip");
            // Equipping unit 1 makes it the current selection and unequips unit 0 of group 0.
            Assert.Equal((1, false), (Hero.CurrentSelectHeroData.Index, Hero.HeroDataList[0][0].isEquip));
            Assert.Contains("m_UIHeroLevelUpSlot/m_TfName: Hero 2", Boot.Screen());

            // Unit 3 costs 100 cash, 50 are left: nothing opens.
            Boot.Do("press UIHeroPage.onClickOpenHeroManagementPopup");
            Boot.Do("press PopupHeroUnitSlot[2].onClickBuy");
            Boot.Do("press PopupHeroUnitOpen.onClickOpen");
            Assert.Equal((false, 50), (Hero.HeroDataList[0][2].isOpen, Data.Cash));
            Assert.IsNotType<PopupShopComplete>(Current);
        }

        [Fact]
        public void ClearingStageFiveOpensTheFirstUnitOfGroupOne()
        {
            GameScene scene = Boot.Guest();
            Data.stageDataManager.currentMainStage = 4;
            // With the main stage set to 4, the stage-clear message opens PopupStageClear. The
            // group 1 unit opens only when nextStage is pressed and the stage moves to 5, and cash
            // stays at its starting 100.
            EngineHost.Invoke(() => MessageDispatcher.getInstance().dispatchMessage(null, null, E_MESSAGETYPE.E_STAGE_CLEAR, 0, null));
            Boot.Do("wait 1");
            Assert.False(Hero.HeroDataList[1][0].isOpen);
            Boot.Do("press PopupStageClear.nextStage");
            Assert.True(Hero.HeroDataList[1][0].isOpen);
            Assert.Equal((5, 100), (Data.stageDataManager.currentMainStage, Data.Cash));
        }

        [Fact]
        public void TreasureBoxSpendsThirtyKeysAndRaisesATreasure()
        {
            Page("onClickTreasureTab");
            Data.Key = 29;
            // 29 keys are one below the box's price of 30, so the shortage popup opens instead.
            Boot.Do("press UITreasurePage.onClickBuyTreasureBox");
            Assert.IsType<PopupTreasureShortageKey>(Current);
            Boot.Do("press PopupTreasureShortageKey.close");
            Boot.Do("wait 1");

            Data.Key = 40;
            Boot.Do("press UITreasurePage.onClickBuyTreasureBox");
            Boot.Do("press PopupTreasureBuy.onClickBuyTreasure");
            TreasureData treasure = Data.treasureDataManager.TreasureList.Single(t => t.Level > 0);
            // 40 keys less 30 leaves 10, and after the purchase exactly one treasure has a level
            // above 0.
            Assert.Equal((1, 10), (treasure.Level, Data.Key));
            string name = LocalizeManager.getInstance().getText(treasure.Name);
            Assert.IsType<PopupTreasureGet>(Current);
            Assert.Contains("m_PopupTreasureGet/m_TfName: " + name, Boot.Screen());
            Assert.Contains("m_TreasurePage/m_TfKey: 10", Boot.Screen());

            Boot.Do("press PopupTreasureGet.close");
            Boot.Do("wait 1");
            // The press index is the slot's position in EngineHost.Objects, found by matching its
            // m_pTreasureData reference to the treasure just raised.
            int slot = EngineHost.Objects<UITreasureSlot>().ToList().FindIndex(s => Boot.Get<TreasureData>(s, "m_pTreasureData") == treasure);
            Boot.Do($"press UITreasureSlot[{slot}].onClickSlot");
            Assert.IsType<PopupTreasureInfo>(Current);
            Assert.Contains("m_PopupTreasureInfo/m_TfName: " + name, Boot.Screen());
        }

        [Fact]
        public void ResurrectionResetsTheRunForTenKeysAStage()
        {
            Page("onClickTreasureTab");
            Boot.Do("press UITreasurePage.onClickResurrection");
            // A new run at main stage 0 shows the popup with its m_Button hidden, so no
            // resurrection is offered.
            Assert.False(Boot.Get<GameObject>(Current, "m_Button").activeSelf);
            Boot.Do("press PopupHeroResurrection.close");
            Boot.Do("wait 1");

            // Main stage 4 plus five level-ups to level 6 brings the offer with x50 keys, ten for
            // each of stages 0 to 4.
            Data.stageDataManager.currentMainStage = 4;
            Boot.Do("press UIMenuManager.onClickHeroTab");
            for (int i = 0; i < 5; i++) Boot.Do("press UIHeroLevelUpSlot.onClickUpgrade");
            Boot.Do("press UIMenuManager.onClickTreasureTab");
            Boot.Do("press UITreasurePage.onClickResurrection");
            Assert.True(Boot.Get<GameObject>(Current, "m_Button").activeSelf);
            Assert.Contains("m_PopupHeroResurrection/m_TfKey: x50", Boot.Screen());
            Assert.Equal(6, Hero.Level);

            Boot.Do("press PopupHeroResurrection.onClickResurrection");
            // Resurrection zeroes the gold and the main stage, drops the hero to level 1, adds the
            // 50 keys and counts one resurrection; its result popup appears within five seconds.
            Assert.Equal((0d, 1, 50, 0, 1), (Data.Gold, Hero.Level, Data.Key, Data.stageDataManager.currentMainStage, Data.ResurrectionCount));
            Boot.Do("wait 5");
            Assert.IsType<PopupHeroResurrectionResult>(Current);
            Assert.Contains("m_PopupHeroResurrectionResult/m_TfDesc: You got 50 keys.", Boot.Screen());
        }
    }
}
