// Stand-in for the Unity engine (headless): UnityEngine.Camera, an orthographic camera looking along +z with no rotation;
// screen points map linearly onto the view of orthographicSize half-height and Screen.width/Screen.height aspect.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        const float nearClipPlane = 0.3f;

        // The scene's camera, or else one made for the purpose.
        public static Camera main
        {
            get
            {
                var camera = (Camera)FindObjectOfType(typeof(Camera));
                return camera != null ? camera : new GameObject("Main Camera").AddComponent<Camera>();
            }
        }

        float halfWidth => orthographicSize * Screen.width / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(
                c.x + (position.x / Screen.width * 2f - 1f) * halfWidth,
                c.y + (position.y / Screen.height * 2f - 1f) * orthographicSize,
                c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(
                ((position.x - c.x) / halfWidth + 1f) * 0.5f * Screen.width,
                ((position.y - c.y) / orthographicSize + 1f) * 0.5f * Screen.height,
                position.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), new Vector3(0f, 0f, 1f));
        }
    }
}
