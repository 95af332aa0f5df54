/*
 * Drives the game headlessly through Boot commands given as text ("press Class.method", "wait n",
 * "key escape", "tap x y", "pause", "resume") and through EngineHost frames, then checks the
 * results in the game's singletons and in the JSON files written under Boot.Folder. Each test
 * starts from Boot.Guest or Boot.Title. Where a step returns to the title, the test waits for
 * TitleScene and then calls Boot.Started before it reads game state again. The static helpers read
 * the current popup, the lock state of the bottom tabs, the saved tutorial flags and the names of
 * the local save files.
 */
using System.IO;
using BattleCat.Host;
using System.Linq;
using com.alrivex.battlecat;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.message;
using com.alrivex.battlecat.plugin;
using com.alrivex.battlecat.popup;
using com.alrivex.battlecat.server;
using com.alrivex.battlecat.tutorial;
using com.alrivex.battlecat.ui.menu;
using UnityEngine;
using Xunit;

namespace BattleCat.Tests
{
    // Save and load, login and logout, tutorial, push, ads and the account server, from the buttons that reach them.
    public class AccountJobsTests
    {
        /// <summary>
        /// Null when no popup is open, so an Assert.NotEqual against a popup type also passes when
        /// nothing is showing.
        /// </summary>
        static E_POPUP_TYPE? Popup() => PopupManager.instance.getCurrentPopup?.PopupType;

        /// <summary>
        /// Uses the first UIMenuManager found and gives one flag per bottom button, in button
        /// order; the tests expect five.
        /// </summary>
        static bool[] Tabs() => EngineHost.Objects<UIMenuManager>().First().m_BottomButtons.Select(b => b.m_MenuButton.interactable).ToArray();

        /// <summary>
        /// Reads the flags back from the saved file rather than from memory, so the assertions
        /// check what reached the disk.
        /// </summary>
        static bool[] SavedTutorial() => JsonUtility.FromJson<LocalTutorialManager>(File.ReadAllText(Path.Combine(Boot.Folder, "LocalTutorialManager.json"))).Tutorial;

        /// <summary>
        /// Matches only names that begin with Local, so firebase_database.json and social.json are
        /// never counted.
        /// </summary>
        static string[] LocalSaves() => Directory.GetFiles(Boot.Folder, "Local*.json").Select(Path.GetFileName).ToArray();

        // Runs frames until the scene "Title" is up; false if it never came.
        static bool ReachTitle()
        {
            // Stops at 60 frames, or sooner as soon as a TitleScene exists.
            for (int i = 0; i < 60 && !EngineHost.Objects<TitleScene>().Any(); i++) EngineHost.Frame();
            return EngineHost.Objects<TitleScene>().Any();
        }

        // The new player's tutorial: a hero level up, then the first mercenary.
        static void PlayTutorial()
        {
            // These are the same four presses as TutorialStepsUnlockTheTabsInOrderAndAreSaved,
            // which shows that every tab is unlocked afterwards.
            Boot.Do("press UIMenuManager.onClickHeroTab");
            Boot.Do("press UIHeroLevelUpSlot.onClickUpgrade");
            Boot.Do("press UIMenuManager.onClickMercenaryTab");
            Boot.Do("press UIMercenarySlot[0].onClickUpgradeData");
        }

        [Fact]
        public void SaveThenLoadRestartsThroughTitleWithTheUploadedValues()
        {
            Boot.Guest();
            // Gold is set straight in memory before the save, so the upload has to carry 12345.
            GameDataManager.getInstance().Gold = 12345;
            Boot.Do("press UITopInfo.onClickOpenOptionPopup");
            Boot.Do("press PopupOption.onClickSave");
            Boot.Do("press PopupSaveData.onClickSave");
            // Checks the raw text, so the value must be written exactly as "Gold":12345, with no
            // spaces.
            Assert.Contains("\"Gold\":12345", File.ReadAllText(Path.Combine(Boot.Folder, "firebase_database.json")));

            GameDataManager.getInstance().Gold = 7;
            // Gold is saved locally as 7, so a 12345 after the load can only come from the
            // uploaded data.
            LocalServer.getInstance().saveBaseData();
            Boot.Do("press PopupOption.onClickLoad");
            Boot.Do("press PopupLoadData.onClickLoad");

            // The load restarts the game through the title, hence the wait and Boot.Started before
            // gold is read.
            Assert.True(ReachTitle());
            Boot.Started();
            Assert.Equal(12345, GameDataManager.getInstance().Gold);

            // Without the server the option popup says so and opens no save.
            Singleton<PlatformManager>.Instance.IsConeectedServer = false;
            Boot.Do("press UITopInfo.onClickOpenOptionPopup");
            Boot.Do("press PopupOption.onClickSave");
            // This also passes when no popup is open at all.
            Assert.NotEqual(E_POPUP_TYPE.E_SAVE_DATA, Popup());
        }

        [Fact]
        public void GoogleLoginThenLogoutReturnsToTheLoginChoiceWithoutTheLocalSave()
        {
            Boot.Title();
            Boot.Do("wait 1");
            Boot.Do("press TitleScene.onClickGoogleLogin");
            Boot.Started();
            // The login type is stored as an int, hence the cast of the enum.
            Assert.Equal((int)DefineType.eLoginType.PLATFORM, LocalServer.getInstance().getLocalLoginInfo.LoginType);
            Assert.Equal(Social.localUser.id, FirebaseServer.Instance.UserId);
            PlayTutorial();
            Boot.Do("key escape");
            // The local save exists at this point, so the Assert.Empty at the end shows that
            // logout removed it.
            Assert.Contains("LocalPlayerBaseData.json", LocalSaves());

            Boot.Do("press UITopInfo.onClickOpenOptionPopup");
            Boot.Do("press PopupOption.onClickPlatform");
            Assert.Equal(E_POPUP_TYPE.E_LOGOUT, Popup());
            Boot.Do("press PopupLogout.onClickLogout");
            Assert.False(Social.localUser.authenticated);

            Assert.True(ReachTitle());
            Boot.Do("wait 1");
            // An active m_LoginSelect means the title offers the login choice again.
            Assert.True(EngineHost.Objects<TitleScene>().First().m_LoginSelect.activeSelf);
            Assert.Empty(LocalSaves());
        }

        [Fact]
        public void AChangedGoogleIdWipesTheOldLocalData()
        {
            Boot.Title();
            Boot.Do("wait 1");
            Boot.Do("press TitleScene.onClickGoogleLogin");
            Boot.Started();
            GameDataManager.getInstance().Gold = 777;
            LocalServer.getInstance().saveBaseData();

            // Another Google account on the device, then the next start.
            File.WriteAllText(Path.Combine(Boot.Folder, "social.json"), "{\"id\":\"another-account\"}");
            // Restarts with the same folder, so the old local save and the new social.json are
            // both read at start.
            Boot.Title(Boot.Folder);
            Boot.Started();

            Assert.Equal("another-account", LocalServer.getInstance().getLocalPlayerBaseData.PlatformID);
            // Gold is back to the initial value, not the 777 saved under the first account.
            Assert.Equal(GameData.INIT_GOLD, GameDataManager.getInstance().Gold);

            // The account changes while the game is in the background: on resume it says so.
            File.WriteAllText(Path.Combine(Boot.Folder, "social.json"), "{\"id\":\"a-third-account\"}");
            Boot.Do("pause");
            Boot.Do("resume");
            // A change seen on resume brings up the common action popup instead of a restart
            // through the title.
            Assert.Equal(E_POPUP_TYPE.E_COMMON_ACTION, Popup());
        }

        [Fact]
        public void AGuestPressingPlatformInOptionsComesBackSignedInWithThePlatform()
        {
            Boot.Guest();
            Boot.Do("press UITopInfo.onClickOpenOptionPopup");
            Boot.Do("press PopupOption.onClickPlatform");
            // Pressing platform as a guest leads back through the title, and after the restart the
            // login type is the platform one.
            Assert.True(ReachTitle());
            Boot.Started();
            Assert.Equal((int)DefineType.eLoginType.PLATFORM, LocalServer.getInstance().getLocalLoginInfo.LoginType);
            Assert.Equal(Social.localUser.id, FirebaseServer.Instance.UserId);
        }

        [Fact]
        public void TutorialStepsUnlockTheTabsInOrderAndAreSaved()
        {
            Boot.Guest();
            // A new guest has every bottom tab locked.
            Assert.All(Tabs(), Assert.False);

            Boot.Do("press UIMenuManager.onClickHeroTab");
            Boot.Do("press UIHeroLevelUpSlot.onClickUpgrade");
            // The hero level up unlocks the first two tabs, and the first three saved flags are
            // true, true, false.
            Assert.Equal(new[] { true, true, false, false, false }, Tabs());
            Assert.Equal(new[] { true, true, false }, SavedTutorial().Take(3));

            Boot.Do("press UIMenuManager.onClickMercenaryTab");
            Boot.Do("press UIMercenarySlot[0].onClickUpgradeData");
            Assert.All(Tabs(), Assert.True);
            // The flags are indexed by the value of the E_TUTORIAL enum.
            Assert.True(SavedTutorial()[(int)E_TUTORIAL.E_MERCENARY_BUY]);
            Assert.Contains("\"Tutorial\":[true,true,true", File.ReadAllText(Path.Combine(Boot.Folder, "firebase_database.json")));

            // The elf tutorial shows the first time the skill page opens.
            Boot.Do("key escape");
            Boot.Do("press UIMenuManager.onClickSkillTab");
            // Assert.Same requires the exact popup object held by PopupCreator, not just a popup
            // of the same type.
            Assert.Same(EngineHost.Objects<PopupCreator>().First().m_TutorialElfPopup, PopupManager.instance.getCurrentPopup);
            // The elf flag is saved as soon as the popup shows.
            Assert.True(SavedTutorial()[(int)E_TUTORIAL.E_ELF]);
        }

        [Fact]
        public void PushInitTagsTheSavedOptionAndTheToggleTurnsItOff()
        {
            Boot.Guest();
            // After a guest start, the push tag "State" reflects the saved option, which is on.
            Assert.Equal("on", OneSignal.Tags["State"]);

            Boot.Do("press UITopInfo.onClickOpenOptionPopup");
            Boot.Do("press PopupOption.onClickPush");
            Assert.Equal("off", OneSignal.Tags["State"]);
            Assert.False(OneSignal.Subscribed);
            // The toggle reaches the local option file as well as the push tag and the
            // subscription.
            Assert.Contains("\"isPush\":false", File.ReadAllText(Path.Combine(Boot.Folder, "LocalGameOption.json")));
        }

        [Fact]
        public void ARewardedVideoBlocksTapsWhileItShows()
        {
            Boot.Guest();
            PlayTutorial();
            Boot.Do("key escape");
            Boot.Do("press UIMenuManager.onClickShopTab");
            int taps = 0;
            // Counts attack messages; the handler stays attached for the rest of the test.
            MessageDispatcher.getInstance().onMessageHandler += t => { if (t.msg == E_MESSAGETYPE.E_ATTACK_HERO_ENEMY) taps++; };
            // One tap on the play area sends exactly one attack message.
            Boot.Do("tap 360 800");
            Assert.Equal(1, taps);

            double gold = GameDataManager.getInstance().Gold;
            // A touch at the same point just before the video starts; the count staying at 1 shows
            // that taps are blocked while it shows.
            EngineHost.Touch(360, 800);
            Boot.Do("press UIShopPage.onClickFreeGold");
            Assert.Equal(1, taps);
            Assert.False(SceneChanger.instance.m_NetworkLoading.activeSelf);
            // The reward is paid only after the video, so gold is compared after three seconds of
            // waiting.
            Boot.Do("wait 3");
            Assert.True(GameDataManager.getInstance().Gold > gold);
        }

        [Fact]
        public void AccountServer_GuestJoins_SupportOpensHelp_CashSpendIsLedgered_HeartBeatRenewsTheKey()
        {
            var log = new System.Text.StringBuilder();
            // Log lines are captured so the OpenURL call can be checked; the console logger is set
            // back at the end.
            EngineHost.Log = s => log.AppendLine(s);
            Boot.Guest();
            // Waits in half-second steps until the account server has handed out an API key.
            Boot.Until("wait 0.5", () => LocalServer.getInstance().getLocalPlayerBaseData.API_KEY != "", 20);
            Assert.True(Game.AccountServer.HasUser(FirebaseServer.Instance.UserId));

            Boot.Do("press UITopInfo.onClickOpenOptionPopup");
            Boot.Do("press PopupOption.onClickSupport");
            Boot.Do("wait 1");
            Assert.Contains("OpenURL: https://help.example/", log.ToString());
            // Opening help must not leave the network loading overlay up.
            Assert.False(SceneChanger.instance.m_NetworkLoading.activeSelf);
            Boot.Do("key escape");

            PlayTutorial();
            Boot.Do("key escape");
            Boot.Do("press UIMenuManager.onClickSkillTab");
            Boot.Do("key escape");
            Boot.Do("press UIElfSlot[0].onClickBuyElf");
            Boot.Do("press PopupBuyElfConfirm.onClickBuy");
            Boot.Do("wait 1");
            // Single requires exactly one ledger entry for the user, and it records a spend of 50.
            Assert.Equal(50, Game.AccountServer.GetLedger(FirebaseServer.Instance.UserId).Single().FirstCoin);

            double keyTime = MemoryServerManager.Instance.LastKeyUpdate;
            // Waits 305 seconds of game time, so the key must have been renewed at least 300
            // seconds after the first one.
            Boot.Do("wait 305");
            Assert.True(MemoryServerManager.Instance.LastKeyUpdate >= keyTime + 300);
            EngineHost.Log = System.Console.WriteLine;
        }
    }
}
