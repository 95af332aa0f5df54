// The example that does Unity's part: it starts the stand-in servers, describes the two scenes, loads "Title", runs frames
// and passes typed commands to the game. Used by Program (standard input) and by the tests.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using BattleCat.Servers;
using UnityEngine;
using UnityEngine.UI;

namespace BattleCat.Host
{
    /// <summary>
    /// Static state lives for the whole process, so a second Start reuses the two servers and their
    /// ports and only resets the settings and the scene.
    /// </summary>
    public static class Game
    {
        /// <summary>
        /// s_timeServer also serves as the started flag; s_accountServer is set only alongside it,
        /// so both are null or both are set.
        /// </summary>
        static TimeServer s_timeServer;
        static AccountServer s_accountServer;

        /// <summary>
        /// Null until the first Start creates the account server.
        /// </summary>
        public static AccountServer AccountServer => s_accountServer;

        // Starts a run: the servers (once), the scenes, then the scene "Title" and its first frame.
        public static void Start(string persistentDataPath = null, int? randomSeed = null)
        {
            if (s_timeServer == null)
            {
                s_timeServer = TimeServer.Start();
                s_accountServer = AccountServer.Start(0, "k7Nd2gO5cT6zZ9jF");    // MemoryServerManager.AES_KEY
            }
            // Both settings are overwritten on every Start, so passing null clears a value left by
            // an earlier run rather than keeping it.
            EngineHost.Settings.PersistentDataPath = persistentDataPath;
            EngineHost.Settings.RandomSeed = randomSeed;
            // Three host names are mapped to the loopback ports, two of them to the one time
            // server; this is done before LoadScene and Frame so requests the scene makes already
            // resolve here.
            EngineHost.Settings.HostMap["api.timeserver.example"] = "127.0.0.1:" + s_timeServer.Port;
            EngineHost.Settings.HostMap["api.timeservice.example"] = "127.0.0.1:" + s_timeServer.Port;
            EngineHost.Settings.HostMap["api.gameserver.example"] = "127.0.0.1:" + s_accountServer.Port;
            Scenes.Register();
            EngineHost.LoadScene("Title");
            // This single frame runs TitleScene.Start, which only begins its boot coroutine; the
            // remaining boot steps need more frames, such as the second that Program runs.
            EngineHost.Frame();
        }

        // One typed command; false once the run has ended.
        public static bool Command(string line, TextWriter output)
        {
            // Empty entries are dropped, so doubled spaces do not shift arguments; a blank line
            // gives no words and returns true without running a frame.
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            switch (words[0])
            {
                // Invariant culture makes "0.5" parse the same whatever the system locale is.
                case "wait": EngineHost.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                case "tap":
                    // tap x y [n] touches n times (default 1), each followed by 0.1 s of game
                    // time, so "tap 10 20 3" gives three touches over 0.3 s; n of 0 or less
                    // touches nothing.
                    for (int i = words.Length > 3 ? int.Parse(words[3]) : 1; i > 0; i--)
                    {
                        EngineHost.Touch(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                        EngineHost.Run(0.1f);
                    }
                    break;
                case "press":
                    // A frame runs only when a handler was found; otherwise the message is written
                    // and the game does not advance.
                    if (Press(words[1], words.Length > 2 ? words[2] : null)) EngineHost.Frame();
                    else output.WriteLine("no active " + words[1]);
                    break;
                // Case is ignored, so "escape" parses as KeyCode.Escape.
                case "key": EngineHost.Key(Enum.Parse<KeyCode>(words[1], true)); EngineHost.Run(0.1f); break;
                case "pause": EngineHost.Pause(true); EngineHost.Frame(); break;
                case "resume": EngineHost.Pause(false); EngineHost.Frame(); break;
                case "show": Show(output); break;
                case "quit": EngineHost.Quit(); break;
                default: output.WriteLine("unknown command: " + words[0]); break;
            }
            // Checked after every command, unknown ones included; after quit it is false.
            return !EngineHost.HasQuit;
        }

        // "Type.method" or "Type[i].method": the handler the scene's button calls, on the active instance; false with none.
        public static bool Press(string target, string argument)
        {
            // Split at the last dot: "TitleScene.onClickGuestLogin" gives type "TitleScene" and
            // method "onClickGuestLogin".
            int dot = target.LastIndexOf('.');
            string typeName = target.Substring(0, dot), method = target.Substring(dot + 1);
            int index = 0, bracket = typeName.IndexOf('[');
            if (bracket >= 0)
            {
                // "UIMercenarySlot[2]" gives index 2 and leaves type "UIMercenarySlot"; without
                // brackets the index is 0, the first match.
                index = int.Parse(typeName.Substring(bracket + 1, typeName.IndexOf(']') - bracket - 1));
                typeName = typeName.Substring(0, bracket);
            }
            // Matches the exact runtime type name, without namespace or base types, among
            // components active in the hierarchy; the index counts only those matches, and an
            // index past the end gives null.
            Component component = EngineHost.Objects<Component>()
                .Where(c => c.GetType().Name == typeName && c.gameObject.activeInHierarchy).ElementAtOrDefault(index);
            if (component == null) return false;
            // Non-public handlers are found as well as public ones.
            MethodInfo info = component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            ParameterInfo[] parameters = info.GetParameters();
            // Only the first parameter receives the argument word: an enum is parsed by member
            // name, and other types go through ChangeType, so "3" becomes 3 for an int parameter.
            object[] args = parameters.Length == 0 ? null
                : new[] { parameters[0].ParameterType.IsEnum ? Enum.Parse(parameters[0].ParameterType, argument)
                    : Convert.ChangeType(argument, parameters[0].ParameterType, CultureInfo.InvariantCulture) };
            EngineHost.Invoke(() => info.Invoke(component, args));
            return true;
        }

        // The stand-in for the screen: the texts that are shown.
        public static void Show(TextWriter output)
        {
            // Only active, enabled texts with content are listed, each as parent name, text name
            // and content; newlines become spaces so every text takes exactly one output line.
            foreach (Text text in EngineHost.Objects<Text>().Where(t => t.isActiveAndEnabled && !string.IsNullOrEmpty(t.text)))
                output.WriteLine(text.transform.parent.name + "/" + text.name + ": " + text.text.Replace("\n", " "));
        }
    }
}
