// Stand-in for Unity's 3D and 2D physics, plain: bodies move by their velocity (3D with drag, stopping at a box they run into), overlapping boxes send enter/exit (2D ones the 2D messages), rays hit 3D boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeRotationX = 16,
        FreezeRotation = 112
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float drag;
        public bool useGravity = true;
        public bool isKinematic;
        public bool detectCollisions = true;
        public RigidbodyConstraints constraints;

        // How far the last fixed step moved it.
        internal Vector3 moved;

        // A force on a body of mass 1.
        public void AddForce(Vector3 force)
        {
            velocity += force * Time.fixedDeltaTime;
        }
    }

    // What a step needs of a 3D or a 2D collider: pairs form only between colliders of one kind.
    internal interface IShape
    {
        Component Body { get; }
        bool Dynamic { get; }
        bool IsTrigger { get; }
        Bounds Box { get; }
        string Kind { get; }
        object Contact { get; }
    }

    public class Collider : Component, IShape
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(true); }
        }

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        Component IShape.Body => attachedRigidbody;
        bool IShape.Dynamic => attachedRigidbody != null && !attachedRigidbody.isKinematic;
        bool IShape.IsTrigger => isTrigger;
        Bounds IShape.Box => bounds;
        string IShape.Kind => "";
        object IShape.Contact => new Collision { collider = this };
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        // Axis-aligned: the box ignores the object's rotation.
        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector3 worldSize = Vector3.Scale(size, new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z)));
                return new Bounds(transform.TransformPoint(Vector3.zero), worldSize);
            }
        }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }

        public Rigidbody rigidbody
        {
            get { return collider.attachedRigidbody; }
        }

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        private static HashSet<(IShape, IShape)> touching = new HashSet<(IShape, IShape)>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo);
        }

        // The nearest box the ray enters; a box that holds the origin is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            var ray = new Ray(origin, direction);
            hitInfo = new RaycastHit();
            float nearest = float.PositiveInfinity;

            foreach (Collider collider in Active())
            {
                Bounds box = collider.bounds;

                if (box.Contains(origin) || !box.IntersectRay(ray, out float distance) || distance > nearest)
                    continue;

                nearest = distance;
                hitInfo = new RaycastHit { collider = collider, point = ray.GetPoint(distance) };
            }

            return hitInfo.collider != null;
        }

        private static List<Collider> Active()
        {
            return Runtime.Live<Collider>().Where(collider => collider.enabled && Detects(collider.attachedRigidbody)).ToList();
        }

        private static bool Detects(Rigidbody body)
        {
            return body == null || body.detectCollisions;
        }

        internal static void Step(float deltaTime)
        {
            foreach (Rigidbody body in Runtime.Live<Rigidbody>())
            {
                body.moved = Vector3.zero;

                if (body.isKinematic)
                    continue;

                // Linear drag, as Unity damps it, before the body moves.
                body.velocity *= 1f / (1f + deltaTime * body.drag);
                body.moved = body.velocity * deltaTime;
                body.transform.position += body.moved;
            }

            foreach (Rigidbody2D body in Runtime.Live<Rigidbody2D>())
                body.transform.position += (Vector3)body.velocity * deltaTime;

            List<IShape> active = Active().Concat<IShape>(Runtime.Live<Collider2D>()).ToList();
            var now = new HashSet<(IShape, IShape)>();

            foreach (IShape moving in active.Where(collider => collider.Body != null))
            {
                foreach (IShape other in active)
                {
                    if (other == moving || other.Body == moving.Body || other.Kind != moving.Kind)
                        continue;

                    var pair = ((Component)moving).instanceId < ((Component)other).instanceId ? (moving, other) : (other, moving);

                    if (!now.Contains(pair) && moving.Box.Intersects(other.Box))
                        now.Add(pair);
                }
            }

            HashSet<(IShape, IShape)> before = touching;
            touching = now;

            foreach (var pair in now)
            {
                if (!before.Contains(pair))
                    Report(pair, "Enter");
                else if (pair.Item1.IsTrigger || pair.Item2.IsTrigger)
                    Report(pair, "Stay");
            }

            foreach (var pair in before)
            {
                if (!now.Contains(pair) && active.Contains(pair.Item1) && active.Contains(pair.Item2))
                    Report(pair, "Exit");
            }
        }

        // Triggers when either is one, else collisions when a body is not kinematic; both sides hear of it.
        private static void Report((IShape first, IShape second) pair, string phase)
        {
            bool trigger = pair.first.IsTrigger || pair.second.IsTrigger;

            if (!trigger && !pair.first.Dynamic && !pair.second.Dynamic)
                return;

            string message = (trigger ? "OnTrigger" : "OnCollision") + phase + pair.first.Kind;
            Send(pair.first, message, trigger ? pair.second : pair.second.Contact);
            Send(pair.second, message, trigger ? pair.first : pair.first.Contact);

            if (!trigger && phase == "Enter" && pair.first is Collider first && pair.second is Collider second)
            {
                Stop(first, second);
                Stop(second, first);
            }
        }

        // A body that runs into another collider loses its velocity into it, as Unity's contact stops it; after the
        // scripts heard of it, so a push they give into it stops too. The face hit is the one it came in through: of
        // the axes on which the two did not overlap before this step, the one crossed last (a face it only touches
        // counts as crossed now). Only on entering: bodies are not pushed apart.
        private static void Stop(Collider moving, Collider other)
        {
            if (!((IShape)moving).Dynamic)
                return;

            Rigidbody body = moving.attachedRigidbody;
            Bounds a = moving.bounds;
            Bounds b = other.bounds;
            Vector3 moved = body.moved - (other.attachedRigidbody != null ? other.attachedRigidbody.moved : Vector3.zero);
            var before = new Bounds(a.center - moved, a.extents * 2f);
            int axis = -1;
            float latest = float.PositiveInfinity;

            for (int index = 0; index < 3; index++)
            {
                float overlap = Overlap(a, b, index);
                // How much of the step it has been over this face.
                float since = overlap <= 0f ? 0f : overlap / Math.Abs(moved[index]);

                if (Overlap(before, b, index) <= 0f && since < latest)
                {
                    axis = index;
                    latest = since;
                }
            }

            if (axis < 0)
                return;

            Vector3 velocity = body.velocity;

            if ((a.center[axis] - b.center[axis]) * velocity[axis] < 0f)
                velocity[axis] = 0f;

            body.velocity = velocity;
        }

        private static float Overlap(Bounds a, Bounds b, int axis)
        {
            return Math.Min(a.max[axis], b.max[axis]) - Math.Max(a.min[axis], b.min[axis]);
        }

        // Physics messages reach disabled scripts too, as in Unity.
        private static void Send(IShape receiver, string message, object argument)
        {
            var targets = new List<GameObject> { ((Component)receiver).gameObject };
            Component body = receiver.Body;

            if (body != null && body.gameObject != targets[0])
                targets.Add(body.gameObject);

            foreach (GameObject target in targets)
            {
                foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
                {
                    if (behaviour.awoken && !behaviour.destroyed && target.activeInHierarchy)
                        Messages.Send(behaviour, message, argument);
                }
            }
        }

        internal static void Clear()
        {
            gravity = new Vector3(0f, -9.81f, 0f);
            touching = new HashSet<(IShape, IShape)>();
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    // Boxes in the xy plane: z plays no part.
    public class Collider2D : Component, IShape
    {
        public bool isTrigger;

        private Rigidbody2D Attached
        {
            get { return GetComponentInParent<Rigidbody2D>(true); }
        }

        internal virtual Vector2 Size
        {
            get { return Vector2.zero; }
        }

        Component IShape.Body => Attached;
        bool IShape.Dynamic => Attached != null;
        bool IShape.IsTrigger => isTrigger;
        string IShape.Kind => "2D";
        object IShape.Contact => new Collision2D { collider = this };

        Bounds IShape.Box
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Bounds((Vector2)transform.position, new Vector2(Size.x * Math.Abs(scale.x), Size.y * Math.Abs(scale.y)));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        internal override Vector2 Size
        {
            get { return Vector2.one; }
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
    }
}
