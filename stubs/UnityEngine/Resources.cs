// Stand-in for the Unity engine (headless): UnityEngine.Resources, reading the Resources folder beside the binaries
// (AppContext.BaseDirectory/Resources). Text files give a TextAsset (Unity strips only the last extension); art the project
// lacks comes back as a blank placeholder; a component prefab with no file is a placeholder prefab built by the scene wiring
// (an inactive template carrying the component); Load<GameObject> of a path the host registered likewise.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] s_textExtensions = { ".json", ".xml", ".txt", ".bytes", ".csv", ".html", ".htm", ".yaml", ".fnt" };
        static readonly Type[] s_artTypes = { typeof(Texture), typeof(Sprite), typeof(AudioClip), typeof(Font), typeof(Shader), typeof(Material) };
        static readonly Dictionary<(string, Type), Object> s_cache = new Dictionary<(string, Type), Object>();
        internal static readonly Dictionary<string, Type[]> s_prefabs = new Dictionary<string, Type[]>();

        internal static void Reset() => s_cache.Clear();

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest { m_asset = Load(path, typeof(T)) };

        public static T GetBuiltinResource<T>(string path) where T : Object => (T)Engine.Blank(typeof(T), Path.GetFileNameWithoutExtension(path));

        public static Object Load(string path, Type type)
        {
            if (s_cache.TryGetValue((path, type), out Object cached) && cached) return cached;
            Object asset = LoadNew(path, type);
            if (asset != null) s_cache[(path, type)] = asset;
            return asset;
        }

        static Object LoadNew(string path, Type type)
        {
            string file = FindFile(path);
            string name = Path.GetFileName(path);
            if (file != null && type.IsAssignableFrom(typeof(TextAsset))
                && Array.IndexOf(s_textExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0)
                return new TextAsset(File.ReadAllText(file)) { name = name };
            foreach (Type art in s_artTypes)
                if (art.IsAssignableFrom(type)) return Engine.Blank(type == typeof(Texture) ? typeof(Texture2D) : type, name);
            if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
                return Engine.CreateRoot(name, new[] { type }, true).GetComponent(type);
            if ((type == typeof(GameObject) || type == typeof(Object)) && s_prefabs.TryGetValue(path, out Type[] components))
                return Engine.CreateRoot(name, components, true);
            return null;
        }

        // "X/Y" finds X/Y.ext for any one extension (so "X.imgcut" finds "X.imgcut.txt").
        static string FindFile(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('\\', '/'));
            string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            string found = null;
            foreach (string f in Directory.GetFiles(dir))
            {
                if (f.EndsWith(".meta", StringComparison.Ordinal)) continue;
                string stem = Path.GetFileNameWithoutExtension(f);
                if (stem == name) return f;
                if (found == null && string.Equals(stem, name, StringComparison.OrdinalIgnoreCase)) found = f;
            }
            return found;
        }
    }
}
