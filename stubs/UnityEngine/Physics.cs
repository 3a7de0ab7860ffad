// Stand-in for the Unity engine: plain physics. Bodies fall and move by their velocity, boxes are
// axis-aligned, a body is pushed out of static or kinematic boxes, and the trigger and collision
// messages are sent as Unity sends them. No rotation, friction or body-on-body response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotation = 112
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;

        static Vector3 Change(Vector3 v, ForceMode mode, float mass)
        {
            switch (mode)
            {
                case ForceMode.Force: return v * (Engine.FrameTime / mass);
                case ForceMode.Acceleration: return v * Engine.FrameTime;
                case ForceMode.Impulse: return v / mass;
                default: return v;
            }
        }

        /// <summary>
        /// The velocity changes at once in this stub, with Force and Acceleration scaled by the
        /// frame time, whereas Unity accumulates the force and applies it at the next physics step
        /// using the fixed time step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic) velocity += Change(force, mode, mass);
        }

        /// <summary>
        /// The angular velocity is stored but never turns the body in this stub, unlike Unity,
        /// where torque rotates it.
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic) angularVelocity += Change(torque, mode, mass);
        }

        /// <summary>
        /// This stub sets the position at once, while Unity's MovePosition moves the body during
        /// the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;
        public void MoveRotation(Quaternion rotation) => transform.rotation = rotation;

        internal void Freeze()
        {
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
        }
    }

    public class Collider : Component
    {
        internal static int nextId;
        [NonSerialized] internal int id = nextId++;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(center);
            Vector3 s = transform.lossyScale;
            Vector3 h = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
            min = c - h;
            max = c + h;
        }
    }

    /// <summary>
    /// This stub gives only the other object, while Unity's Collision also carries the contact
    /// points, relative velocity, collider and rigidbody.
    /// </summary>
    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public static class LayerMask
    {
        public static int NameToLayer(string layerName) => Array.IndexOf(Engine.Layers, layerName);
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        const float Touching = 0.02f;
        const float Skin = 0.0001f;
        internal static readonly List<Collider> colliders = new List<Collider>();
        static readonly bool[,] ignored = new bool[32, 32];
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignored[layer1, layer2] = ignore;
            ignored[layer2, layer1] = ignore;
        }

        struct Box
        {
            public BoxCollider col;
            public Rigidbody body;
            public Vector3 min, max;
        }

        static bool Moving(Rigidbody rb) => rb != null && !rb.isKinematic;

        internal static void Simulate(float dt)
        {
            var boxes = new List<Box>();
            foreach (Collider c in colliders)
            {
                if (!(c is BoxCollider bc) || c.destroyed || !c.gameObject.activeInHierarchy || !Engine.InScene(c.gameObject)) continue;
                boxes.Add(new Box { col = bc, body = c.attachedRigidbody });
            }
            foreach (Component c in Engine.components)
            {
                if (c is Rigidbody rb && !rb.destroyed && !rb.isKinematic && rb.gameObject.activeInHierarchy && Engine.InScene(rb.gameObject))
                {
                    if (rb.useGravity) rb.velocity += gravity * dt;
                    rb.Freeze();
                    rb.transform.position += rb.velocity * dt;
                }
            }
            for (int i = 0; i < boxes.Count; i++)
            {
                Box b = boxes[i];
                b.col.Bounds(out b.min, out b.max);
                boxes[i] = b;
            }
            boxes.Sort((a, b) => a.min.z.CompareTo(b.min.z));

            var now = new HashSet<(Collider, Collider)>();
            var events = new List<Action>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count && boxes[j].min.z <= boxes[i].max.z + 1; j++)
                {
                    Box a = boxes[i], b = boxes[j];
                    if ((a.body == null && b.body == null) || a.body == b.body) continue;
                    if (ignored[a.col.gameObject.layer, b.col.gameObject.layer]) continue;
                    if (!Test(a, b)) continue;
                    var key = a.col.id < b.col.id ? (a.col, b.col) : (b.col, a.col);
                    now.Add(key);
                    bool trigger = a.col.isTrigger || b.col.isTrigger;
                    bool isNew = !contacts.Contains(key);
                    if (trigger)
                    {
                        // Triggers get only OnTriggerEnter in this stub, while Unity also sends
                        // OnTriggerStay each step and OnTriggerExit when the overlap ends.
                        if (isNew) events.Add(() => { Notify(a, "OnTriggerEnter", b.col); Notify(b, "OnTriggerEnter", a.col); });
                    }
                    else if (Moving(a.body) || Moving(b.body))
                    {
                        // No OnCollisionExit is sent when a contact ends, unlike Unity.
                        string message = isNew ? "OnCollisionEnter" : "OnCollisionStay";
                        events.Add(() =>
                        {
                            Notify(a, message, new Collision { gameObject = b.col.gameObject });
                            Notify(b, message, new Collision { gameObject = a.col.gameObject });
                        });
                    }
                }
            }
            contacts = now;
            foreach (Action e in events) e();
        }

        /// <summary>True when the boxes touch; a moving body in a static or kinematic box is pushed out.</summary>
        static bool Test(Box a, Box b)
        {
            a.col.Bounds(out a.min, out a.max);
            b.col.Bounds(out b.min, out b.max);
            for (int k = 0; k < 3; k++)
            {
                if (a.min[k] > b.max[k] + Touching || b.min[k] > a.max[k] + Touching) return false;
            }
            if (a.col.isTrigger || b.col.isTrigger) return true;
            Box moving, solid;
            if (Moving(a.body) && !Moving(b.body)) { moving = a; solid = b; }
            else if (Moving(b.body) && !Moving(a.body)) { moving = b; solid = a; }
            else return true;

            int axis = -1;
            float depth = float.MaxValue, sign = 0;
            for (int k = 0; k < 3; k++)
            {
                float up = solid.max[k] - moving.min[k];
                float down = moving.max[k] - solid.min[k];
                float d = Math.Min(up, down);
                if (d < depth)
                {
                    depth = d;
                    axis = k;
                    sign = up < down ? 1 : -1;
                }
            }
            if (depth <= 0) return true;
            Rigidbody rb = moving.body;
            Vector3 push = Vector3.zero;
            push[axis] = (depth + Skin) * sign;
            rb.transform.position += push;
            if (rb.velocity[axis] * sign < 0)
            {
                Vector3 v = rb.velocity;
                v[axis] = 0;
                rb.velocity = v;
            }
            return true;
        }

        static void Notify(Box box, string message, object arg)
        {
            Send(box.col.gameObject, message, arg);
            if (box.body != null && box.body.gameObject != box.col.gameObject) Send(box.body.gameObject, message, arg);
        }

        static void Send(GameObject go, string message, object arg)
        {
            if (go.destroyed) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour && c.awoken && !c.destroyed) Engine.Send(c, message, arg);
            }
        }
    }
}
