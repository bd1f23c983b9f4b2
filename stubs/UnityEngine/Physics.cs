// Stand-in for the Unity engine (not rebuilt): physics queries against colliders, each a sphere of radius 0.5 around its
// object (a ray that starts inside a collider does not hit it, as in Unity), and the movers (NavMeshAgent walks straight to its
// destination, CharacterController moves on flat ground).
using System.Linq;

namespace UnityEngine
{
    public static partial class Physics
    {
        public static bool Linecast(Vector3 start, Vector3 end) => Raycast(start, end - start, out _, (end - start).magnitude, -1);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            foreach (Collider c in Object.FindObjectsOfType<Collider>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                // Nearest crossing of the ray with the sphere: |origin + dir*t - centre| = r
                Vector3 oc = origin - c.transform.position;
                float b = oc.x * dir.x + oc.y * dir.y + oc.z * dir.z, cc = oc.sqrMagnitude - Collider.Radius * Collider.Radius;
                if (cc <= 0f || b * b - cc < 0f) continue;
                float t = -b - (float)System.Math.Sqrt(b * b - cc);
                if (t >= 0f && t <= best) { best = t; hitInfo.collider = c; }
            }
            return hitInfo.collider != null;
        }
    }

    public partial struct LayerMask
    {
        [SerializeField] int m_Mask;
        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int mask) => new LayerMask { m_Mask = mask };
    }

    public partial struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public partial class Collider : Component { internal const float Radius = 0.5f; }

    public partial class CharacterController : Collider
    {
        // Moves by speed per second along the ground (the vertical part is ignored); the controller stays grounded.
        public bool SimpleMove(Vector3 speed)
        {
            transform.position += new Vector3(speed.x, 0f, speed.z) * Time.deltaTime;
            return true;
        }
    }

    public partial class NavMeshAgent : Behaviour
    {
        Vector3? m_Destination;
        bool m_Stopped;
        public float speed { get; set; } = 3.5f;

        public Vector3 destination { get => m_Destination ?? transform.position; set => m_Destination = value; }
        public void Stop() => m_Stopped = true;

        void Update()
        {
            if (m_Stopped || m_Destination == null) return;
            Vector3 to = m_Destination.Value - transform.position;
            float step = speed * Time.deltaTime;
            transform.position = to.magnitude <= step ? m_Destination.Value : transform.position + to * (step / to.magnitude);
        }
    }
}
