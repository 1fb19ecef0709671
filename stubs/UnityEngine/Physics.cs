// Stand-in for the Unity engine's physics, plainly: colliders are world axis-aligned boxes, rays and
// spheres are tested against them with layer masks, and each physics step tells overlapping trigger
// pairs OnTriggerEnter/Stay/Exit. No collision response and no forces: OnCollisionEnter/Stay and
// OnControllerColliderHit are the host's to send, with the Collision and ControllerColliderHit it builds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Models physics as world axis-aligned boxes taken from live colliders on the masked layers.
    /// Raycasts and sphere overlaps test those boxes. Step compares each step's overlapping trigger
    /// pairs with the previous step's set to choose between Enter, Stay and Exit.
    /// </summary>
    public struct LayerMask
    {
        static readonly string[] s_names = new string[32];

        static LayerMask()
        {
            s_names[8] = "Terrain";
            s_names[9] = "Zak";
            s_names[10] = "Enemy";
        }

        public int value { get; set; }

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int mask) { return new LayerMask { value = mask }; }

        /// <summary>
        /// Only the three names set above are known, so a built-in name such as Default gives -1
        /// here, unlike Unity, which returns 0 for Default and reads other names from the project's
        /// layer settings.
        /// </summary>
        public static int NameToLayer(string layerName) { return Array.IndexOf(s_names, layerName); }
    }

    public class Collider : Component
    {
        bool m_enabled = true;

        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
        public bool isTrigger { get; set; }

        /// <summary>The world axis-aligned box around the collider.</summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        internal bool Live { get { return !m_destroyed && m_enabled && !gameObject.m_isAsset && !gameObject.m_destroyed && gameObject.activeInHierarchy; } }

        internal Bounds WorldBox(Vector3 center, Vector3 halfSize)
        {
            Transform t = transform;
            Vector3 e = Vector3.Scale(halfSize, t.lossyScale);
            Vector3 r = t.rotation * Vector3.right, u = t.rotation * Vector3.up, f = t.rotation * Vector3.forward;
            Vector3 extents = new Vector3(
                Math.Abs(r.x * e.x) + Math.Abs(u.x * e.y) + Math.Abs(f.x * e.z),
                Math.Abs(r.y * e.x) + Math.Abs(u.y * e.y) + Math.Abs(f.y * e.z),
                Math.Abs(r.z * e.x) + Math.Abs(u.z * e.y) + Math.Abs(f.z * e.z));
            return new Bounds(t.TransformPoint(center), extents * 2f);
        }
    }

    public class BoxCollider : Collider
    {
        Vector3 m_center = Vector3.zero;
        Vector3 m_size = Vector3.one;

        public Vector3 center { get { return m_center; } set { m_center = value; } }
        public Vector3 size { get { return m_size; } set { m_size = value; } }
        public override Bounds bounds { get { return WorldBox(m_center, m_size * 0.5f); } }
    }

    /// <summary>Move shifts the object by the motion it is given (nothing stops it) and keeps motion / deltaTime as the velocity.</summary>
    public class CharacterController : Collider
    {
        Vector3 m_velocity;

        public Vector3 velocity { get { return m_velocity; } }

        /// <summary>A capsule two units high and half a unit in radius, centred on the object.</summary>
        public override Bounds bounds
        {
            get { return WorldBox(Vector3.zero, new Vector3(0.5f, 1f, 0.5f)); }
        }

        /// <summary>
        /// This returns nothing, unlike Unity's Move, which returns CollisionFlags.
        /// </summary>
        public void Move(Vector3 motion)
        {
            transform.position += motion;
            float dt = Time.deltaTime;
            m_velocity = dt > 0f ? motion / dt : Vector3.zero;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public Vector3 centerOfMass { get; set; }

        /// <summary>
        /// MovePosition and MoveRotation set the transform at once here, unlike Unity, where they
        /// take effect in the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; }
        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public Collider collider { get; set; }
    }

    public struct ContactPoint
    {
        public Vector3 normal { get; set; }
    }

    /// <summary>What the host sends with OnCollisionEnter/Stay.</summary>
    public class Collision
    {
        public Collider collider { get; set; }
        public ContactPoint[] contacts { get; set; }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }

        public Collision()
        {
            contacts = new ContactPoint[0];
        }
    }

    /// <summary>What the host sends with OnControllerColliderHit.</summary>
    public class ControllerColliderHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        static Vector3 s_gravity = new Vector3(0f, -9.81f, 0f);
        static HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// Gravity is read-only in this stub, unlike Unity, whose Physics.gravity can be set.
        /// </summary>
        public static Vector3 gravity { get { return s_gravity; } }

        static List<Collider> Live(int layerMask)
        {
            List<Collider> result = new List<Collider>();
            foreach (GameObject go in Runtime.s_objects.ToArray())
            {
                if ((layerMask & (1 << go.layer)) == 0)
                {
                    continue;
                }
                foreach (Component c in go.m_components)
                {
                    Collider collider = c as Collider;
                    if (collider != null && collider.Live)
                    {
                        result.Add(collider);
                    }
                }
            }
            return result;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit hit; return Raycast(origin, direction, out hit, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { RaycastHit hit; return Raycast(origin, direction, out hit, distance, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { RaycastHit hit; return Raycast(origin, direction, out hit, distance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { return Raycast(origin, direction, out hitInfo, distance, DefaultRaycastLayers); }

        /// <summary>The nearest box the ray enters within the distance; a box the ray starts inside is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero)
            {
                return false;
            }
            bool found = false;
            float best = distance;
            foreach (Collider c in Live(layerMask))
            {
                float t;
                Vector3 normal;
                if (Enter(origin, dir, c.bounds, out t, out normal) && t <= best)
                {
                    best = t;
                    found = true;
                    hitInfo = new RaycastHit { point = origin + dir * t, normal = normal, collider = c };
                }
            }
            return found;
        }

        static bool Enter(Vector3 o, Vector3 d, Bounds b, out float tEnter, out Vector3 normal)
        {
            float[] origin = { o.x, o.y, o.z }, dir = { d.x, d.y, d.z };
            Vector3 lo = b.min, hi = b.max;
            float[] min = { lo.x, lo.y, lo.z }, max = { hi.x, hi.y, hi.z };
            tEnter = float.NegativeInfinity;
            float tExit = float.PositiveInfinity;
            int axis = -1;
            float sign = 0f;
            for (int i = 0; i < 3; ++i)
            {
                if (Math.Abs(dir[i]) < 1e-8f)
                {
                    if (origin[i] < min[i] || origin[i] > max[i])
                    {
                        normal = Vector3.zero;
                        return false;
                    }
                    continue;
                }
                float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
                float s = -1f;
                if (t1 > t2)
                {
                    float tmp = t1; t1 = t2; t2 = tmp;
                    s = 1f;
                }
                if (t1 > tEnter)
                {
                    tEnter = t1;
                    axis = i;
                    sign = s;
                }
                tExit = Math.Min(tExit, t2);
            }
            normal = axis == 0 ? new Vector3(sign, 0, 0) : axis == 1 ? new Vector3(0, sign, 0) : new Vector3(0, 0, sign);
            return axis >= 0 && tEnter <= tExit && tEnter >= 0f;
        }

        /// <summary>Colliders whose box comes within the radius of the position.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, AllLayers); }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> result = new List<Collider>();
            foreach (Collider c in Live(layerMask))
            {
                Bounds b = c.bounds;
                Vector3 lo = b.min, hi = b.max;
                Vector3 closest = new Vector3(Mathf.Clamp(position.x, lo.x, hi.x), Mathf.Clamp(position.y, lo.y, hi.y), Mathf.Clamp(position.z, lo.z, hi.z));
                if ((closest - position).sqrMagnitude <= radius * radius)
                {
                    result.Add(c);
                }
            }
            return result.ToArray();
        }

        /// <summary>One physics step's trigger events, to both objects of each pair where one collider is a trigger.</summary>
        internal static void Step()
        {
            // Pairs raise trigger messages here even when neither object has a Rigidbody, unlike
            // Unity, which sends trigger events only when at least one collider of the pair has a
            // Rigidbody attached.
            List<Collider> colliders = Live(AllLayers);
            HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; ++i)
            {
                for (int j = i + 1; j < colliders.Count; ++j)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Overlap(a.bounds, b.bounds))
                    {
                        touching.Add((a, b));
                    }
                }
            }
            foreach ((Collider a, Collider b) in touching)
            {
                Tell(a, b, s_touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter");
            }
            foreach ((Collider a, Collider b) in s_touching)
            {
                if (!touching.Contains((a, b)))
                {
                    Tell(a, b, "OnTriggerExit");
                }
            }
            s_touching = touching;
        }

        /// <summary>Boxes that only touch (within a contact offset) do not overlap.</summary>
        static bool Overlap(Bounds a, Bounds b)
        {
            const float contact = 1e-3f;
            Vector3 a0 = a.min, a1 = a.max, b0 = b.min, b1 = b.max;
            return a0.x < b1.x - contact && a1.x > b0.x + contact && a0.y < b1.y - contact && a1.y > b0.y + contact && a0.z < b1.z - contact && a1.z > b0.z + contact;
        }

        static void Tell(Collider a, Collider b, string message)
        {
            Tell(a.gameObject, b, a, message);
            Tell(b.gameObject, a, b, message);
        }

        static void Tell(GameObject target, Collider other, Collider own, string message)
        {
            if (!other.Live || !own.Live)
            {
                return;
            }
            foreach (Component c in target.m_components.ToArray())
            {
                if (c is MonoBehaviour && !c.m_destroyed)
                {
                    Messages.Invoke(c, message, other, true);
                }
            }
        }

        internal static void Clear()
        {
            s_touching.Clear();
            s_gravity = new Vector3(0f, -9.81f, 0f);
        }
    }
}
