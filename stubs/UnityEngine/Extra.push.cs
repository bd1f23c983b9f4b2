// Stand-in for the Unity engine (not rebuilt): members that the Push part calls and the stand-in does not have yet.
namespace UnityEngine
{
    public partial struct Quaternion
    {
        // Spherical interpolation along the shorter arc, t clamped to [0,1].
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (dot < 0f) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); dot = -dot; }
            if (dot > 0.9995f) return Normalized(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t);
            float angle = (float)System.Math.Acos(dot), sin = (float)System.Math.Sin(angle);
            float wa = (float)System.Math.Sin((1f - t) * angle) / sin, wb = (float)System.Math.Sin(t * angle) / sin;
            return new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
        }

        static Quaternion Normalized(float x, float y, float z, float w)
        {
            float n = (float)System.Math.Sqrt(x * x + y * y + z * z + w * w);
            return new Quaternion(x / n, y / n, z / n, w / n);
        }
    }

    public partial class NavMeshAgent
    {
        public void Resume() => m_Stopped = false;
    }
}
