// Stand-in for the Unity engine's physics and navigation, kept simple: every collider is a sphere
// at its object's position; Raycast finds the nearest one; trigger overlaps send OnTriggerEnter and
// OnTriggerStay; Rigidbody falls under gravity; CharacterController and NavMeshAgent move over one
// flat ground at y = 0.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public float radius = 0.5f;
        internal bool Usable => enabled && !m_Destroyed && gameObject.activeInHierarchy;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider ? collider.transform : null;
    }

    public static class Physics
    {
        public const float Gravity = 9.81f;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) =>
            Raycast(origin, direction, out hitInfo, maxDistance, ~0);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float best = maxDistance;
            foreach (var c in Engine.Live<Collider>())
            {
                if (!c.Usable || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector3 centre = c.transform.position, m = origin - centre;
                float b = Vector3.Dot(m, d), cc = Vector3.Dot(m, m) - c.radius * c.radius;
                if (cc <= 0) continue;                     // the ray starts inside: the engine reports no hit
                float disc = b * b - cc;
                if (b > 0 || disc < 0) continue;
                float t = -b - (float)Math.Sqrt(disc);
                if (t > best) continue;
                best = t;
                Vector3 p = origin + d * t;
                hitInfo = new RaycastHit { point = p, normal = (p - centre).normalized, distance = t, collider = c };
            }
            return hitInfo.collider;
        }

        internal static void Step(HashSet<(Collider, Collider)> touching)
        {
            foreach (var body in Engine.Live<Rigidbody>()) body.Integrate(Time.fixedDeltaTime);
            var colliders = Engine.Live<Collider>().FindAll(c => c.Usable);
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // In this stub, trigger messages are sent whether or not either object has a
                    // Rigidbody, unlike Unity, which sends them only when at least one of the pair
                    // has one.
                    if (!a.isTrigger && !b.isTrigger || a.transform.root == b.transform.root && a.gameObject == b.gameObject) continue;
                    if (Vector3.Distance(a.transform.position, b.transform.position) > a.radius + b.radius) continue;
                    now.Add((a, b));
                    string message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                    Send(a, b, message);
                    Send(b, a, message);
                }
            // Pairs that stopped overlapping simply drop out of the set without any message,
            // unlike Unity, which sends OnTriggerExit to both objects.
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Send(Collider to, Collider other, string message)
        {
            if (!to.Usable) return;
            foreach (var mb in to.gameObject.GetComponents<MonoBehaviour>())
                if (mb.m_Awoken) mb.Call(message, other);
        }
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public Vector3 velocity;
        public Vector3 angularVelocity;

        public void AddRelativeForce(float x, float y, float z) => velocity += transform.rotation * new Vector3(x, y, z) / mass * Time.fixedDeltaTime;
        public void AddRelativeTorque(float x, float y, float z) => angularVelocity += new Vector3(x, y, z) / mass * Time.fixedDeltaTime;

        internal void Integrate(float dt)
        {
            velocity.y -= Physics.Gravity * dt;
            Vector3 p = transform.position + velocity * dt;
            if (p.y < 0) { p.y = 0; velocity = Vector3.zero; angularVelocity = Vector3.zero; }
            transform.position = p;
            transform.Rotate(angularVelocity * Mathf.Rad2Deg * dt, Space.Self);
        }
    }

    public class CharacterController : Collider
    {
        public Vector3 velocity { get; private set; }
        public bool isGrounded { get; private set; }

        public void Move(Vector3 motion)
        {
            if (!enabled) return;
            Vector3 before = transform.position, p = before + motion;
            isGrounded = p.y <= 0;
            if (isGrounded) p.y = 0;
            transform.position = p;
            velocity = Time.deltaTime > 0 ? (p - before) / Time.deltaTime : Vector3.zero;
        }
    }
}

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        /// <summary>The ground is one flat open NavMesh at y = 0.</summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            // areaMask is ignored here, unlike Unity, which samples only the NavMesh areas
            // included in the mask.
            hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0, sourcePosition.z) };
            return Math.Abs(sourcePosition.y) <= maxDistance;
        }
    }

    /// <summary>Walks straight to its destination at its speed each frame, turning to face it.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3 m_Destination;
        bool m_HasPath;

        public bool SetDestination(Vector3 target)
        {
            m_Destination = new Vector3(target.x, 0, target.z);
            m_HasPath = true;
            return true;
        }

        public float remainingDistance
        {
            get
            {
                if (!m_HasPath) return 0f;
                Vector3 p = transform.position;
                return Vector3.Distance(new Vector3(p.x, 0, p.z), m_Destination);
            }
        }

        internal override void OnFrame(float dt)
        {
            if (!m_HasPath || speed <= 0) return;
            Vector3 p = transform.position, flat = new Vector3(p.x, 0, p.z);
            Vector3 next = Vector3.MoveTowards(flat, m_Destination, speed * dt);
            if (next != flat) transform.rotation = Quaternion.LookRotation(next - flat);
            transform.position = new Vector3(next.x, p.y, next.z);
        }
    }
}
