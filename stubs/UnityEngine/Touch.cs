// Stand-in for the Unity engine (headless): UnityEngine.Touch, one finger on the screen as the host fed it.
namespace UnityEngine
{
    public struct Touch
    {
        public Touch(int fingerId, TouchPhase phase, Vector2 position)
        {
            this.fingerId = fingerId;
            this.phase = phase;
            this.position = position;
        }

        public int fingerId { get; set; }
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }
}
