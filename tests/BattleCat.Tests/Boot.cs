/*
 * Drives the game through the host's Game and EngineHost calls so that each test starts from
 * nothing. Title clears the game's static singletons by reflection, resets the engine and starts
 * the game on a save folder; Guest, Returning and Started then run frames until a battle is live.
 * Tests then send text commands through Do and Until, read the rendered screen text through
 * Screen, and read private fields through Get. All of this is shared static state, so the assembly
 * attribute turns off parallel test runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using BattleCat.Host;
using com.alrivex.battlecat;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.server;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BattleCat.Tests
{
    // Starts the game as host/ does, afresh: the game's static singletons go, the engine is reset, a new save folder.
    public static class Boot
    {
        public static string Folder;

        public static void Title(string folder = null)
        {
            // Every writable static field whose type is its own declaring type is set to null, as
            // is the private Static field of each Singleton<> subclass, so the next start does not
            // find the previous run's instances. Open generic definitions are skipped because
            // fields on them cannot be set, and the ai namespace is left untouched.
            foreach (Type type in typeof(GameScene).Assembly.GetTypes().Where(t => t.Namespace != "com.alrivex.battlecat.ai"))
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!type.IsGenericTypeDefinition && !field.IsLiteral && !field.IsInitOnly && field.FieldType == type)
                        field.SetValue(null, null);
                if (type.BaseType != null && type.BaseType.IsGenericType && type.BaseType.GetGenericTypeDefinition() == typeof(Singleton<>))
                    type.BaseType.GetField("Static", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            }
            EngineHost.Reset();
            // With no folder given, a fresh GUID-named temp folder provides an empty save;
            // Returning and ComeBack pass Folder back in to restart on the files already saved.
            Folder = folder ?? Path.Combine(Path.GetTempPath(), "battlecat-test-" + Guid.NewGuid().ToString("N"));
            Game.Start(Folder, 1);
        }

        // A new player signs in as a guest and the battle starts.
        public static GameScene Guest()
        {
            Title();
            Do("wait 1");
            Do("press TitleScene.onClickGuestLogin");
            return Started();
        }

        // Runs frames until the game scene has started its battle.
        public static GameScene Started()
        {
            for (int i = 0; i < 600; i++)
            {
                GameScene scene = EngineHost.Objects<GameScene>().FirstOrDefault();
                if (scene != null && Get<bool>(scene, "m_bStart")) return scene;
                EngineHost.Frame();
            }
            throw new TimeoutException("the game did not start");
        }

        // A returning player saved at sub-stage / monster with the hero at the given level.
        public static GameScene Returning(int subStage, int monster, int level)
        {
            Guest();
            StageDataManager stage = GameDataManager.getInstance().stageDataManager;
            stage.currentSubStage = subStage;
            stage.currentMonstIndex = monster;
            GameDataManager.getInstance().heroDataManager.Level = level;
            LocalServer.getInstance().SaveStageData();
            LocalServer.getInstance().saveHeroData();
            Title(Folder);
            return Started();
        }

        // Repeats a command until done, at most max times.
        public static void Until(string command, Func<bool> done, int max = 120)
        {
            // done is checked before each command, so a condition that is already met runs no
            // command; the final assert names the command that failed to reach it.
            for (int i = 0; i < max && !done(); i++) Do(command);
            Assert.True(done(), "not reached with " + command);
        }

        public static void Do(string command)
        {
            var output = new StringWriter();
            Game.Command(command, output);
            Assert.DoesNotContain("no active", output.ToString());
        }

        public static string Screen()
        {
            var output = new StringWriter();
            Game.Show(output);
            return output.ToString();
        }

        public static T Get<T>(object target, string field) =>
            (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
    }
}
