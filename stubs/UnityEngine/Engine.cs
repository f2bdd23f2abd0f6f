// Stand-in for the Unity engine's player loop (not the engine): the loaded scene's
// objects, the frame loop in fixed 0.02 s steps, coroutines, Invoke and plain
// sphere physics. Its state is static: one scene runs at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        public const float step = 0.02f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static double time, realtime;
        static List<Routine> routines = new List<Routine>();
        static List<Timer> timers = new List<Timer>();
        static List<(Collider, Collider)> touching = new List<(Collider, Collider)>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal class Routine { public MonoBehaviour owner; public IEnumerator routine; public string name; public bool real; public double at; }
        class Timer { public MonoBehaviour owner; public string name; public double at; public Action act; }

        /// <summary>Takes the object out of the scene: a prefab, which Instantiate copies into it.</summary>
        public static GameObject Prefab(GameObject g)
        {
            objects.Remove(g);
            return g;
        }

        /// <summary>Runs the frames of that many seconds of real time.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / step); i > 0; i--) Frame();
        }

        /// <summary>Drops every object, coroutine and timer of the loaded scene.</summary>
        internal static void Clear()
        {
            foreach (GameObject g in objects.ToArray()) Object.Destroy(g);
            routines.Clear();
            timers.Clear();
            touching.Clear();
        }

        static void Frame()
        {
            realtime += step;
            Time.deltaTime = step * Time.timeScale;
            time += Time.deltaTime;
            foreach (Behaviour b in Live())
                if (!b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                    if (b.enabled) Call(b, "OnEnable");
                }
            foreach (Behaviour b in Live())
                if (b.enabled && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            if (Time.timeScale > 0)
            {
                Each("FixedUpdate");
                Physics.Step();
            }
            Each("Update");
            foreach (Timer t in timers.ToArray())
                if (time >= t.at - 1e-4f && timers.Remove(t) && (t.owner == null || !t.owner.destroyed)) t.act();
            foreach (Routine r in routines.ToArray())
            {
                if (!routines.Contains(r)) continue;
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if ((r.real ? realtime : time) >= r.at - 1e-4f) Advance(r);
            }
            Each("LateUpdate");
        }

        /// <summary>The behaviours on active objects, looked at as the loop reaches them.</summary>
        static IEnumerable<Behaviour> Live()
        {
            foreach (GameObject g in objects.ToArray())
                foreach (Component c in g.components.ToArray())
                    if (c is Behaviour b && !b.destroyed && g.activeInHierarchy) yield return b;
        }

        static void Each(string method)
        {
            foreach (Behaviour b in Live())
                if (b.enabled && b.started) Call(b, method);
        }

        /// <summary>Calls a method by name, public or not, converting its argument to the first parameter's type; the others keep their defaults.</summary>
        internal static object Call(object target, string method, object arg = null)
        {
            if (!methods.TryGetValue((target.GetType(), method), out MethodInfo m))
                methods[(target.GetType(), method)] = m = target.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (m == null) return null;
            object[] args = m.GetParameters().Select((p, i) => i > 0 ? p.DefaultValue : arg == null || p.ParameterType.IsInstanceOfType(arg) ? arg : Convert.ChangeType(arg, p.ParameterType)).ToArray();
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            Routine r = new Routine { owner = owner, routine = routine, name = name };
            routines.Add(r);
            Advance(r);
        }

        internal static void StopCoroutines(Predicate<Routine> match) { routines.RemoveAll(match); }

        /// <summary>Runs the coroutine to its next yield and sets when it goes on.</summary>
        static void Advance(Routine r)
        {
            if (!r.routine.MoveNext()) { routines.Remove(r); return; }
            object wait = r.routine.Current;
            r.real = !(wait is WaitForSeconds);
            r.at = wait is WaitForSeconds w ? time + w.seconds : wait is WaitForSecondsRealtime s ? realtime + s.seconds : realtime + step;
        }

        internal static void Later(MonoBehaviour owner, string name, float delay, Action act)
        {
            timers.Add(new Timer { owner = owner, name = name, at = time + delay, act = act });
        }

        internal static void CancelLater(MonoBehaviour owner, string name)
        {
            timers.RemoveAll(t => t.owner == owner && t.name == name);
        }

        /// <summary>The components of that type on active objects.</summary>
        internal static T[] InScene<T>()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        /// <summary>Sends Exit, then Enter, to both objects of each pair of spheres that stop or start overlapping.</summary>
        internal static void Touch(List<(Collider, Collider)> now)
        {
            foreach (var (a, b) in touching)
                if (!now.Contains((a, b)) && a.enabled && b.enabled && !a.destroyed && !b.destroyed && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                    Contact(a, b, "Exit");
            foreach (var (a, b) in now)
                if (!touching.Contains((a, b))) Contact(a, b, "Enter");
            touching = now;
        }

        static void Contact(Collider a, Collider b, string phase)
        {
            if (a.isTrigger || b.isTrigger)
            {
                a.gameObject.SendMessage("OnTrigger" + phase, b);
                b.gameObject.SendMessage("OnTrigger" + phase, a);
            }
            else
            {
                a.gameObject.SendMessage("OnCollision" + phase, new Collision { gameObject = b.gameObject });
                b.gameObject.SendMessage("OnCollision" + phase, new Collision { gameObject = a.gameObject });
            }
        }
    }
}
