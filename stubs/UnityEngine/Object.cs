// Stand-in for Unity's object model: objects, components, the 2D transform hierarchy, activation,
// messages and coroutines. Only what the game's scripts call, and the few members the host needs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Gone(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : (object)a == b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Gone(o);
        public override bool Equals(object o) => o is Object other && this == other;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject original is copied and the rotation argument is ignored, whereas
            // Unity also clones components and applies the rotation.
            GameObject copy = Copy(original as GameObject, null);
            copy.transform.position = position;
            if (copy.activeInHierarchy)
            {
                Engine.Activate(copy);
            }
            return copy as T;
        }
        static GameObject Copy(GameObject original, Transform parent)
        {
            var go = new GameObject(original.name) { tag = original.tag };
            go.self = original.activeSelf;
            Transform from = original.transform, to = go.transform;
            to.parent = parent;
            parent?.children.Add(to);
            (to.local, to.angle, to.localScale) = (from.local, from.angle, from.localScale);
            foreach (Component c in original.components.Skip(1))
            {
                // This is a shallow copy: fields that point at the original's own children or
                // lists stay shared with it. Unity instead points such references inside the copy
                // at the copy's own objects.
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = go;
                if (clone is MonoBehaviour mb)
                {
                    (mb.awoken, mb.onEnableSent, mb.started, mb.coroutines) = (false, false, false, new List<MonoBehaviour.Routine>());
                }
                go.Attach(clone);
            }
            foreach (Transform child in from.children)
            {
                Copy(child.gameObject, to);
            }
            return go;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Where(g => g.activeInHierarchy).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool self = true;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }
        public bool activeSelf => self;
        public bool activeInHierarchy => self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            Engine.components.Add(c);
        }
        /// <summary>Host: adds a component; Awake and OnEnable come at once on an active object.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            if (activeInHierarchy && c is MonoBehaviour mb)
            {
                Engine.Wake(mb);
            }
            return c;
        }
        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            self = value;
            if (!was && activeInHierarchy)
            {
                Engine.Activate(this);
            }
            else if (was && !value)
            {
                Engine.Deactivate(this);
            }
        }
        public void SendMessage(string methodName)
        {
            foreach (var mb in components.OfType<MonoBehaviour>().ToList())
            {
                // A missing method is passed over silently here, while Unity's SendMessage by
                // default logs an error when no script receives the message.
                Engine.Call(mb, methodName);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public new string name => gameObject.name;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal class Routine
        {
            public string name;
            public IEnumerator body;
            public bool done;
        }
        internal bool awoken, onEnableSent, started;
        internal List<Routine> coroutines = new List<Routine>();

        public void StartCoroutine(IEnumerator routine) => Begin(new Routine { body = routine });
        public void StartCoroutine(string methodName)
        {
            Begin(new Routine { name = methodName, body = (IEnumerator)Engine.Call(this, methodName) });
        }
        void Begin(Routine routine)
        {
            coroutines.Add(routine);
            Engine.Step(routine);
        }
        public void StopCoroutine(string methodName)
        {
            coroutines.ForEach(r => r.done |= r.name == methodName);
        }
        public void StopAllCoroutines()
        {
            coroutines.ForEach(r => r.done = true);
            coroutines.Clear();
        }
        public static void print(object message) => Console.WriteLine(message);
    }

    /// <summary>A 2D hierarchy: z of eulerAngles is the rotation; a child follows its parent.</summary>
    public class Transform : Component
    {
        internal Vector3 local;
        internal float angle;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localScale = Vector3.one;
        public Transform parent { get; internal set; }

        float worldAngle => angle + (parent == null ? 0 : parent.worldAngle);
        internal Vector3 lossyScale => parent == null ? localScale : Scale(parent.lossyScale, localScale);
        static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        internal static Vector3 Rotate(float degrees, Vector3 v)
        {
            float r = degrees / Mathf.Rad2Deg, c = MathF.Cos(r), s = MathF.Sin(r);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }
        public Vector3 localPosition { get => local; set => local = value; }
        public Vector3 position
        {
            get => parent == null ? local : parent.position + Rotate(parent.worldAngle, Scale(parent.lossyScale, local));
            set
            {
                if (parent == null)
                {
                    local = value;
                    return;
                }
                Vector3 d = Rotate(-parent.worldAngle, value - parent.position), s = parent.lossyScale;
                local = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }
        public Vector3 eulerAngles
        {
            get => new Vector3(0, 0, worldAngle);
            set => angle = value.z - (parent == null ? 0 : parent.worldAngle);
        }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void SetParent(Transform newParent)
        {
            Vector3 p = position, e = eulerAngles;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = p;
            eulerAngles = e;
        }
        public void DetachChildren()
        {
            children.ToList().ForEach(c => c.SetParent(null));
        }
        public void Translate(Vector3 translation) => position += Rotate(worldAngle, translation);
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public string menuItem { get; }
        public ContextMenu(string itemName) => menuItem = itemName;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, so AddComponent adds no required component here, unlike Unity.
        /// </summary>
        public RequireComponent(Type type) { }
    }
}
