// Stands in for the Unity engine's physics (not rebuilt): forces change a Rigidbody's velocity and
// each fixed step moves free bodies by velocity and gravity. Contacts are not detected: whoever
// plays the physics delivers OnCollisionEnter/OnTriggerEnter with SendMessage. Raycast returns the
// nearest box or sphere the ray meets (scale and rotation left out); OverlapSphere returns the
// colliders whose objects lie within the radius.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unity applies a force added in Force or Acceleration mode at the next physics step. This
    /// stub changes velocity inside the AddForce call, so reading velocity right after the call
    /// already shows the change, and AddExplosionForce's push shows at once too.
    /// </summary>
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        Vector3 speed;
        bool stepped, moved;
        public bool useGravity = true;
        public float mass = 1f;

        public Vector3 velocity { get { return speed; } set { speed = value; stepped = false; } }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / mass); break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
        public void AddRelativeForce(Vector3 force) { AddForce(transform.rotation * force, ForceMode.Force); }
        public void AddRelativeForce(float x, float y, float z) { AddRelativeForce(new Vector3(x, y, z)); }

        // Pushes a body within radius of the explosion away from it, weaker with distance;
        // upwardsModifier lowers the centre the push comes from, not the one the radius counts from.
        public void AddExplosionForce(float force, Vector3 position, float radius) { AddExplosionForce(force, position, radius, 0f); }
        public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier)
        {
            float distance = Vector3.Distance(transform.position, position);
            if (radius > 0 && distance > radius) return;
            float falloff = radius > 0 ? 1f - distance / radius : 1f;
            Vector3 from = position - new Vector3(0, upwardsModifier, 0);
            AddForce((transform.position - from).normalized * (force * falloff), ForceMode.Force);
        }

        // A body that did not move in its last physics step sleeps.
        public bool IsSleeping() { return stepped && !moved; }

        internal void Simulate(float dt)
        {
            if (destroyed) return;
            if (useGravity) speed += Physics.gravity * dt;
            Vector3 before = transform.position;
            if (speed.sqrMagnitude > 0) transform.position = before + speed * dt;
            moved = (transform.position - before).sqrMagnitude > 1e-12f;
            stepped = true;
        }
    }

    public class PhysicMaterial : Object
    {
        public float bounciness;
    }

    public class Collider : Component
    {
        bool enabledState = true;
        PhysicMaterial physicMaterial;
        public bool isTrigger;
        public bool enabled { get { return enabledState; } set { enabledState = value; } }
        public PhysicMaterial material
        {
            get { return physicMaterial ?? (physicMaterial = new PhysicMaterial { name = gameObject.name + " (Instance)" }); }
            set { physicMaterial = value; }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;
    }

    // What Unity hands to OnCollisionEnter; the physics player makes it from the other collider.
    public class Collision
    {
        public Collision(Collider other) { collider = other; }
        public Collider collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody rigidbody { get { return collider.GetComponent<Rigidbody>(); } }
    }

    /// <summary>
    /// This stub's hit carries only point, distance and collider, while Unity's also gives the
    /// surface normal and the hit body, among other members.
    /// </summary>
    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            Vector3 way = direction.normalized;
            bool found = false;
            foreach (Collider col in EnabledColliders())
            {
                float t;
                if (((1 << col.gameObject.layer) & layerMask) == 0 || !Enters(col, origin, way, out t) || t > distance) continue;
                if (found && t >= hitInfo.distance) continue;
                hitInfo = new RaycastHit { point = origin + way * t, distance = t, collider = col };
                found = true;
            }
            return found;
        }

        // How far along the ray it enters the collider; a ray from inside enters nothing.
        static bool Enters(Collider col, Vector3 origin, Vector3 way, out float t)
        {
            t = 0;
            if (col is SphereCollider sphere)
            {
                Vector3 toCentre = col.transform.position + sphere.center - origin;
                float along = toCentre.x * way.x + toCentre.y * way.y + toCentre.z * way.z;
                float inside = sphere.radius * sphere.radius - (toCentre.sqrMagnitude - along * along);
                if (toCentre.sqrMagnitude < sphere.radius * sphere.radius || inside < 0) return false;
                t = along - Mathf.Sqrt(inside);
                return t >= 0;
            }
            if (!(col is BoxCollider box)) return false;
            Vector3 middle = col.transform.position + box.center;
            float[] from = { origin.x, origin.y, origin.z }, step = { way.x, way.y, way.z };
            float[] low = { middle.x - box.size.x / 2, middle.y - box.size.y / 2, middle.z - box.size.z / 2 };
            float[] high = { middle.x + box.size.x / 2, middle.y + box.size.y / 2, middle.z + box.size.z / 2 };
            float enter = float.NegativeInfinity, leave = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (step[i] == 0)
                {
                    if (from[i] < low[i] || from[i] > high[i]) return false;
                    continue;
                }
                float a = (low[i] - from[i]) / step[i], b = (high[i] - from[i]) / step[i];
                enter = Mathf.Max(enter, Mathf.Min(a, b));
                leave = Mathf.Min(leave, Mathf.Max(a, b));
            }
            t = enter;
            return enter >= 0 && enter <= leave;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return EnabledColliders().Where(c => Vector3.Distance(c.transform.position, position) <= radius).ToArray();
        }

        // The enabled colliders of the scene's active objects.
        static IEnumerable<Collider> EnabledColliders()
        {
            return Host.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled);
        }

        public static void IgnoreCollision(Collider a, Collider b) { ignored.Add((a, b)); ignored.Add((b, a)); }
    }
}
