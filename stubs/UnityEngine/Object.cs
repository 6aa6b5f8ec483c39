// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform and RectTransform. Plain, but true to Unity where the game relies on it:
// destroyed objects compare equal to null, Destroy takes effect at the end of the frame, and
// Instantiate copies a hierarchy and points its inner references at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        public override bool Equals(object other) { return other is Object o ? this == o : false; }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name; }

        public static void Destroy(Object obj)
        {
            if (obj != null) Engine.QueueDestroy(obj);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // A Component original is placed at local zero here, while Unity keeps the local
            // position of the component's own object.
            return Instantiate(original, original is GameObject g ? g.transform.localPosition : Vector3.zero, Quaternion.identity, parent, false);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Instantiate(original, position, rotation, parent, true);
        }

        static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent, bool worldPosition) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = Engine.Clone(source, parent);
            // The rotation argument is ignored here, while Unity applies it to the copy.
            if (worldPosition) copy.transform.position = position;
            else copy.transform.localPosition = position;
            Engine.Activated(copy);
            if (original is GameObject) return copy as T;
            return copy.GetComponent(original.GetType()) as T;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal int scene;
        internal readonly int id;

        /// <summary>
        /// Any string is accepted here, while setting a tag that is not defined in the tag manager
        /// throws in Unity.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            id = Engine.NextId();
            scene = Engine.SceneForNew();
            AddComponent(types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (Type t in types)
                if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
            Engine.Register(this);
        }

        internal GameObject(string name, int id)
        {
            this.name = name;
            this.id = id;
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Engine.Activated(this);
            else if (was && !activeInHierarchy) Engine.Deactivated(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        }

        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>()
        {
            // Searched from this object down; only objects active below it count, so a prefab kept
            // under an inactive root answers as a Unity prefab asset does.
            if (!active) return default(T);
            T own = GetComponent<T>();
            if (own != null && !own.Equals(null)) return own;
            foreach (Transform child in transform)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null && !found.Equals(null)) return found;
            }
            return default(T);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } internal set { owner = value; } }
        public Transform transform { get { return owner.transform; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour m && owner != null && owner.activeInHierarchy && m.awoken)
                    Engine.Send(m, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(routine);
            coroutines.Add(c);
            Engine.Step(this, c);
            return c;
        }

        public void StopAllCoroutines() { coroutines.Clear(); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        /// <summary>
        /// A plain stored field here, not read from or written to a rotation as in Unity, so
        /// setting it turns nothing and no child follows it.
        /// </summary>
        public Vector3 eulerAngles;

        public Vector3 position
        {
            // Parent rotation and scale are ignored here, so world position is the parents' local
            // positions added up, while Unity applies each parent's rotation and scale too.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            bool was = owner.activeInHierarchy;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
                owner.scene = newParent.owner.scene;
            }
            position = world;
            if (!was && owner.activeInHierarchy) Engine.Activated(owner);
            else if (was && !owner.activeInHierarchy) Engine.Deactivated(owner);
        }

        /// <summary>A world point in this transform's space (scale and rotation are not applied).</summary>
        public Vector3 InverseTransformPoint(Vector3 point) { return point - position; }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            // Maps straight onto localPosition here, while Unity measures anchoredPosition from
            // the anchors and pivot, so the two agree only when those line up.
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    public sealed class Coroutine
    {
        internal readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
        internal float resumeAt;
        internal int resumeFrame;

        internal Coroutine(IEnumerator routine) { routines.Push(routine); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
}
