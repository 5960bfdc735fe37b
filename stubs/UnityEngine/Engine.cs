// Stand-in for Unity's player loop, clocks, input and 2D triggers. Engine is host-only: the host
// runs the frames with Engine.Frame and starts afresh with Engine.Clear.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        static HashSet<(MonoBehaviour, Collider2D)> touching = new HashSet<(MonoBehaviour, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo Find(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                m = methods[(type, name)] = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            return m;
        }
        internal static object Call(MonoBehaviour mb, string name, params object[] args)
        {
            return Find(mb.GetType(), name)?.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (!mb.onEnableSent && mb.Live)
            {
                mb.onEnableSent = true;
                Call(mb, "OnEnable");
            }
        }
        internal static void Activate(GameObject go)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                Wake(mb);
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeInHierarchy)
                {
                    Activate(child.gameObject);
                }
            }
        }
        internal static void Deactivate(GameObject go)
        {
            // Coroutines stop and OnEnable is re-armed, but no OnDisable is sent here, unlike
            // Unity.
            foreach (var mb in go.components.OfType<MonoBehaviour>())
            {
                mb.onEnableSent = false;
                mb.StopAllCoroutines();
            }
            go.transform.children.ForEach(c => Deactivate(c.gameObject));
        }
        internal static void Step(MonoBehaviour.Routine routine)
        {
            if (!routine.done && !routine.body.MoveNext())
            {
                routine.done = true;
            }
        }

        /// <summary>Host: one frame of dt seconds.</summary>
        public static void Frame(float dt)
        {
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += dt;
            Input.accelerationEvents = new[] { new AccelerationEvent { acceleration = Input.acceleration, deltaTime = dt } };
            var all = components.OfType<MonoBehaviour>().ToList();
            foreach (var mb in all.Where(b => !b.started && b.Live))
            {
                mb.started = true;
                Call(mb, "Start");
            }
            if (Time.timeScale > 0)
            {
                // FixedUpdate runs exactly once a frame with the frame's own time step here, while
                // Unity runs it on a fixed step, zero or more times a frame.
                Run(all, "FixedUpdate");
                Triggers();
            }
            Run(all, "Update");
            foreach (var (mb, routine) in all.SelectMany(b => b.coroutines.Select(r => (b, r))).ToList())
            {
                if (mb.Live)
                {
                    Step(routine);
                }
            }
            all.ForEach(b => b.coroutines.RemoveAll(r => r.done));
            Run(all, "LateUpdate");
            components.OfType<Animator>().Where(a => a.Live).ToList().ForEach(a => a.Advance(dt));
        }
        static void Run(List<MonoBehaviour> all, string message)
        {
            foreach (var mb in all)
            {
                if (mb.started && mb.Live)
                {
                    Call(mb, message);
                }
            }
        }
        static void Triggers()
        {
            var colliders = components.OfType<Collider2D>().Where(c => c.Live).ToList();
            var now = new HashSet<(MonoBehaviour, Collider2D)>();
            // Only OnTriggerEnter2D is sent, and only to scripts whose own object has a collider.
            // Unity also sends OnTriggerStay2D and OnTriggerExit2D and needs a Rigidbody2D on one
            // side.
            foreach (var mb in components.OfType<MonoBehaviour>().Where(b => b.Live && Find(b.GetType(), "OnTriggerEnter2D") != null).ToList())
            {
                var mine = mb.GetComponent<Collider2D>();
                if (mine == null || !mine.Live)
                {
                    continue;
                }
                foreach (var other in colliders.Where(c => c.gameObject != mb.gameObject && mine.Touches(c)))
                {
                    now.Add((mb, other));
                    if (!touching.Contains((mb, other)) && mb.Live)
                    {
                        Call(mb, "OnTriggerEnter2D", other);
                    }
                }
            }
            touching = now;
        }

        /// <summary>Host: destroys every object and starts afresh.</summary>
        public static void Clear()
        {
            objects.ForEach(g => g.destroyed = true);
            components.ForEach(c => c.destroyed = true);
            objects.Clear();
            components.Clear();
            touching.Clear();
            Resources.assets.Clear();
            Time.timeScale = 1;
            Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0;
            Input.acceleration = Vector3.zero;
            Input.accelerationEvents = new AccelerationEvent[0];
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float time;
        public static float deltaTime;
        public static float unscaledDeltaTime;
        public static float unscaledTime;
    }

    public struct AccelerationEvent
    {
        public Vector3 acceleration;
        public float deltaTime;
    }

    public static class Input
    {
        /// <summary>Host sets it: the phone's tilt.</summary>
        public static Vector3 acceleration;
        public static AccelerationEvent[] accelerationEvents = new AccelerationEvent[0];
    }
}
