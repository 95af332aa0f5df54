// Stand-in for the Unity engine (headless): UnityEngine.Sprite, a region of a texture (nothing is drawn).
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        internal Sprite() { }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        // Unity's pivot argument is normalized; Sprite.pivot is in pixels.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height) };
        }
    }
}
