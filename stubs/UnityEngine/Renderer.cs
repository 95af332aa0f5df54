// Stand-in for the Unity engine (headless): UnityEngine.Renderer and SpriteRenderer, state only (nothing is drawn).
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material m_Material;

        // As in Unity, each renderer gets its own material the first time it is asked for.
        public Material material
        {
            get { return m_Material ?? (m_Material = new Material(Shader.Find("Sprites/Default"))); }
            set { m_Material = value; }
        }

        public int sortingOrder { get; set; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
}
