// Stand-in for the Unity engine (headless): UnityEngine.Quaternion (rotation from Euler angles, ZXY order as in Unity).
namespace UnityEngine
{
    public struct Quaternion : System.IEquatable<Quaternion>
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        public static Quaternion Euler(float x, float y, float z) => Euler(new Vector3(x, y, z));

        public static Quaternion Euler(Vector3 euler)
        {
            double hx = euler.x * Mathf.Deg2Rad * 0.5, hy = euler.y * Mathf.Deg2Rad * 0.5, hz = euler.z * Mathf.Deg2Rad * 0.5;
            double cx = System.Math.Cos(hx), sx = System.Math.Sin(hx);
            double cy = System.Math.Cos(hy), sy = System.Math.Sin(hy);
            double cz = System.Math.Cos(hz), sz = System.Math.Sin(hz);
            // q = qy * qx * qz
            return new Quaternion(
                (float)(cy * sx * cz + sy * cx * sz),
                (float)(sy * cx * cz - cy * sx * sz),
                (float)(cy * cx * sz - sy * sx * cz),
                (float)(cy * cx * cz + sy * sx * sz));
        }

        /// <summary>
        /// Unlike Unity, which compares the plain dot product, this takes its absolute value, so q
        /// and -q (the same rotation) compare equal here.
        /// </summary>
        public static bool operator ==(Quaternion a, Quaternion b) => System.Math.Abs(a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w) > 1f - 1e-6f;
        public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);

        public bool Equals(Quaternion other) => x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z) && w.Equals(other.w);
        public override bool Equals(object other) => other is Quaternion q && Equals(q);
        public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
    }
}
