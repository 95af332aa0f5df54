/*
 * Checks the banner ad from a returning save at sub-stage 9, monster 9 with a level-100 hero.
 * Killing the boss and letting the stage-clear countdown load the next stage opens the banner
 * popup. While the banner is up, a tap leaves the target's HP exactly unchanged. Pressing its
 * close button clears the popup and AdmobManager's BannerAds field, and after that a tap lowers
 * the HP again.
 */
using com.alrivex.battlecat;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.game;
using com.alrivex.battlecat.popup;
using Xunit;

namespace BattleCat.Tests
{
    public class AdsJobsTests
    {
        static StageDataManager Stage => GameDataManager.getInstance().stageDataManager;
        static Popup Current => PopupManager.instance.getCurrentPopup;

        [Fact]
        public void Banner_TheSecondStageLoadOpensIt_TapsDoNothingUnderIt_CloseHidesItAndPlayGoesOn()
        {
            GameScene scene = Boot.Returning(9, 9, 100);
            Assert.False(Current is PopupAdsBanner);                // not on the first load

            Boot.Until("tap 360 800 5", () => Current is PopupStageClear, 60);
            Boot.Until("wait 1", () => Current is PopupAdsBanner, 20);   // the countdown moves on, the next stage loads
            Assert.Equal(1, Stage.currentMainStage);
            // BannerAds is read by reflection; it must be set while the banner popup shows and
            // null again once the popup closes.
            Assert.NotNull(Boot.Get<object>(AdmobManager.Instance, "BannerAds"));

            Boot.Until("wait 0.5", () => scene.m_UnitManager.heroUnit.isAttackAble() && scene.m_UnitManager.targetMonster != null, 20);
            MonsterUnit target = scene.m_UnitManager.targetMonster;
            double hp = target.Hp;
            Boot.Do("tap 360 800");
            Assert.Equal(hp, target.Hp);

            Boot.Do("press PopupAdsBanner.close");
            Assert.Null(Current);
            Assert.Null(Boot.Get<object>(AdmobManager.Instance, "BannerAds"));
            Boot.Do("wait 1");
            Boot.Do("tap 360 800");
            Assert.True(target.Hp < hp);                            // the level-100 hero strikes again
        }
    }
}
