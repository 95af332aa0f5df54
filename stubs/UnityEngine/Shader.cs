// Stand-in for the Unity engine (headless): UnityEngine.Shader. Find gives the same shader object for the same name.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        internal Shader() { }

        public static Shader Find(string name)
        {
            if (!s_Shaders.TryGetValue(name, out Shader shader))
                s_Shaders[name] = shader = new Shader { name = name };
            return shader;
        }
    }
}
