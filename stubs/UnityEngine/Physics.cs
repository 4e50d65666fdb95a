// Plain stand-in for the Unity engine's physics (not the real engine): box colliders, overlap messages, raycasts, rigidbodies moved by velocity.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

public enum RigidbodyConstraints
{
    None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
    FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126
}

// Every collider is an axis-aligned box: a BoxCollider's size and center, others a unit box, scaled with the object.
public class Collider : Component
{
    public bool enabled = true;
    public bool isTrigger;

    internal bool InPlay { get { return !destroyed && enabled && go.activeInHierarchy; } }

    public Rigidbody attachedRigidbody
    {
        get
        {
            for (Transform t = transform; (object)t != null; t = t.parentT)
            {
                Rigidbody rb = t.go.GetComponent<Rigidbody>();
                if ((object)rb != null) return rb;
            }
            return null;
        }
    }

    public Bounds bounds
    {
        get
        {
            BoxCollider box = this as BoxCollider;
            Vector3 size = (object)box == null ? Vector3.one : box.size, s = transform.lossyScale;
            Vector3 e = new Vector3(Math.Abs(s.x * size.x), Math.Abs(s.y * size.y), Math.Abs(s.z * size.z)) * 0.5f;
            Quaternion r = transform.rotation;
            Vector3 ax = r * new Vector3(e.x, 0, 0), ay = r * new Vector3(0, e.y, 0), az = r * new Vector3(0, 0, e.z);
            Vector3 ext = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            return new Bounds(transform.TransformPoint((object)box == null ? Vector3.zero : box.center), ext * 2);
        }
    }
}

public class BoxCollider : Collider
{
    public Vector3 size = Vector3.one;
    public Vector3 center;
}

public class Rigidbody : Component
{
    public Vector3 velocity;
    public float mass = 1f;
    public bool freezeRotation;
    public RigidbodyConstraints constraints;

    internal override void Cloned() { velocity = Vector3.zero; }

    // Impulse and VelocityChange change the velocity at once; Force and Acceleration act over this frame.
    public void AddForce(Vector3 force, ForceMode mode)
    {
        // Unity does not change the velocity inside AddForce. It holds added forces until its next
        // physics step and scales Force and Acceleration by the fixed step, so the velocity read
        // right after this call differs from Unity's.
        if (mode == ForceMode.Force || mode == ForceMode.Impulse) force = force / mass;
        if (mode == ForceMode.Force || mode == ForceMode.Acceleration) force = force * Time.deltaTime;
        velocity += force;
    }

    /// <summary>
    /// Moves by velocity alone, so bodies pass through each other. This stub adds no gravity, drag
    /// or collision response, whereas Unity pulls a rigidbody down by gravity by default and keeps
    /// solid colliders apart.
    /// </summary>
    internal void Move(float dt)
    {
        Vector3 step = velocity * dt;
        if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) step.x = 0;
        if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) step.y = 0;
        if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) step.z = 0;
        transform.position += step;
    }
}

// Pushes its object's Rigidbody every frame; adding one also adds a Rigidbody, as the engine requires.
public class ConstantForce : Behaviour
{
    public Vector3 force;
    public Vector3 relativeForce;
}

public struct ContactPoint
{
    public Vector3 point;
    // Points from the other collider toward the one receiving the message.
    public Vector3 normal;
}

// What a collider is told about the other one; gameObject and transform are the other's (its rigidbody's if it has one).
public class Collision
{
    public GameObject gameObject;
    public Transform transform;
    public Rigidbody rigidbody;
    public Collider collider;
    public ContactPoint[] contacts;
}

public struct RaycastHit
{
    public Collider collider;
    public Vector3 point;
    public float distance;

    public Transform transform { get { return collider.transform; } }
}

public static class Physics
{
    internal static readonly HashSet<long> ignored = new HashSet<long>();
    internal static HashSet<long> touching = new HashSet<long>();

    static long Key(Collider a, Collider b) { return a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id; }

    public static void IgnoreCollision(Collider collider1, Collider collider2) { IgnoreCollision(collider1, collider2, true); }
    public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
    {
        if (ignore) ignored.Add(Key(collider1, collider2));
        else ignored.Remove(Key(collider1, collider2));
    }

    static List<Collider> All()
    {
        List<Collider> all = new List<Collider>();
        foreach (GameObject g in Engine.objects.ToArray())
            foreach (Component c in g.components)
                if (c is Collider && ((Collider)c).InPlay) all.Add((Collider)c);
        return all;
    }

    // Nearest box the ray enters (boxes holding the origin are not hit).
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, Mathf.Infinity); }
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
    {
        hitInfo = new RaycastHit();
        Vector3 d = direction.normalized;
        float best = maxDistance;
        foreach (Collider c in All())
        {
            Bounds b = c.bounds;
            float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity;
            for (int i = 0; i < 3 && t0 <= t1; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (origin[i] < b.min[i] || origin[i] > b.max[i]) t0 = float.PositiveInfinity;
                    continue;
                }
                float ta = (b.min[i] - origin[i]) / d[i], tb = (b.max[i] - origin[i]) / d[i];
                t0 = Math.Max(t0, Math.Min(ta, tb));
                t1 = Math.Min(t1, Math.Max(ta, tb));
            }
            if (t0 <= t1 && t0 >= 0 && t0 <= best)
            {
                best = t0;
                hitInfo.collider = c;
                hitInfo.distance = t0;
                hitInfo.point = origin + d * t0;
            }
        }
        return (object)hitInfo.collider != null;
    }

    // Colliders whose box comes within radius of the center.
    public static Collider[] OverlapSphere(Vector3 position, float radius)
    {
        return All().FindAll(c =>
        {
            Bounds b = c.bounds;
            Vector3 p = new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z));
            return (p - position).sqrMagnitude <= radius * radius;
        }).ToArray();
    }

    // One physics step: agents, forces and velocities move objects, then overlap messages are sent.
    internal static void Step(float dt)
    {
        foreach (GameObject g in Engine.objects.ToArray())
        {
            if (!g.activeInHierarchy) continue;
            Rigidbody rb = g.GetComponent<Rigidbody>();
            foreach (Component c in g.components.ToArray())
            {
                ConstantForce cf = c as ConstantForce;
                if ((object)cf != null && cf.enabled && (object)rb != null)
                    rb.velocity += (cf.force + g.tr.rotation * cf.relativeForce) / rb.mass * dt;
                NavMeshAgent agent = c as NavMeshAgent;
                if ((object)agent != null && agent.enabled) agent.Move(dt);
                ParticleAnimator pa = c as ParticleAnimator;
                ParticleEmitter pe = g.GetComponent<ParticleEmitter>();
                if ((object)pa != null && pa.autodestruct && ((object)pe == null || !pe.emit)) Object.Destroy(g);
            }
            if ((object)rb != null && rb.constraints != RigidbodyConstraints.FreezeAll) rb.Move(dt);
        }

        List<Collider> all = All();
        HashSet<long> now = new HashSet<long>();
        for (int i = 0; i < all.Count; i++)
            for (int j = i + 1; j < all.Count; j++)
            {
                Collider a = all[i], b = all[j];
                long key = Key(a, b);
                // Overlapping pairs are told here even when neither collider has a Rigidbody.
                // Unity sends no collision or trigger messages between two colliders that both
                // lack one.
                if (a.go == b.go || ignored.Contains(key) || !a.InPlay || !b.InPlay) continue;
                Rigidbody body = a.attachedRigidbody;
                if ((object)body != null && ReferenceEquals(body, b.attachedRigidbody)) continue;
                if (!a.bounds.Intersects(b.bounds)) continue;
                now.Add(key);
                Tell(a, b, touching.Contains(key) ? "Stay" : "Enter");
            }
        foreach (long key in touching)
            if (!now.Contains(key))
            {
                Collider a = null, b = null;
                foreach (Collider c in all)
                    if (c.id == (int)(key >> 32)) a = c;
                    else if (c.id == (int)(uint)key) b = c;
                if ((object)a != null && (object)b != null && a.InPlay && b.InPlay) Tell(a, b, "Exit");
            }
        touching = now;
    }

    static void Tell(Collider a, Collider b, string phase)
    {
        bool trigger = a.isTrigger || b.isTrigger;
        Deliver(a, (trigger ? "OnTrigger" : "OnCollision") + phase, trigger ? (object)b : Hit(a, b));
        Deliver(b, (trigger ? "OnTrigger" : "OnCollision") + phase, trigger ? (object)a : Hit(b, a));
    }

    // The message goes to the collider's object and to its rigidbody's object.
    static void Deliver(Collider self, string message, object arg)
    {
        List<GameObject> targets = new List<GameObject> { self.go };
        Rigidbody rb = self.attachedRigidbody;
        if ((object)rb != null && rb.go != self.go) targets.Add(rb.go);
        foreach (GameObject g in targets)
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour) Engine.Send((MonoBehaviour)c, message, arg, true);
    }

    static Collision Hit(Collider self, Collider other)
    {
        Bounds a = self.bounds, b = other.bounds;
        Vector3 lo = new Vector3(Math.Max(a.min.x, b.min.x), Math.Max(a.min.y, b.min.y), Math.Max(a.min.z, b.min.z));
        Vector3 hi = new Vector3(Math.Min(a.max.x, b.max.x), Math.Min(a.max.y, b.max.y), Math.Min(a.max.z, b.max.z));
        Vector3 depth = hi - lo, normal = Vector3.zero;
        int axis = depth.x <= depth.y && depth.x <= depth.z ? 0 : depth.y <= depth.z ? 1 : 2;
        normal[axis] = a.center[axis] >= b.center[axis] ? 1 : -1;
        Rigidbody rb = other.attachedRigidbody;
        GameObject g = (object)rb != null ? rb.go : other.go;
        return new Collision
        {
            gameObject = g, transform = g.tr, rigidbody = rb, collider = other,
            contacts = new[] { new ContactPoint { point = (lo + hi) * 0.5f, normal = normal } }
        };
    }
}
