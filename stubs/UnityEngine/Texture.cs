// Stand-in for the Unity engine (headless): UnityEngine.Texture and Texture2D, blank placeholders that only know their size.
namespace UnityEngine
{
    public class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;

        public virtual int width => m_Width;
        public virtual int height => m_Height;
    }

    public class Texture2D : Texture
    {
        // A blank placeholder, the size of Unity's built-in white texture.
        internal Texture2D() : this(4, 4) { }

        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }
    }
}
