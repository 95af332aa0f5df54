// Stand-in for the Unity engine (headless): UnityEngine.UI.Graphic, the base of the drawn UI components (state only).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        Material m_Material;

        public virtual Color color { get; set; } = Color.white;

        // Each graphic gets its own material the first time it is asked for.
        public virtual Material material
        {
            get { return m_Material ?? (m_Material = new Material(Shader.Find("UI/Default"))); }
            set { m_Material = value; }
        }

        // A UI object's transform is a RectTransform; the engine swaps it in if it isn't one yet.
        public RectTransform rectTransform
        {
            get
            {
                gameObject.UseRectTransform();
                return (RectTransform)transform;
            }
        }
    }
}
