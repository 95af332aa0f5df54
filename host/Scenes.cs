// The scene description that stands in for the scene files: the two scenes' root objects, the prefabs the code loads as
// GameObjects, and the lengths of the arrays that the scenes fill in the inspector.
using System.Linq;
using com.alrivex.battlecat;
using com.alrivex.battlecat.game;
using com.alrivex.battlecat.popup;
using com.alrivex.battlecat.sound;
using com.alrivex.battlecat.ui;
using com.alrivex.battlecat.ui.common;
using com.alrivex.battlecat.ui.menu;
using UnityEngine;

namespace BattleCat.Host
{
    public static class Scenes
    {
        /// <summary>
        /// Only registers descriptions; nothing is built until a scene loads. Game.Start calls it
        /// before LoadScene("Title"), so all of it is in place when the first root is created.
        /// </summary>
        public static void Register()
        {
            // The nine manager types are registered as scene singletons.
            foreach (var type in new[] { typeof(SceneChanger), typeof(SpriteManager), typeof(SoundManager), typeof(PopupManager),
                typeof(PopupCreator), typeof(GameEffectManager), typeof(UIMenuManager), typeof(UISkillButtonManager), typeof(com.alrivex.battlecat.tutorial.TutorialManager) })
                EngineHost.RegisterSceneSingleton(type);

            // SpriteManager's getters index these arrays directly by id, so each length must
            // exceed the largest id used: m_CastleSprite with 30 covers castle ids 0 to 29, and id
            // 30 would throw.
            Length(typeof(SpriteManager), 30, "m_CastleSprite", "m_CastleIconSprite");
            Length(typeof(SpriteManager), 15, "m_StageGradeSprite", "m_BuddyHeroUnitSprite", "m_HeroUnitSprite");
            Length(typeof(SpriteManager), 24, "m_TreasureIconSprite");
            Length(typeof(SpriteManager), 10, "m_MercenarySkillSprite");
            Length(typeof(SpriteManager), 9, "m_BuddyMercenaryUnitSprite");
            Length(typeof(SpriteManager), 8, "m_ShopSprite");
            Length(typeof(SpriteManager), 6, "m_CombineBuffSprite", "m_SkillSprite");
            Length(typeof(SpriteManager), 4, "m_ElfSprite");
            Length(typeof(SpriteManager), 3, "m_TombstoneUnitSprite");
            Length(typeof(SpriteManager), 1, "m_StageBgSprite");
            Length(typeof(UIMenuManager), 5, "m_BottomButtons");
            Length(typeof(UISkillButtonManager), 6, "m_SkillButtonList");
            Length(typeof(UIHeroinfoValueList), 5, "m_HeroInfoSlotList");
            Length(typeof(SoundManager), 5, "efxTapSouce");
            Length(typeof(CastleUnit), 4, "m_FireEffect");
            Length(typeof(StageNameDisplay), 5, "m_GradeImageList");
            Length(typeof(PopupMercenaryCombineHint), 6, "m_HintSelectButtonList");
            Length(typeof(StageMapPopup), 30, "m_StageMapIconList");
            Length(typeof(PopupMercenaryAbillitySlotList), 6, "m_SlotList");
            Length(typeof(PopupMercenaryCombineInfo), 3, "m_DeckSlot");
            Length(typeof(PopupMercenaryCombineSuccess), 3, "m_DeckSlot");
            // One call gives all six line arrays a length of 2.
            Length(typeof(PopupMercenaryDeckLineList), 2, "HLine1", "HLine2", "HLine3", "VLine1", "VLine2", "VLine3");
            Length(typeof(PopupTodayAttend), 15, "m_PopupTodayAttendSlotList");
            Length(typeof(PopupMercenarySkillList), 8, "m_MercenarySkillSlotList");
            Length(typeof(PopupMercenaryManage), 9, "m_DeckSlot");
            Length(typeof(TabButtonManager), 5, "m_ButtonList");
            // Each of the five m_ButtonList entries sized above gets a PopupHeroManageTab
            // component.
            EngineHost.RegisterFieldComponents(typeof(TabButtonManager), "m_ButtonList", typeof(PopupHeroManageTab));
            EngineHost.RegisterFieldComponents(typeof(GameScene), "m_StageCamera", typeof(Camera), typeof(StageCameraController));
            EngineHost.RegisterFieldComponents(typeof(GameScene), "m_ResurrectionEffect", typeof(Animator), typeof(AnimationSingleEvent));
            // The event "onFinishEvent" fires at time 1 of the "ResurrectionEffect" animation, on
            // the object that carries AnimationSingleEvent in m_ResurrectionEffect.
            EngineHost.RegisterAnimationEvent("ResurrectionEffect", 1f, "onFinishEvent");
            EngineHost.RegisterFieldComponents(typeof(GameScene), "m_StartCastleUnit", typeof(Animator), typeof(StartCastleUnit));
            EngineHost.RegisterFieldComponents(typeof(UIHeroLevelUpSlot), "m_LevelUpEffect", typeof(AnimationSingleEvent));
            EngineHost.RegisterFieldComponents(typeof(UIMercenarySlot), "m_LevelUpEffect", typeof(AnimationSingleEvent));
            EngineHost.RegisterFieldComponents(typeof(UIBottomButton), "m_MenuButton", typeof(UnityEngine.UI.Button), typeof(UnityEngine.UI.Image));
            EngineHost.RegisterFieldComponents(typeof(UIMercenaryPage), "m_AllSkillLearnButton", typeof(UnityEngine.UI.Button), typeof(UnityEngine.UI.Image));

            // A road segment's end marker 16 units right of its start: the five monsters of a floor stand 5 to 13 units in.
            EngineHost.RegisterSetup(typeof(MapFloor), c => ((MapFloor)c).m_EndPosition.localPosition = new Vector3(16f, 0f, 0f));
            // The offline gold button stays hidden until there is offline gold to collect.
            EngineHost.RegisterSetup(typeof(InGameUIContainer), c => ((InGameUIContainer)c).m_OfflineGoldButton.SetActive(false));
            // The boss floor holds ten monsters 5 to 27.5 units in, the stage boss last.
            EngineHost.RegisterSetup(typeof(BossMapManager), c => ((BossMapManager)c).m_BossMapFloor.m_EndPosition.localPosition = new Vector3(30f, 0f, 0f));

            // The plain popups have their type set in the scene.
            EngineHost.RegisterSetup(typeof(PopupCreator), c =>
            {
                // Eight fields are set, seven tutorial popups and the offline shop, each given the
                // E_POPUP_TYPE that matches its field.
                var creator = (PopupCreator)c;
                creator.m_TutorialBasePopup.PopupType = E_POPUP_TYPE.E_TUTORIAL_BASE;
                creator.m_TutorialMercenaryPopup.PopupType = E_POPUP_TYPE.E_TUTORIAL_MERCENARY;
                creator.m_TutorialHeroSkillPopup.PopupType = E_POPUP_TYPE.E_TUTORIAL_HERO_SKILL;
                creator.m_TutorialHeroManagePopup.PopupType = E_POPUP_TYPE.E_TUTORIAL_HERO_MANAGE;
                creator.m_TutorialTreasurePopup.PopupType = E_POPUP_TYPE.E_TUTORIAL_TREASURE;
                creator.m_TutorialCombinePopup.PopupType = E_POPUP_TYPE.E_TUTORIAL_COMBINE;
                creator.m_TutorialElfPopup.PopupType = E_POPUP_TYPE.E_TUTORIAL_ELF;
                creator.m_PopupOfflineShop.PopupType = E_POPUP_TYPE.E_SHOP_OFFLINE;
            });

            // Each builder runs when EngineHost.LoadScene is called with its name; Title holds
            // only the persistent objects and the TitleScene root.
            EngineHost.RegisterScene("Title", () =>
            {
                // Runs before the TitleScene root is created, so SoundManager.instance and
                // SceneChanger.instance, which the boot coroutine calls, already exist.
                Persistent();
                EngineHost.CreateRoot("Title", typeof(TitleScene));
            });
            EngineHost.RegisterScene("Game", () =>
            {
                Persistent();
                EngineHost.CreateRoot("Managers", typeof(GameEffectManager), typeof(PopupManager));
                // Every Popup that exists at this point is deactivated, so the game starts with
                // none showing; ToArray fixes the set before any object is changed.
                foreach (Popup popup in EngineHost.Objects<Popup>().ToArray()) popup.gameObject.SetActive(false);
                // Created after the hide step, so popups opened while the Game root is built are
                // not hidden again.
                EngineHost.CreateRoot("Game", typeof(GameScene));
                EngineHost.CreateRoot("Gold", typeof(UIGoldView));
                EngineHost.CreateRoot("Cash", typeof(UICashView));
                EngineHost.CreateRoot("Top", typeof(UITopInfo), typeof(UITopMissionButton));
            });
        }

        /// <summary>
        /// Gives the same length to each named field of one type; with no names it does nothing.
        /// </summary>
        static void Length(System.Type type, int length, params string[] fields)
        {
            foreach (string field in fields) EngineHost.RegisterArrayLength(type, field, length);
        }

        // The objects that keep one instance across scene loads.
        static void Persistent()
        {
            // Only SceneChanger is checked, since the three objects are always created together in
            // one root; on a later scene load the existing root is kept and no copies are made.
            if (!EngineHost.Objects<SceneChanger>().Any())
                EngineHost.CreateRoot("Persistent", typeof(SceneChanger), typeof(SpriteManager), typeof(SoundManager));
        }
    }
}
