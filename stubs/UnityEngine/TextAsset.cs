// Stand-in for the Unity engine (headless): UnityEngine.TextAsset, the text of a file under Resources.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string m_Text;

        public TextAsset() : this("") { }

        public TextAsset(string text) { m_Text = text; }

        public string text => m_Text;

        public override string ToString() => m_Text;
    }
}
