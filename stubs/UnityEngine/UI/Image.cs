// Stand-in for the Unity engine (headless): UnityEngine.UI.Image, a sprite and its fill (state only).
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }
}
