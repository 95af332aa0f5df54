// Stand-in for the Unity engine (headless): UnityEngine.Mathf (float math).
namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)System.Math.PI;
        public const float Deg2Rad = PI * 2f / 360f;

        public static float Abs(float f) => System.Math.Abs(f);
        public static float Ceil(float f) => (float)System.Math.Ceiling(f);
        public static float Cos(float f) => (float)System.Math.Cos(f);
        public static float Sin(float f) => (float)System.Math.Sin(f);
        public static float Sqrt(float f) => (float)System.Math.Sqrt(f);
        public static float Tan(float f) => (float)System.Math.Tan(f);
        public static float Clamp01(float value) => value < 0f ? 0f : (value > 1f ? 1f : value);
    }
}
