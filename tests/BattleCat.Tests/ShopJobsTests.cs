/*
 * Drives the shop, daily missions, attendance, options and language through the same UI handlers a
 * player presses, issued as Boot.Do commands. Results are checked in game data, in screen text
 * from Boot.Screen, in the JSON save files under Boot.Folder and in the captured log. The
 * constructor sends EngineHost.Log into this instance's StringBuilder; xUnit creates a new
 * instance for each test, so log checks see only the running test. Tests that set
 * StoreStandIn.Paid or AccountServer.Verified clear them again in finally.
 */
using System.IO;
using System.Text;
using com.alrivex.battlecat;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.game;
using com.alrivex.battlecat.popup;
using com.alrivex.battlecat.server;
using com.alrivex.battlecat.tutorial;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace BattleCat.Tests
{
    // Shop, daily missions, attendance, options and language, from the buttons that reach them.
    public class ShopJobsTests
    {
        static GameDataManager G => GameDataManager.getInstance();
        static Popup Current => PopupManager.instance.getCurrentPopup;
        readonly StringBuilder m_Log = new StringBuilder();

        /// <summary>
        /// Every log line from the engine is appended here, and the tests search it with Contains.
        /// </summary>
        public ShopJobsTests() => EngineHost.Log = s => m_Log.AppendLine(s);

        static GameScene OpenShop()
        {
            GameScene scene = Boot.Guest();
            Boot.Do("press UIMenuManager.onClickShopTab");
            return scene;
        }

        /// <summary>
        /// A shop slot opens PopupShopItemConfirm first, so a buy takes both presses.
        /// </summary>
        static void Buy(int slot)
        {
            Boot.Do($"press UIShopSlot[{slot}].onClickShopItem");
            Boot.Do("press PopupShopItemConfirm.onClickBuy");
        }

        /// <summary>
        /// The hero is reached by reflection on the unit manager's heroUnit property; the method
        /// waits up to 300 frames until the hero can attack.
        /// </summary>
        static HeroUnit HeroReady(GameScene scene)
        {
            object units = Boot.Get<object>(scene, "m_UnitManager");
            var hero = (HeroUnit)units.GetType().GetProperty("heroUnit").GetValue(units);
            for (int i = 0; i < 300 && !hero.isAttackAble(); i++) EngineHost.Frame();
            Assert.True(hero.isAttackAble());
            return hero;
        }

        /// <summary>
        /// Reads Boot.Folder/&lt;name&gt;.json, the file the local save writes for that record.
        /// </summary>
        static string Saved(string name) => File.ReadAllText(Path.Combine(Boot.Folder, name + ".json"));

        [Fact]
        public void CashItemsTakeCashAndRunTheirEffect()
        {
            GameScene scene = OpenShop();
            HeroSkillData skill = G.heroDataManager.HeroSkillList[0];
            G.Gold = 1000;
            // Learning and using the first hero skill puts its cooldown in the future, so the
            // effect of slot 0 can be seen.
            EngineHost.Invoke(() => { skill.LearnSkill(); skill.useSkill(); });
            Assert.True(skill.CoolTime > G.CurrentTime);
            double gold = G.Gold, reward = G.shopDataManager.getShopData(0).Function;

            // Slot 0 must clear the cooldown and, after 3 s, add between 1× and 1.1× its row's
            // Function in gold.
            Buy(0);
            Assert.True(skill.CoolTime <= G.CurrentTime);
            Assert.IsType<PopupShopComplete>(Current);
            Boot.Do("wait 3");
            Assert.InRange(G.Gold - gold, reward, reward * 1.1);
            Boot.Do("press PopupShopComplete.close");

            DailyMissionData kills = G.dailyMissionDataManager.getMissionData(E_DAILY_MISSION.E_KILL_MONSTER);
            HeroReady(scene);
            int killed = kills.Value;
            // Slot 2 counts one monster kill in the daily mission at once.
            Buy(2);
            Assert.Equal(killed + 1, kills.Value);
            Boot.Do("press PopupShopComplete.close");

            HeroReady(scene);
            // Slot 1 switches on the auto finger item, which keeps killing during the wait.
            Buy(1);
            Boot.Do("press PopupShopComplete.close");
            Boot.Do("wait 3");
            Assert.True(G.shopDataManager.getAutoFingerItem.isUse);
            Assert.True(kills.Value > 1);
            // Cash starts at 100, and the three buys together must take exactly 35.
            Assert.Equal(100 - 10 - 5 - 20, G.Cash);
        }

        [Fact]
        public void TooLittleCashBuysNothing()
        {
            OpenShop();
            // Four cash is too little for slot 2, so cash, the buy count and the popup must all
            // stay as they were.
            G.Cash = 4;

            Buy(2);

            Assert.Equal(4, G.Cash);
            Assert.Equal(0, G.shopDataManager.getSpecialAttack.BuyCount);
            Assert.IsNotType<PopupShopComplete>(Current);
        }

        [Fact]
        public void InAppPurchaseAnsweredUnpaidAddsNoCashAndShowsTheFailure()
        {
            OpenShop();
            Assert.False(StoreStandIn.Paid);

            // Slot 4 goes straight to the in-app purchase without a confirm popup.
            Boot.Do("press UIShopSlot[4].onClickShopItem");
            Boot.Do("wait 1");

            Assert.Equal(100, G.Cash);
            Assert.IsType<PopupShopCommon>(Current);
            Assert.Contains("m_PopupShopCommon/m_szDesc: The purchase failed.", Boot.Screen());
            // The decline shows both on screen and in the log entry for the product bought.
            Assert.Contains("Purchase cash_100: declined", m_Log.ToString());
        }

        // The store and the account server answer paid / verified only on the test's own calls.
        [Fact]
        public void InAppPurchasePaidAndChargedGrantsTheRowsCashWithItsBonus_NotChargedGrantsNothing()
        {
            OpenShop();
            // Repeats half-second waits, up to 20 times, until the player's API_KEY is no longer
            // empty.
            Boot.Until("wait 0.5", () => LocalServer.getInstance().getLocalPlayerBaseData.API_KEY != "", 20);
            StoreStandIn.Paid = true;
            try
            {
                Boot.Do("press UIShopSlot[5].onClickShopItem");
                Boot.Do("wait 1");
                Assert.Equal(100, G.Cash);                                  // the account server did not verify it
                Assert.Contains("m_PopupShopCommon/m_szDesc: The purchase failed.", Boot.Screen());
                Boot.Do("press PopupShopCommon.close");

                // Only with both the store payment and the server verification does the same slot
                // grant cash.
                BattleCat.Host.Game.AccountServer.Verified = true;
                Boot.Do("press UIShopSlot[5].onClickShopItem");
                Boot.Do("wait 1");
                Assert.Equal(550, G.InappCash);                             // cash_500 with its 10 % bonus
                // 100 starting cash plus the 550 in-app cash.
                Assert.Equal(650, G.Cash);
                Assert.IsType<PopupShopComplete>(Current);
                Assert.Contains("\"InappCash\":550", Saved("LocalPlayerBaseData"));
            }
            finally
            {
                StoreStandIn.Paid = false;
                BattleCat.Host.Game.AccountServer.Verified = false;
            }
        }

        [Fact]
        public void FreeGoldAndCashAdsPayOnceEachUntilTodaysViewsAreUsed()
        {
            OpenShop();
            LocalPlayerBaseData player = LocalServer.getInstance().getLocalPlayerBaseData;
            // Expected ad gold is the stage base gold times AD_SHOP_GOLD; the gain may reach 1.5×
            // that.
            double gold = G.Gold, reward = G.stageDataManager.getStageBaseGold() * GameData.AD_SHOP_GOLD;

            Boot.Do("press UIShopPage.onClickFreeGold");
            Boot.Do("press UIShopPage.onClickFreeGold");            // no second video is loaded yet: nothing
            Boot.Do("wait 3");
            // After the wait the network loading overlay must be hidden again.
            Assert.False(SceneChanger.instance.m_NetworkLoading.activeSelf);
            Boot.Do("press UIShopPage.onClickFreeCash");
            Boot.Do("wait 3");

            Assert.InRange(G.Gold - gold, reward, reward * 1.5);
            Assert.Equal(105, G.Cash);
            // One gold view brings the counter to 4, so the second press used nothing; the cash
            // counter is also 4 once saved.
            Assert.Equal(4, player.ShopFreeGoldCount);
            Assert.Contains("\"ShopFreeCashCount\":4", Saved("LocalPlayerBaseData"));

            // With the free cash count at zero, a further cash ad adds nothing.
            player.ShopFreeCashCount = 0;
            Boot.Do("press UIShopPage.onClickFreeCash");
            Boot.Do("wait 3");
            Assert.Equal(105, G.Cash);
        }

        [Fact]
        public void DailyMissionPaysTheReachedStepOnly()
        {
            Boot.Guest();
            G.Gold = 1e6;
            Boot.Do("press UIMenuManager.onClickHeroTab");
            // Ten upgrades bring the hero level-up mission to 10, and one tap brings the tap
            // mission to 1.
            for (int i = 0; i < 10; i++) Boot.Do("press UIHeroLevelUpSlot.onClickUpgrade");
            Boot.Do("press UIMenuManager.onClickClosePage");
            Boot.Do("wait 1");
            Boot.Do("tap 360 600");
            DailyMissionDataManager missions = G.dailyMissionDataManager;
            Assert.Equal(10, missions.getMissionData(E_DAILY_MISSION.E_HERO_LEVEL_UP).Value);
            Assert.Equal(1, missions.getMissionData(E_DAILY_MISSION.E_TAP_COUNT).Value);

            // A second start the same day is no new day: the missions stand.
            Boot.Title(Boot.Folder);
            Boot.Started();
            Boot.Do("wait 1");
            missions = G.dailyMissionDataManager;
            Assert.Equal(10, missions.getMissionData(E_DAILY_MISSION.E_HERO_LEVEL_UP).Value);

            Boot.Do("press UITopInfo.onClickOpenMissionPopup");
            // Both rewards are pressed, but only the reached level-up step pays its 5 cash; its
            // counter then shows 0/50 while the tap mission stays 1/100.
            Boot.Do("press PopupDailyMissionSlot[0].onClickReward");
            Boot.Do("press PopupDailyMissionSlot[1].onClickReward");
            Boot.Do("wait 3");

            Assert.Equal(105, G.Cash);
            Assert.Contains("Level up the hero 0/50", Boot.Screen());
            Assert.Contains("Tap 1/100", Boot.Screen());
        }

        [Fact]
        public void FirstStartOfADayOpensAttendanceThatPaysOnce()
        {
            Boot.Guest();
            EngineHost.Invoke(() =>
            {
                LocalServer save = LocalServer.getInstance();
                double yesterday = G.CurrentTime - 86400;
                // Marks every tutorial through E_MERCENARY_BUY as done before the restart.
                for (int t = 0; t <= (int)E_TUTORIAL.E_MERCENARY_BUY; t++) save.saveTutorial(t, true);
                // Last reward and login are moved one day back while today's reward stays flagged
                // as taken, so the restart counts as a new day.
                G.todayAttendData.LastRewardTime = yesterday;
                G.todayAttendData.isTodayReward = true;
                save.saveTodayAttend();
                save.getLocalPlayerBaseData.LoginTime = yesterday;
                save.saveBaseData();
                save.getLocalCombineManager.nHintCount = 2;
                save.saveCombineData();
            });

            Boot.Title(Boot.Folder);
            Boot.Started();
            Boot.Do("wait 1");
            // On the new day the hint count of 2 becomes 5, both in memory and in the saved file.
            Assert.Equal(5, LocalServer.getInstance().getLocalCombineManager.nHintCount);
            Assert.Contains("\"nHintCount\":5", Saved("LocalCombineManager"));
            Assert.IsType<PopupTodayAttend>(Current);
            Assert.Equal(1, G.todayAttendData.RewardDay);

            // Pressing the reward twice must pay 5 cash only once and save the reward as taken.
            Boot.Do("press PopupTodayAttend.onClickGetReward");
            Boot.Do("press PopupTodayAttend.onClickGetReward");
            Boot.Do("wait 2");

            Assert.Equal(105, G.Cash);
            Assert.Contains("\"GetTodayReward\":true", Saved("LocalAttendData"));
        }

        [Fact]
        public void OptionsSaveSoundAndPushAndOpenTheirPages()
        {
            Boot.Guest();
            Boot.Do("press UITopInfo.onClickOpenOptionPopup");

            Boot.Do("press PopupOption.onClickBgm");
            Boot.Do("press PopupOption.onClickFx");
            Boot.Do("press PopupOption.onClickPush");
            // The three toggles are saved together, all off, in one option file.
            Assert.Contains("\"isBgm\":false,\"isFx\":false,\"isPush\":false", Saved("LocalGameOption"));
            Assert.False(Boot.Get<bool>(com.alrivex.battlecat.sound.SoundManager.instance, "m_bBgm"));
            // Turning push off is logged as a subscription change to False.
            Assert.Contains("[OneSignal stand-in] SetSubscription False", m_Log.ToString());

            // The notice button is expected to log an OpenURL call.
            Boot.Do("press PopupOption.onClickNotice");
            Assert.Contains("OpenURL: https://notice.example/", m_Log.ToString());
            Boot.Do("press PopupOption.onClickMyInfo");
            Assert.IsType<PopupMyInfo>(Current);
            // Escape closes PopupMyInfo so the option popup's buttons can be pressed again.
            Boot.Do("key escape");

            Boot.Do("press PopupOption.onClickAchivement");
            // A guest asking for achievements gets a message instead of the list.
            Assert.Contains("Guest accounts cannot use this.", Boot.Screen());
        }

        [Fact]
        public void SignedInPlayerSeesAchievementsAndRanking()
        {
            Boot.Title();
            Boot.Do("wait 1");
            // Signing in from the title, then waiting until the game has started, turns the
            // account from guest to signed in.
            Boot.Do("press TitleScene.onClickGoogleLogin");
            Boot.Started();
            Boot.Do("press UITopInfo.onClickOpenOptionPopup");

            Boot.Do("press PopupOption.onClickAchivement");
            Assert.Contains("[Social stand-in] achievements:", m_Log.ToString());
            Boot.Do("press PopupOption.onClickRanking");
            Assert.Contains("[Social stand-in] scores:", m_Log.ToString());
        }

        [Fact]
        public void LanguageSwitchesTheShownTextsAndIsSaved()
        {
            OpenShop();
            Boot.Do("press UITopInfo.onClickOpenOptionPopup");
            Boot.Do("press PopupOption.onClickLang");

            // Choosing Korean here leaves no option file written at all.
            Boot.Do("press PopupSelectLanguage.onClickSelectKorean");
            Assert.False(File.Exists(Path.Combine(Boot.Folder, "LocalGameOption.json")));

            Boot.Do("press PopupSelectLanguage.onClickSelectJapan");
            string screen = Boot.Screen();
            // Japanese switches both the stage viewer and the shop item names, and is saved as
            // Language 1.
            Assert.Contains("m_TfStageViewer: 1. JP Land 1", screen);
            Assert.Contains("m_TfName: JP Skill Reset", screen);
            Assert.Contains("\"Language\":1", Saved("LocalGameOption"));

            Boot.Do("press PopupSelectLanguage.onClickSelectChina");
            Assert.Contains("m_TfName: CH Skill Reset", Boot.Screen());
            // English shows the names without a prefix and is saved as Language 2.
            Boot.Do("press PopupSelectLanguage.onClickSelectEnglish");
            Assert.Contains("m_TfName: Skill Reset", Boot.Screen());
            Assert.Contains("\"Language\":2", Saved("LocalGameOption"));
        }
    }
}
