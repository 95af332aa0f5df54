/*
 * Runs one end-to-end start flow through the Boot helper, first with a fresh start and then
 * rebooting from Boot.Folder, so the second half depends on the first half's save.
 */
using System.IO;
using System.Linq;
using com.alrivex.battlecat;
using com.alrivex.battlecat.data;
using UnityEngine;
using Xunit;

namespace BattleCat.Tests
{
    // The start: Title boots, a new player chooses the guest login and fights; a returning player starts from the save.
    public class StartTests
    {
        /// <summary>
        /// Reads the m_LoginSelect field off the one live TitleScene; Single throws if there are
        /// none or several.
        /// </summary>
        static GameObject LoginChoice() => Boot.Get<GameObject>(EngineHost.Objects<TitleScene>().Single(), "m_LoginSelect");

        [Fact]
        public void ANewPlayerAdvancesAndAReturningPlayerStartsWhereTheSaveLeftOff()
        {
            Boot.Title();
            Boot.Do("wait 1");
            Assert.True(LoginChoice().activeSelf);
            Boot.Do("press TitleScene.onClickGuestLogin");
            Boot.Started();

            StageDataManager stage = GameDataManager.getInstance().stageDataManager;
            // At most 120 taps, stopping once the substage leaves 0; the next assert catches a
            // timeout.
            for (int i = 0; i < 120 && stage.currentSubStage == 0; i++) Boot.Do("tap 360 800 10");
            Assert.Equal(1, stage.currentSubStage);
            double gold = GameDataManager.getInstance().Gold;
            Assert.True(gold > 50);
            Assert.Contains("\"SubStage\":1", File.ReadAllText(Path.Combine(Boot.Folder, "LocalStageData.json")));

            Boot.Title(Boot.Folder);
            // Runs until TitleScene is gone or 300 frames pass; with a save present, the chooser
            // must stay hidden on every frame.
            for (int i = 0; i < 300 && EngineHost.Objects<TitleScene>().Any(); i++)
            {
                Assert.False(LoginChoice().activeSelf);
                EngineHost.Frame();
            }
            Boot.Started();
            Assert.Equal(1, GameDataManager.getInstance().stageDataManager.currentSubStage);
            // Exact equality checks that gold comes back from the save.
            Assert.Equal(gold, GameDataManager.getInstance().Gold);
        }
    }
}
