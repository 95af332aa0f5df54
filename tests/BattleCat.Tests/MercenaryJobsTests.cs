/*
 * Drives the mercenary and elf pages through named button presses on a new guest save. Slot finds
 * a mercenary's row by scrolling the list and counting active rows. Spent measures what one press
 * costs before a frame can drop gold, and Hire and LevelTo repeat presses on rows after setting
 * the gold directly. Deck and InBattle read back the nine-cell team and the units fighting. Elf
 * and stun effects are started by editing table values or dispatching messages directly, and the
 * checks compare exact prices, levels, cash and saved JSON.
 */
using System.IO;
using System.Linq;
using BattleCat.Host;
using com.alrivex.battlecat;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.game;
using com.alrivex.battlecat.message;
using com.alrivex.battlecat.popup;
using com.alrivex.battlecat.server;
using com.alrivex.battlecat.ui.menu;
using RenleZa;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace BattleCat.Tests
{
    // Mercenaries and elves, from the buttons of the booted game.
    public class MercenaryJobsTests
    {
        static GameDataManager G => GameDataManager.getInstance();
        static MercenaryDataManager Manager => G.mercenaryDataManager;
        static MercenaryData Merc(int index) => Manager.MercenaryList[index];
        static Popup Current => PopupManager.instance.getCurrentPopup;

        // A new player with the bottom menu page open (the pages are set up 0.3 s after the start).
        static void Open(string tab)
        {
            Boot.Guest();
            Boot.Do("wait 1");
            Boot.Do("press UIMenuManager." + tab);
        }

        static void Press(string target) => Boot.Do("press " + target);

        // The list row of mercenary `index`, scrolled into view (the list shows about five rows), as `press` counts the active rows.
        static string Slot(int index)
        {
            UIMercenaryList pList = EngineHost.Objects<UIMercenaryList>().First();
            // Moving the list content up by 120 per row brings the wanted row into view (y 840 for
            // mercenary 7), and one frame runs before the active rows are collected.
            pList.m_RectTransform.localPosition = new Vector3(0, index * 120, 0);
            EngineHost.Frame();
            var slots = EngineHost.Objects<UIMercenarySlot>().Where(s => s.gameObject.activeInHierarchy).ToList();
            // The result is that row's position among the active slots, or [-1] if the row is not
            // among them.
            return "UIMercenarySlot[" + slots.FindIndex(s => Boot.Get<MercenaryData>(s, "m_pMercenaryData").index == index) + "]";
        }

        /// <summary>
        /// Searches every slot, active or not, matching by reference to the mercenary's data.
        /// </summary>
        static UIMercenaryButton Button(int index) =>
            EngineHost.Objects<UIMercenarySlot>().First(s => Boot.Get<MercenaryData>(s, "m_pMercenaryData") == Merc(index)).m_MercenaryButton;

        // The gold a press takes, read before the frame in which monsters may drop gold.
        static double Spent(string target)
        {
            double dGold = G.Gold;
            // Game.Press runs without Boot.Do's "no active" check and with no output writer, so a
            // press that changes no gold simply reports 0.
            Game.Press(target, null);
            double dSpent = dGold - G.Gold;
            EngineHost.Frame();
            return dSpent;
        }

        // Hires mercenaries from..to-1 with plenty of gold; the first hire brings the attendance popup, closed here.
        static void Hire(int from, int to)
        {
            G.Gold = 1e9;
            for (int i = from; i < to; i++)
            {
                Press(Slot(i) + ".onClickLockLevel");
                if (Current is PopupTodayAttend) Press("PopupTodayAttend.close");
            }
        }

        // In the battle's list of joined units.
        static void LevelTo(int index, int level)
        {
            // Presses the row's level-up at most 100 times until the level is reached; the gold
            // must already be there, since nothing here sets it.
            for (int i = 0; i < 100 && Merc(index).Level < level; i++)
                Press(Slot(index) + ".onClickUpgradeData");
        }

        /// <summary>
        /// True only when the unit manager's private dictionary, keyed by mercenary index, holds a
        /// non-null unit for that index whose game object is active.
        /// </summary>
        static bool InBattle(int index) => Boot.Get<System.Collections.Generic.Dictionary<int, MercenaryUnit>>(
            EngineHost.Objects<GameScene>().First().m_UnitManager.mercenaryUnitManager, "m_pActiveMercenaryList").TryGetValue(index, out MercenaryUnit pUnit) && pUnit != null && pUnit.gameObject.activeSelf;

        /// <summary>
        /// Maps the nine team cells to mercenary indices, with -1 for an empty cell.
        /// </summary>
        static int[] Deck() => Manager.JoinList.Select(d => d == null ? -1 : d.index).ToArray();

        [Fact]
        public void MercenaryIsHiredForItsLockPriceAndLevelledForGold()
        {
            Open("onClickMercenaryTab");

            // The first hire costs 20 gold, gives level 1 and puts the mercenary in cell 0 and
            // into the battle.
            Assert.Equal(20, Spent(Slot(0) + ".onClickLockLevel"));
            Assert.Equal(1, Merc(0).Level);
            Assert.Equal(0, Merc(0).joinIndex);
            Assert.True(InBattle(0));
            Press("PopupTodayAttend.close");

            // 30 gold left, the next one costs 100.
            Assert.Equal(0, Spent(Slot(1) + ".onClickLockLevel"));
            Assert.Equal(0, Merc(1).Level);

            G.Gold = 1e15;
            double dPrice = Merc(0).Price;
            // A single level-up costs the Price read before the press.
            Assert.Equal(dPrice, Spent(Slot(0) + ".onClickUpgradeData"));
            Assert.Equal(2, Merc(0).Level);

            // Quick level-ups (skills open on the way) bring up the 10, 100 and Max offers.
            foreach (string sButton in new[] { "10", "100", "Max" })
            {
                UIMercenaryButton pButton = Button(0);
                GameObject pOffer = sButton == "10" ? pButton.m_OnceLevelUp10Button : sButton == "100" ? pButton.m_OnceLevelUp100Button : pButton.m_OnceLevelUpMaxButton;
                Text pPrice = sButton == "10" ? pButton.m_OnceLevelUpPrice10 : sButton == "100" ? pButton.m_OnceLevelUpPrice100 : pButton.m_OnceLevelUpPriceMax;
                // Makes up to 400 single level-ups until the offer button shows. The offer must
                // then cost exactly its private m_dNextOncePrice field, show that sum as formatted
                // by NumericalFormatter, and add 10, 100 or m_nNextOnceLevelMax levels.
                for (int i = 0; i < 400 && !pOffer.activeSelf; i++)
                    Press(Slot(0) + ".onClickUpgradeData");
                Assert.True(pOffer.activeSelf, sButton);
                int nLevel = Merc(0).Level;
                int nLevels = sButton == "Max" ? Boot.Get<int>(Merc(0), "m_nNextOnceLevelMax") : int.Parse(sButton);
                double dOffer = Boot.Get<double>(Merc(0), "m_dNextOncePrice" + sButton);
                Assert.Equal(NumericalFormatter.Format(dOffer), pPrice.text);
                Assert.Equal(dOffer, Spent(Slot(0) + ".onClickOncelLevelUp" + sButton));
                Assert.Equal(nLevel + nLevels, Merc(0).Level);
            }
        }

        [Fact]
        public void SkillOpensForGoldAtItsLevelStepAndAllOpenSkillsAreLearnedAtOnce()
        {
            Open("onClickMercenaryTab");
            Hire(0, 2);
            G.Gold = 1e6;

            // Level 1: the first skill is above the level step.
            Press(Slot(0) + ".onClickSkillPopup");
            Assert.IsType<PopupMercenarySkillManager>(Current);
            // At level 1 the first skill row shows its limit of Lv. 10, and a learn press takes
            // nothing and leaves openSkillIndex at -1, meaning no skill is open.
            Assert.Equal("Lv. 10", EngineHost.Objects<PopupMercenarySkillSlot>().First().m_TfLimitLevel.text);
            Assert.Equal(0, Spent("PopupMercenarySkillSlot[0].onClickLearnSkill"));
            Assert.Equal(-1, Merc(0).openSkillIndex);
            Press("PopupMercenarySkillManager.close");

            LevelTo(0, 10);
            Press(Slot(0) + ".onClickSkillPopup");
            // At level 10 the first skill costs skillPrice, openSkillIndex becomes 0, and
            // LocalMercenary.json stores LearnSkill 0 for the first mercenary's row.
            Assert.Equal(Merc(0).skillPrice, Spent("PopupMercenarySkillSlot[0].onClickLearnSkill"));
            Assert.Equal(0, Merc(0).openSkillIndex);
            Assert.Equal(0, JsonUtility.FromJson<LocalMercenary>(File.ReadAllText(Path.Combine(Boot.Folder, "LocalMercenary.json"))).LocalMercenaryData[0].LearnSkill);
            Press("PopupMercenarySkillManager.close");

            // Both mercenaries at a level step: one press learns both skills.
            LevelTo(0, 30);
            LevelTo(1, 10);
            // Both prices are read before the press. Mercenary 0 moves from skill 0 to skill 1 at
            // level 30, and mercenary 1 opens skill 0 at level 10.
            double dPrices = Merc(0).skillPrice + Merc(1).skillPrice;
            Assert.Equal(dPrices, Spent("UIMercenaryPage.onClickAllLearnSkill"));
            Assert.Equal(1, Merc(0).openSkillIndex);
            Assert.Equal(0, Merc(1).openSkillIndex);
        }

        [Fact]
        public void DeckOfNineOpensWithThreeMercenariesAndTheBattleFollowsIt()
        {
            Open("onClickMercenaryTab");
            Hire(0, 2);
            Press("UIMercenaryPage.onClickOpenMercenaryManagementPopup");
            // With only two mercenaries owned, the management popup does not open.
            Assert.Null(Current);

            // The third hire fills cells 0 to 2 and brings up a combination popup, which is closed
            // before the team is managed.
            Hire(2, 3);
            Press("PopupMercenaryCombineSuccess.close");
            Press("UIMercenaryPage.onClickOpenMercenaryManagementPopup");
            Assert.IsType<PopupMercenaryManage>(Current);

            // Cell 4 gets mercenary 0, which leaves cell 0.
            Press("PopupMercenaryDeckSlot[4].onClickMercenarySlot");
            Assert.IsType<PopupMercenaryList>(Current);
            Press("PopupMercenarySlot[0].onClickSlot");
            Assert.Equal(new[] { -1, 1, 2, -1, 0, -1, -1, -1, -1 }, Deck());
            Assert.IsType<PopupMercenaryManage>(Current);
            // Spaces are removed from the saved file so the substring match does not depend on its
            // formatting.
            Assert.Contains("\"EquipMercenary1\":[-1,1,2,-1,0,-1,-1,-1,-1]", File.ReadAllText(Path.Combine(Boot.Folder, "LocalMercenary.json")).Replace(" ", ""));

            // Choosing the mercenary already there removes it from the battle.
            Press("PopupMercenaryDeckSlot[4].onClickMercenarySlot");
            Press("PopupMercenarySlot[0].onClickSlot");
            Assert.Equal(new[] { -1, 1, 2, -1, -1, -1, -1, -1, -1 }, Deck());
            Assert.False(InBattle(0));
            Assert.True(InBattle(1));

            // The idle attack counts the owned mercenaries out of the team, after each change of it.
            Press("PopupMercenaryManage.onClickChangeInventory 1");
            // Team page 1 is empty, so all three owned mercenaries count as idle and
            // WaitMercenaryAttack is the sum of their Attack values.
            Assert.All(Deck(), i => Assert.Equal(-1, i));
            Assert.False(InBattle(1));
            Assert.Equal(Merc(0).Attack + Merc(1).Attack + Merc(2).Attack, Manager.WaitMercenaryAttack);
            Press("PopupMercenaryManage.onClickChangeInventory 0");
            Assert.Equal(new[] { -1, 1, 2, -1, -1, -1, -1, -1, -1 }, Deck());
            Assert.True(InBattle(1));
            // Back on page 0, mercenary 0 is the only owned mercenary outside the team.
            Assert.Equal(Merc(0).Attack, Manager.WaitMercenaryAttack);
            Press("PopupMercenaryDeckSlot[1].onClickMercenarySlot");
            Press("PopupMercenarySlot[0].onClickSlot");
            // Putting mercenary 0 into cell 1 pushes mercenary 1 out, so mercenary 1 becomes the
            // only idle one.
            Assert.Equal(new[] { -1, 0, 2, -1, -1, -1, -1, -1, -1 }, Deck());
            Assert.Equal(Merc(1).Attack, Manager.WaitMercenaryAttack);
        }

        [Fact]
        public void CombinationAppliesItsBuffAndTheLibraryAndHintsShowIt()
        {
            Open("onClickMercenaryTab");
            // The tap bonus checked below is 10% of the private m_dLevelAttack read at level 100,
            // with a tolerance of 1.
            G.heroDataManager.Level = 100;
            double dTap = G.heroDataManager.Attack, dHeroLevelAttack = Boot.Get<double>(G.heroDataManager, "m_dLevelAttack");
            float fMove = G.heroDataManager.MoveSpeed;
            Hire(0, 3);

            // Cells 0-2 hold mercenaries 0-2: the top row (tap).
            Assert.IsType<PopupMercenaryCombineSuccess>(Current);
            Assert.Contains("m_TfAbilityValue: Tap damage +10%", Boot.Screen());
            Assert.Equal(dTap + dHeroLevelAttack * 0.1, G.heroDataManager.Attack, 1.0);
            int nCash = G.Cash;
            Press("PopupMercenaryCombineSuccess.close");
            // Closing the combination popup grants one cash.
            Assert.Equal(nCash + 1, G.Cash);

            // Cells 3-6, with the top row active: the middle row (mercenary DPS) and the left column (move speed), each a popup and a cash.
            Hire(3, 7);
            // Move speed rises 1.1 times, and mercenary 6's Attack becomes round(its level attack
            // × 1.1); two more popups bring the cash gained to three in all.
            Assert.Equal(fMove * 1.1f, G.heroDataManager.MoveSpeed, 0.001f);
            Assert.Equal(System.Math.Round(Boot.Get<double>(Merc(6), "m_dLevelAttack") * 1.1), Merc(6).Attack, 1.0);
            for (int i = 0; i < 2; i++) Press("PopupMercenaryCombineSuccess.close");
            Assert.Equal(nCash + 3, G.Cash);

            Press("UIMercenaryPage.onClickOpenMercenaryLibraryPopup");
            Assert.IsType<PopupMercenaryCombineLabrary>(Current);
            Assert.Contains("m_TfCount: 3/6", Boot.Screen());
            Press("PopupMercenaryCombineLabrary.close");

            // A hint on the right column (cells 2, 5, 8 = mercenaries 2, 5, none) spends one of five.
            Press("UIMercenaryPage.onClickOpenMercenaryManagementPopup");
            Press("PopupMercenaryManage.onClickUseHint");
            // The hint count drops from 5 to 4 and is saved at once; the hint result and counter
            // labels are then compared with the game's own texts.
            Assert.Equal(4, com.alrivex.battlecat.server.LocalServer.getInstance().getLocalCombineManager.nHintCount);
            Assert.Contains("\"nHintCount\":4", File.ReadAllText(Path.Combine(Boot.Folder, "LocalCombineManager.json")));
            Press("PopupMercenaryCombineHint.onClickVertical03");
            Assert.Equal("2스트라이 1아웃", EngineHost.Objects<PopupMercenaryCombineHint>().First().m_TfHintResult.text);
            Assert.Equal("힌트보기 (4/5)", EngineHost.Objects<PopupMercenaryCombineHint>().First().m_TfHintCount.text);
        }

        [Fact]
        public void StunEndsByVideoOrByCashButNotWithoutCash()
        {
            Open("onClickMercenaryTab");
            Hire(0, 1);

            // A monster death that rolls a stun, as MonsterUnit sends it.
            MessageDispatcher.getInstance().dispatchMessage(null, null, E_MESSAGETYPE.E_MERCENARY_STERN, 0, null);
            Assert.True(Merc(0).isStern);
            // Dispatching E_MERCENARY_STERN stuns the hired mercenary 0, and after 1.5 s its level
            // label shows the stun text.
            Boot.Do("wait 1.5");
            Assert.Contains("m_TfLevel: Stunned 28", Boot.Screen());

            Press(Slot(0) + ".onClickRemoveSturn");
            Assert.IsType<PopupMercenaryRemoveStern>(Current);
            // Removing the stun costs 1 cash. With FreeCash at 0 the press changes nothing; with
            // 100 it takes one, leaving 99, which is saved.
            Assert.Contains("m_TfCash: 1", Boot.Screen());
            G.FreeCash = 0;
            Press("PopupMercenaryRemoveStern.onCashRemove");
            Assert.True(Merc(0).isStern);

            G.FreeCash = 100;
            Press("PopupMercenaryRemoveStern.onCashRemove");
            Assert.False(Merc(0).isStern);
            Assert.Equal(99, G.Cash);
            Assert.Contains("\"FreeCash\":99", File.ReadAllText(Path.Combine(Boot.Folder, "LocalPlayerBaseData.json")));
            Assert.Contains("Mercenary 1 has recovered.", Boot.Screen());
            Press("PopupShopCommon.close");

            MessageDispatcher.getInstance().dispatchMessage(null, null, E_MESSAGETYPE.E_MERCENARY_STERN, 0, null);
            Press(Slot(0) + ".onClickRemoveSturn");
            // The ad path also clears the stun but takes no cash.
            Press("PopupMercenaryRemoveStern.onAdsView");
            Boot.Do("wait 0.5");
            Assert.False(Merc(0).isStern);
            Assert.Equal(99, G.Cash);
        }

        [Fact]
        public void ElfIsBoughtForCashAndItsEffectsRun()
        {
            Open("onClickSkillTab");
            ElfDataManager pElves = G.elfDataManager;

            Press("UIElfSlot[0].onClickBuyElf");
            Assert.IsType<PopupBuyElfConfirm>(Current);
            Press("PopupBuyElfConfirm.onClickBuy");
            // The snow elf costs 50 of the starting 100 cash and puts an active ElfUnit into the
            // scene.
            Assert.Equal(50, G.Cash);
            Assert.Equal(1, pElves.SnowElf.Level);
            Assert.IsType<PopupShopComplete>(Current);
            Assert.Contains(EngineHost.Objects<ElfUnit>(), u => u.gameObject.activeInHierarchy);
            Press("PopupShopComplete.close");

            // The snow elf strikes with the hero.
            int nStrikes = 0;
            // Counts E_ATTACK_ELF_00 messages over up to 60 one-second waits.
            MessageDispatcher.getInstance().onMessageHandler += t => { if (t.msg == E_MESSAGETYPE.E_ATTACK_ELF_00) nStrikes++; };
            for (int i = 0; i < 60 && nStrikes == 0; i++) Boot.Do("wait 1");
            Assert.True(nStrikes > 0);

            // The other three, with their chances raised to 100% in the table.
            G.FreeCash = 1000;
            // Value[0] is set to 100 in the Elf table rows at positions 1 and 2.
            foreach (ElfTable pTable in DataTableManager.getInstance().dataTable.Elf.Skip(1).Take(2)) pTable.Value[0] = 100;
            for (int i = 1; i < 4; i++)
            {
                Press("UIElfSlot[" + i + "].onClickBuyElf");
                Press("PopupBuyElfConfirm.onClickBuy");
                Press("PopupShopComplete.close");
                Assert.Equal(1, pElves.ElfDataList[i].Level);
            }
            // With FreeCash set to 1000, the three purchases take 150 in all, leaving 850.
            Assert.Equal(850, G.Cash);

            Press("UIMenuManager.onClickMercenaryTab");
            Hire(0, 1);
            double dAttack = Merc(0).Attack;
            // Taps until the mercenary attack elf's IncreaseValue turns nonzero; its 0.5 raises
            // the hired mercenary's Attack to round(1.5 × the Attack before).
            for (int i = 0; i < 300 && pElves.MercenaryAttackElf.IncreaseValue == 0; i++) Boot.Do("tap 360 640");
            Assert.Equal(0.5f, pElves.MercenaryAttackElf.IncreaseValue);
            Assert.Equal(System.Math.Round(dAttack * 1.5), Merc(0).Attack);

            double dBase = G.stageDataManager.getStageBaseGold();
            // With the four elves owned, normal stage gold is round(2 × base gold).
            Assert.Equal(System.Math.Round(dBase * 2), G.stageDataManager.getStageNormalGold());

            G.heroDataManager.Resurrection();
            // Resurrection called directly leaves the hero at level 10 while these elves are
            // owned.
            Assert.Equal(10, G.heroDataManager.Level);

            // An elf at its limit level is not offered again.
            pElves.SnowElf.setSaveData(10);
            // At level 10, the snow elf's buy press opens no confirmation and the cash stays at
            // 850.
            Press("UIMenuManager.onClickSkillTab");
            Press("UIElfSlot[0].onClickBuyElf");
            Assert.IsNotType<PopupBuyElfConfirm>(Current);
            Assert.Equal(850, G.Cash);
        }
    }
}
