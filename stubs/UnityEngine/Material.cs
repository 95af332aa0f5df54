// Stand-in for the Unity engine (headless): UnityEngine.Material, a shader reference (nothing is drawn).
namespace UnityEngine
{
    public class Material : Object
    {
        internal Material() { }

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source) { shader = source.shader; name = source.name; }

        public Shader shader { get; set; }
    }
}
