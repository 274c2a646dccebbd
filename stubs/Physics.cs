// A plain stand-in for Unity's physics and navigation: box colliders, triggers, rays, falling bodies, straight-line agents.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;

        internal Vector3 Corner(float side) => transform.position + Transform.Multiply(size, transform.lossyScale) * side;
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public enum ForceMode
    {
        Force,
        Impulse
    }

    public class Rigidbody : Component
    {
        public Vector3 linearVelocity;

        public void AddForce(Vector3 force, ForceMode mode) => linearVelocity += force * (mode == ForceMode.Force ? Time.deltaTime : 1);

        /// <summary>
        /// Every body here falls at 9.81 units a second squared and moves straight through
        /// colliders, whereas a Unity Rigidbody collides with them and can have gravity switched
        /// off.
        /// </summary>
        internal override void Step(float deltaTime)
        {
            linearVelocity += Vector3.down * 9.81f * deltaTime;
            transform.position += linearVelocity * deltaTime;
        }
    }

    public static class Physics
    {
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = default;
            var nearest = maxDistance;
            direction = direction.normalized;
            float[] from = { origin.x, origin.y, origin.z }, way = { direction.x, direction.y, direction.z };
            foreach (var collider in Engine.Live<Collider>())
            {
                Vector3 low = collider.Corner(-0.5f), high = collider.Corner(0.5f);
                float[] min = { low.x, low.y, low.z }, max = { high.x, high.y, high.z };
                float enter = 0, exit = float.PositiveInfinity;
                var inside = true;
                for (var axis = 0; axis < 3; axis++)
                {
                    inside &= from[axis] >= min[axis] && from[axis] <= max[axis];
                    if (way[axis] == 0)
                    {
                        if (from[axis] < min[axis] || from[axis] > max[axis])
                            exit = -1;
                        continue;
                    }
                    float t1 = (min[axis] - from[axis]) / way[axis], t2 = (max[axis] - from[axis]) / way[axis];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (!inside && enter <= exit && enter < nearest)
                {
                    nearest = enter;
                    hitInfo.point = origin + direction * enter;
                }
            }
            return nearest < maxDistance;
        }

        internal static void Step(float deltaTime)
        {
            foreach (var body in Engine.Live<Component>())
                body.Step(deltaTime);
            var colliders = Engine.Live<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            // Trigger messages here need no Rigidbody on either object, unlike Unity, which sends
            // them only when one of the pair has one.
            for (var i = 0; i < colliders.Count; i++)
                for (var j = i + 1; j < colliders.Count; j++)
                    if ((colliders[i].isTrigger || colliders[j].isTrigger) && colliders[i].gameObject != colliders[j].gameObject && Overlap(colliders[i], colliders[j]))
                        now.Add((colliders[i], colliders[j]));
            foreach (var pair in now)
                Notify(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in touching.Except(now))
                Notify(pair, "OnTriggerExit");
            touching = now;
        }

        private static bool Overlap(Collider a, Collider b)
        {
            Vector3 aLow = a.Corner(-0.5f), aHigh = a.Corner(0.5f), bLow = b.Corner(-0.5f), bHigh = b.Corner(0.5f);
            return aLow.x <= bHigh.x && bLow.x <= aHigh.x && aLow.y <= bHigh.y && bLow.y <= aHigh.y && aLow.z <= bHigh.z && bLow.z <= aHigh.z;
        }

        private static void Notify((Collider a, Collider b) pair, string message)
        {
            foreach (var script in pair.a.gameObject.components.OfType<MonoBehaviour>().ToList())
                Engine.Send(script, message, pair.b);
            foreach (var script in pair.b.gameObject.components.OfType<MonoBehaviour>().ToList())
                Engine.Send(script, message, pair.a);
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        private Vector3? destination;
        private Vector3? asked;
        private int askedFrame;

        public float remainingDistance => Vector3.Distance(transform.position, destination ?? transform.position);
        public Vector3 nextPosition => transform.position;
        public bool pathPending => asked != null;

        /// <summary>
        /// This stub always returns true, and pathPending lasts until a frame at least two after
        /// the request, while Unity returns false when the request fails.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            asked = target;
            askedFrame = Time.frameCount;
            return true;
        }

        internal override void Step(float deltaTime)
        {
            if (asked != null && Time.frameCount > askedFrame + 1)
            {
                destination = asked;
                asked = null;
            }
            if (enabled && !isStopped && remainingDistance > 0)
                transform.position += (destination.Value - transform.position) * Math.Min(1, speed * deltaTime / remainingDistance);
        }
    }
}
