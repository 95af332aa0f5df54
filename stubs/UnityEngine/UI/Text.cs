// Stand-in for the Unity engine (headless): UnityEngine.UI.Text, a label's text and settings (state only; the host's `show` reads text).
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public virtual string text { get; set; } = "";
        public Font font { get; set; }
        public float lineSpacing { get; set; } = 1f;
        public bool resizeTextForBestFit { get; set; }
        public VerticalWrapMode verticalOverflow { get; set; }
    }
}
