// Stand-in for the Unity engine's components (not the engine): plain sphere physics
// and raycast, rigidbodies that move by their velocity, an animator that keeps its
// parameters and state, a NavMeshAgent that walks straight to its destination,
// and cameras, renderers and audio that only keep their state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Every collider is a sphere of radius at its object's position.</summary>
    public class Collider : Behaviour
    {
        public bool isTrigger;
        public float radius = 0.5f;
    }

    public class BoxCollider : Collider { }
    public class CapsuleCollider : Collider { }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>Hits the nearest sphere along the ray that does not hold the ray's origin.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
        {
            hit = default;
            float nearest = float.MaxValue;
            Vector3 dir = direction * (1 / direction.magnitude);
            foreach (Collider c in Engine.InScene<Collider>().Where(k => k.enabled))
            {
                Vector3 to = c.transform.position - origin;
                float along = Vector3.Dot(to, dir);
                float miss = Vector3.Dot(to, to) - along * along;
                if (to.magnitude <= c.radius || along <= 0 || miss > c.radius * c.radius) continue;
                float distance = along - (float)Math.Sqrt(c.radius * c.radius - miss);
                if (distance < nearest)
                {
                    nearest = distance;
                    hit.collider = c;
                }
            }
            return hit.collider != null;
        }

        internal static void Step()
        {
            foreach (Rigidbody body in Engine.InScene<Rigidbody>())
                if (!body.isKinematic) body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
            Collider[] all = Engine.InScene<Collider>().Where(c => c.enabled).ToArray();
            var now = new List<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                    if (Vector3.Distance(all[i].transform.position, all[j].transform.position) < all[i].radius + all[j].radius)
                        now.Add((all[i], all[j]));
            Engine.Touch(now);
        }
    }

    public class Renderer : Behaviour { }
    public class SpriteRenderer : Renderer { }
    public class Camera : Behaviour { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;

        public void Play() { isPlaying = true; }
        public void PlayOneShot(AudioClip clip) { isPlaying = true; }
    }

    /// <summary>Keeps parameters; Play and CrossFade take the state from the next frame on.</summary>
    public class Animator : Behaviour
    {
        public bool applyRootMotion;
        public string state = "";
        public Dictionary<string, object> parameters = new Dictionary<string, object>();
        string next;

        public void SetBool(string name, bool value) { parameters[name] = value; }
        /// <summary>
        /// The trigger stays true until it is cleared, unlike Unity, which resets it once a
        /// transition consumes it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) ? (float)v : 0; }
        public void Play(string stateName) { next = stateName; }
        /// <summary>
        /// The duration is ignored: the state just switches on the next frame, unlike Unity, which
        /// blends over it.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) { next = stateName; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state }; }

        void Update()
        {
            if (next != null) state = next;
            next = null;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string state;

        public bool IsName(string name) { return state == name; }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Walks straight towards its destination at speed until within stoppingDistance.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        Vector3? destination;

        /// <summary>The stand-in finds a path at once: none is ever pending.</summary>
        public bool pathPending { get { return false; } }
        public float remainingDistance { get { return destination == null ? 0 : Vector3.Distance(transform.position, destination.Value); } }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        void Update()
        {
            float left = remainingDistance;
            if (left > stoppingDistance)
                transform.position = transform.position + (destination.Value - transform.position) * (Math.Min(speed * Time.deltaTime, left) / left);
        }
    }
}
