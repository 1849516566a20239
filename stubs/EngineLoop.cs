// Stand-in for the Unity engine (UnityEngine): player loop, lifecycle messages, coroutines, destruction and Instantiate. Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class WaitForSeconds(float seconds)
    {
        internal readonly float seconds = seconds;
    }

    public sealed class WaitForEndOfFrame
    {
    }

    public sealed class Coroutine
    {
        internal enum Wait
        {
            NextFrame, Seconds, EndOfFrame, Other
        }

        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal Wait wait;
        internal int readyFrame;
        internal double resumeAt;
        internal List<Coroutine> waiters = new List<Coroutine>();
    }

    /// <summary>Stand-in only: the host (example program, tests) builds a scene and drives frames through this.</summary>
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static bool building = true;
        static readonly List<Exception> exceptions = new List<Exception>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double due)> pendingDestroy = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static double fixedAccumulator;
        static bool inFrame, inEndOfFrame;
        const double Epsilon = 1e-5;

        /// <summary>Every exception a script threw from a lifecycle method, message or coroutine since Reset.</summary>
        public static IReadOnlyList<Exception> Exceptions => exceptions;

        /// <summary>The live GameObjects in creation order (a snapshot).</summary>
        public static IEnumerable<GameObject> Objects => objects.ToArray();

        /// <summary>Forgets every object, coroutine, contact, Time, Input and Random state, clears Application.quitRequested and enters scene-building mode.</summary>
        public static void Reset()
        {
            foreach (Object o in objects.SelectMany(g => g.components.Prepend<Object>(g)))
            {
                o.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            exceptions.Clear();
            Physics2D.Reset();
            Time.Reset();
            Input.Reset();
            Random.Reset();
            fixedAccumulator = 0;
            inFrame = inEndOfFrame = Application.quitRequested = false;
            building = true;
        }

        /// <summary>Ends scene building: Awake then OnEnable on the components of every active object, in creation order.</summary>
        public static void LoadScene()
        {
            building = false;
            foreach (GameObject go in objects.ToArray())
            {
                WakeObject(go);
            }
        }

        /// <summary>Runs one frame (calls LoadScene first if the scene is still being built).</summary>
        public static void Frame(float deltaTime)
        {
            if (building)
            {
                LoadScene();
            }
            Input.BeginFrame();
            inFrame = true;
            Time.deltaTime = deltaTime;
            Time.now += deltaTime;
            Time.frameCount++;
            for (bool any = true; any;)
            {
                any = false;
                foreach (MonoBehaviour mb in behaviours.ToArray().Where(b => b.awake && !b.started && Live(b)))
                {
                    mb.started = any = true;
                    Call(mb, "Start");
                }
            }
            for (fixedAccumulator += deltaTime; fixedAccumulator >= Time.fixedDeltaTime - Epsilon; fixedAccumulator -= Time.fixedDeltaTime)
            {
                Time.deltaTime = Time.fixedDeltaTime;
                Pass("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = deltaTime;
            Pass("Update");
            Resume(false);
            Pass("LateUpdate");
            Resume(true);
            for (var due = TakeDue(); due.Count > 0; due = TakeDue())
            {
                due.ForEach(DestroyNow);
            }
            Input.EndFrame();
            // Writes PlayerPrefs changes at the end of each frame that made them, whereas Unity
            // writes them to disk only on PlayerPrefs.Save or when the application quits.
            PlayerPrefs.SaveChanged();
            inFrame = false;
        }

        static List<Object> TakeDue()
        {
            var due = pendingDestroy.Where(p => Time.now >= p.due - Epsilon).Select(p => p.obj).ToList();
            pendingDestroy.RemoveAll(p => Time.now >= p.due - Epsilon);
            return due;
        }

        static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.go.activeInHierarchy;

        static void Pass(string method)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && Live(mb))
                {
                    Call(mb, method);
                }
            }
        }

        /// <summary>Stand-in only (host): a script's exception is logged and kept, and the game goes on.</summary>
        public static void Report(Exception e)
        {
            Debug.LogException(e);
            exceptions.Add(e);
        }

        internal static void Call(MonoBehaviour mb, string name, object arg = null, Type argType = null)
        {
            if (!methods.TryGetValue((mb.GetType(), name), out MethodInfo m))
            {
                Type[] signature = argType == null ? Type.EmptyTypes : new[] { argType };
                for (Type t = mb.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, signature, null);
                }
                methods[(mb.GetType(), name)] = m;
            }
            try
            {
                // A Start or other message declared to return IEnumerator is invoked here and its
                // result dropped, so its body never runs; Unity would run it as a coroutine.
                m?.Invoke(mb, argType == null ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
            }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            mb.awake = true;
            Call(mb, "Awake");
            if (mb.enabled && !mb.destroyed && mb.go.activeInHierarchy)
            {
                Call(mb, "OnEnable");
            }
        }

        static void WakeObject(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!mb.awake && !mb.destroyed && go.activeInHierarchy)
                {
                    Wake(mb);
                }
            }
        }

        internal static List<(GameObject go, bool active)> ActiveStates(GameObject root) => root.Tree(true).Select(g => (g, g.activeInHierarchy)).ToList();

        internal static void ApplyActivation(List<(GameObject go, bool active)> before)
        {
            foreach (var (go, was) in before.Where(s => !s.go.destroyed && s.active != s.go.activeInHierarchy))
            {
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (was && !mb.destroyed)
                    {
                        StopCoroutines(mb, co => true);
                        if (mb.awake && mb.enabled && !go.activeInHierarchy)
                        {
                            Call(mb, "OnDisable");
                        }
                    }
                    else if (!was && !building && !mb.destroyed && go.activeInHierarchy)
                    {
                        if (!mb.awake)
                        {
                            Wake(mb);
                        }
                        else if (mb.enabled)
                        {
                            Call(mb, "OnEnable");
                        }
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is MonoBehaviour mb && mb.awake && !building && mb.go.activeInHierarchy)
            {
                Call(mb, mb.enabled ? "OnEnable" : "OnDisable");
            }
        }

        internal static List<T> Find<T>() where T : class => objects.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().OrderBy(o => ((Object)(object)o).instanceId).ToList();

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null || mb.destroyed || !mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object is inactive or destroyed, or the routine is null.");
                return null;
            }
            var co = new Coroutine { owner = mb, root = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved = false;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    co.stack.Clear();
                }
                if (!moved)
                {
                    co.stack.TryPop(out _);
                    if (co.stack.Count == 0 && !co.done)
                    {
                        Stop(new List<Coroutine> { co });
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                if (y is Coroutine other)
                {
                    if (!other.done)
                    {
                        co.wait = Coroutine.Wait.Other;
                        other.waiters.Add(co);
                        return;
                    }
                    continue;
                }
                co.readyFrame = Time.frameCount + (y is WaitForEndOfFrame && inFrame && !inEndOfFrame ? 0 : 1);
                co.wait = y is WaitForSeconds ? Coroutine.Wait.Seconds : y is WaitForEndOfFrame ? Coroutine.Wait.EndOfFrame : Coroutine.Wait.NextFrame;
                co.resumeAt = Time.now + (y as WaitForSeconds)?.seconds ?? 0;
                return;
            }
        }

        static void Resume(bool endOfFrame)
        {
            inEndOfFrame = endOfFrame;
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && co.readyFrame <= Time.frameCount && (endOfFrame ? co.wait == Coroutine.Wait.EndOfFrame
                    : co.wait == Coroutine.Wait.NextFrame || (co.wait == Coroutine.Wait.Seconds && Time.now >= co.resumeAt - Epsilon)))
                {
                    Step(co);
                }
            }
            inEndOfFrame = false;
        }

        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> match) => Stop(coroutines.FindAll(co => ReferenceEquals(co.owner, mb) && match(co)));

        static void Stop(List<Coroutine> list)
        {
            foreach (Coroutine co in list)
            {
                co.done = true;
                coroutines.Remove(co);
            }
            foreach (Coroutine waiter in list.SelectMany(co => co.waiters).ToArray())
            {
                if (!waiter.done)
                {
                    Step(waiter);
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (!(obj is null) && !obj.destroyed)
            {
                pendingDestroy.Add((obj, Time.now + t));
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go && !go.destroyed && !go.dying)
            {
                var list = go.Tree(true).ToList();
                var states = list.ConvertAll(g => g.activeInHierarchy);
                list.ForEach(g => g.dying = true);
                Physics2D.Forget(col => col.go.dying);
                for (int i = 0; i < list.Count; i++)
                {
                    foreach (MonoBehaviour mb in list[i].components.OfType<MonoBehaviour>().ToArray())
                    {
                        Retire(mb, states[i]);
                    }
                }
                go.transformRef.Attach(null);
                foreach (GameObject g in list)
                {
                    g.destroyed = true;
                    objects.Remove(g);
                    g.components.ForEach(c => c.destroyed = true);
                    behaviours.RemoveAll(b => ReferenceEquals(b.go, g));
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Can't destroy a Transform component; destroy the GameObject instead.");
            }
            else if (obj is Component c && !c.destroyed)
            {
                Physics2D.Forget(col => ReferenceEquals(col, c));
                if (c is MonoBehaviour mb)
                {
                    Retire(mb, c.go.activeInHierarchy);
                    behaviours.Remove(mb);
                }
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else if (!(obj is null) && !(obj is GameObject) && !(obj is Component))
            {
                obj.destroyed = true;
            }
        }

        static void Retire(MonoBehaviour mb, bool active)
        {
            StopCoroutines(mb, co => true);
            if (mb.awake && active && mb.enabled)
            {
                Call(mb, "OnDisable");
            }
            if (mb.awake)
            {
                Call(mb, "OnDestroy");
            }
        }

        internal static T Clone<T>(T original, Transform parent, bool worldStays, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            if (original is null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original.Checked(original as GameObject ?? (original as Component)?.go);
            if (source == null)
            {
                Object asset = original.ShallowCopy();
                asset.name = original.name + "(Clone)";
                return (T)asset;
            }
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                CopyFields(pair.Key, pair.Value, map, 0);
            }
            Transform t = copy.transformRef;
            t.Attach(parent);
            if (placed)
            {
                t.lpos = position;
                t.lrot = rotation.Normalized();
            }
            else if (worldStays)
            {
                t.position = source.transformRef.position;
                t.rotation = source.transformRef.rotation;
            }
            if (!building)
            {
                foreach (GameObject g in copy.Tree(false).ToArray())
                {
                    WakeObject(g);
                }
            }
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { activeFlag = source.activeFlag, layer = source.layer };
            Transform t = go.transformRef, s = source.transformRef;
            (t.lpos, t.lrot, t.lscale) = (s.lpos, s.lrot, s.lscale);
            t.Attach(parent);
            map[source] = go;
            map[s] = t;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                map[c] = go.AddRaw(c.GetType());
            }
            foreach (Transform child in s.children)
            {
                CopyTree(child.go, t, map);
            }
            return go;
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            for (Type type = source.GetType(); type != typeof(Object) && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                        && CopyValue(f.GetValue(source), map, depth, out object value))
                    {
                        f.SetValue(target, value);
                    }
                }
            }
        }

        static bool CopyValue(object value, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = value is Object o && map.TryGetValue(o, out Object mapped) ? mapped : value;
            Type type = value?.GetType();
            if (value == null || value is string || value is Object || type.IsValueType)
            {
                return true;
            }
            if (depth > 10)
            {
                return false;
            }
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1, out object e) ? e : null, i);
                }
                result = copy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, map, depth + 1, out object e) ? e : null);
                }
                result = copy;
                return true;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type) && !(type.Namespace ?? "").StartsWith("System"))
            {
                result = Activator.CreateInstance(type, true);
                CopyFields(value, result, map, depth + 1);
                return true;
            }
            return false;
        }
    }
}
