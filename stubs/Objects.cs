// Stand-in for the Unity engine (UnityEngine): object model, GameObject, components, behaviours and Transform. Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        internal readonly int instanceId = ++lastId;
        internal bool destroyed;
        string objectName = "";

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        internal void Check()
        {
            if (destroyed)
            {
                throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
            }
        }

        internal T Checked<T>(T value)
        {
            Check();
            return value;
        }

        internal Object ShallowCopy() => (Object)MemberwiseClone();

        /// <summary>
        /// Gives only the name, or "null" once destroyed, unlike Unity, whose Object.ToString adds
        /// the type in parentheses after the name.
        /// </summary>
        public override string ToString() => destroyed ? "null" : name;
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => instanceId;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public static void Destroy(Object obj, float t = 0f) => EngineLoop.ScheduleDestroy(obj, t);

        public static T Instantiate<T>(T original) where T : Object => EngineLoop.Clone(original, null, true, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => EngineLoop.Clone(original, null, false, true, position, rotation);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => EngineLoop.Clone(original, parent, false, false, default, default);
        public static T FindObjectOfType<T>() where T : class => EngineLoop.Find<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly Transform transformRef;
        internal bool activeFlag = true;
        internal bool dying;
        public int layer;

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            transformRef = (Transform)AddRaw(typeof(Transform));
            EngineLoop.objects.Add(this);
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        public Transform transform => Checked(transformRef);
        public GameObject gameObject => this;
        public bool activeSelf => Checked(activeFlag);
        public bool activeInHierarchy => !destroyed && activeFlag && (transformRef.parentT == null || transformRef.parentT.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (Checked(activeFlag) != value)
            {
                var before = EngineLoop.ActiveStates(this);
                activeFlag = value;
                EngineLoop.ApplyActivation(before);
            }
        }

        internal Component AddRaw(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb)
            {
                EngineLoop.behaviours.Add(mb);
            }
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            Check();
            if (componentType == typeof(Transform))
            {
                return transformRef;
            }
            Component c = AddRaw(componentType);
            if (c is MonoBehaviour mb && !EngineLoop.building && activeInHierarchy)
            {
                EngineLoop.Wake(mb);
            }
            return c;
        }

        public T GetComponent<T>() => Checked(components).OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => Checked(components).OfType<T>().ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Checked(this).Tree(includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray();

        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (includeInactive || activeInHierarchy)
            {
                yield return this;
                foreach (Transform child in transformRef.children.ToArray())
                {
                    foreach (GameObject g in child.go.Tree(includeInactive))
                    {
                        yield return g;
                    }
                }
            }
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => Checked(go);
        public Transform transform => gameObject.transformRef;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [SerializeField]
        bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (Checked(m_Enabled) != value)
                {
                    m_Enabled = value;
                    EngineLoop.EnabledChanged(this);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine);
        public void StopCoroutine(IEnumerator routine) => EngineLoop.StopCoroutines(this, co => routine != null && ReferenceEquals(co.root, routine));
        public void StopCoroutine(Coroutine routine) => EngineLoop.StopCoroutines(this, co => ReferenceEquals(co, routine));
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        internal Vector3 lpos;
        internal Quaternion lrot = Quaternion.identity;
        internal Vector3 lscale = Vector3.one;
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform()
        {
        }

        public Transform parent => Checked(parentT);

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            if (ReferenceEquals(p, Checked(parentT)))
            {
                return;
            }
            if (p != null && p.Ancestors().Contains(this))
            {
                Debug.LogError("SetParent: a transform can't become a child of itself or of its children.");
                return;
            }
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            var before = EngineLoop.ActiveStates(go);
            Attach(p);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                lscale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            EngineLoop.ApplyActivation(before);
        }

        internal void Attach(Transform p)
        {
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
        }

        internal IEnumerable<Transform> Ancestors()
        {
            for (Transform t = this; t != null; t = t.parentT)
            {
                yield return t;
            }
        }

        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        public Vector3 localPosition
        {
            get => Checked(lpos);
            set => lpos = Checked(value);
        }

        public Quaternion localRotation
        {
            get => Checked(lrot);
            set => lrot = Checked(value).Normalized();
        }

        public Vector3 localScale
        {
            get => Checked(lscale);
            set => lscale = Checked(value);
        }

        public Vector3 position
        {
            get => Checked(parentT == null ? lpos : parentT.TransformPoint(lpos));
            set => lpos = Checked(parentT == null ? value : parentT.InverseTransformPoint(value));
        }

        public Quaternion rotation
        {
            get => Checked(parentT == null ? lrot : parentT.rotation * lrot);
            set => lrot = Checked(parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value).Normalized();
        }

        /// <summary>
        /// Setter only in this stub, so reading eulerAngles won't compile; Unity's Transform also
        /// has a getter.
        /// </summary>
        public Vector3 eulerAngles
        {
            set => rotation = Quaternion.Euler(value);
        }

        /// <summary>
        /// Setter only here as well, while Unity's localEulerAngles can also be read.
        /// </summary>
        public Vector3 localEulerAngles
        {
            set => localRotation = Quaternion.Euler(value);
        }

        public Vector3 lossyScale => Checked(parentT == null ? lscale : Vector3.Scale(parentT.lossyScale, lscale));
        public Vector3 right => rotation * Vector3.right;
        public int childCount => Checked(children).Count;
        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here, where Unity
        /// throws a UnityException saying the child is out of bounds.
        /// </summary>
        public Transform GetChild(int index) => Checked(children)[index];

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = lpos + lrot * Vector3.Scale(lscale, Checked(p));
            return parentT == null ? v : parentT.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(lrot) * ((parentT == null ? Checked(p) : parentT.InverseTransformPoint(p)) - lpos);
            return new Vector3(Div(v.x, lscale.x), Div(v.y, lscale.y), Div(v.z, lscale.z));
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = lrot * Quaternion.Euler(eulers);
        }

        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }
    }
}
