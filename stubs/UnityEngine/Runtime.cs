// Stand-in for the Unity engine's player loop internals: object bookkeeping, message dispatch by name,
// coroutines, Instantiate's hierarchy clone with reference remapping, and the serializer's rules for
// which fields a clone copies. Not Unity API; EngineHost is the host's door into it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Runtime
    {
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<Object> s_destroyQueue = new List<Object>();
        internal static readonly List<Component> s_pending = new List<Component>();
        internal static int s_buildingAsset;
        static int s_deferDepth;

        internal static double s_time, s_fixedTime, s_realTime;
        internal static float s_deltaTime, s_realDeltaTime;
        internal static bool s_inFixed;
        internal static int s_frameCount;

        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject.m_isAsset)
            {
                return;
            }
            if (s_deferDepth > 0)
            {
                c.m_pending = true;
                s_pending.Add(c);
            }
            else if (c.gameObject.activeInHierarchy)
            {
                Wake(c);
            }
        }

        /// <summary>Awake the first time, then OnEnable when the component is enabled.</summary>
        internal static void Wake(Component c)
        {
            if (c.m_destroyed)
            {
                return;
            }
            if (!c.m_awoken)
            {
                c.m_awoken = true;
                Messages.Invoke(c, "Awake", null, false);
            }
            Behaviour b = c as Behaviour;
            if (b != null && b.m_enabled && !b.m_onEnableSent && !c.m_destroyed && c.gameObject.activeInHierarchy)
            {
                b.m_onEnableSent = true;
                Messages.Invoke(c, "OnEnable", null, false);
            }
        }

        internal static void Sleep(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b != null && b.m_onEnableSent)
            {
                b.m_onEnableSent = false;
                Messages.Invoke(c, "OnDisable", null, false);
            }
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (go.m_isAsset)
            {
                return;
            }
            foreach (Component c in go.m_components.ToArray())
            {
                if (c.m_pending || c.m_destroyed)
                {
                    continue;
                }
                if (active)
                {
                    Wake(c);
                }
                else
                {
                    Sleep(c);
                    Coroutines.StopAll(c as MonoBehaviour);
                }
            }
        }

        /// <summary>Objects and components made until the matching EndDefer wake together afterwards.</summary>
        internal static void BeginDefer()
        {
            s_deferDepth++;
        }

        internal static void EndDefer()
        {
            if (--s_deferDepth > 0)
            {
                return;
            }
            while (s_pending.Count > 0)
            {
                Component[] batch = s_pending.ToArray();
                s_pending.Clear();
                foreach (Component c in batch)
                {
                    c.m_pending = false;
                }
                foreach (Component c in batch)
                {
                    if (!c.m_destroyed && c.gameObject.activeInHierarchy)
                    {
                        Wake(c);
                    }
                }
            }
        }

        internal static Array Find(Type type, bool includeInactiveAndAssets)
        {
            List<object> found = new List<object>();
            foreach (GameObject go in s_objects.ToArray())
            {
                if (go.m_destroyed || (!includeInactiveAndAssets && (go.m_isAsset || !go.activeInHierarchy)))
                {
                    continue;
                }
                if (type == typeof(GameObject))
                {
                    found.Add(go);
                    continue;
                }
                foreach (Component c in go.m_components)
                {
                    if (!c.m_destroyed && type.IsInstanceOfType(c))
                    {
                        found.Add(c);
                    }
                }
            }
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; ++i)
            {
                result.SetValue(found[i], i);
            }
            return result;
        }

        /// <summary>Scripts of scene objects that take part in the frame: awake, enabled and active.</summary>
        internal static List<MonoBehaviour> Runnable()
        {
            List<MonoBehaviour> result = new List<MonoBehaviour>();
            foreach (GameObject go in s_objects.ToArray())
            {
                if (go.m_isAsset || go.m_destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.m_components)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.m_awoken && !mb.m_pending && mb.m_enabled && !mb.m_destroyed)
                    {
                        result.Add(mb);
                    }
                }
            }
            return result;
        }

        internal static bool StillRunnable(MonoBehaviour mb)
        {
            return !mb.m_destroyed && mb.m_enabled && mb.m_awoken && mb.gameObject.activeInHierarchy;
        }

        internal static void ProcessDestroys()
        {
            while (s_destroyQueue.Count > 0)
            {
                Object[] batch = s_destroyQueue.ToArray();
                s_destroyQueue.Clear();
                foreach (Object o in batch)
                {
                    DestroyNow(o, true);
                }
            }
        }

        internal static void DestroyNow(Object o, bool sendMessages)
        {
            if (o.m_destroyed)
            {
                return;
            }
            GameObject go = o as GameObject;
            Component component = o as Component;
            if (go != null)
            {
                List<GameObject> subtree = new List<GameObject>();
                go.transform.CollectSubtree(subtree);
                if (go.transform.m_parent != null)
                {
                    go.transform.m_parent.m_children.Remove(go.transform);
                    go.transform.m_parent = null;
                }
                if (sendMessages && !go.m_isAsset)
                {
                    foreach (GameObject each in subtree)
                    {
                        foreach (Component c in each.m_components.ToArray())
                        {
                            Sleep(c);
                        }
                    }
                    foreach (GameObject each in subtree)
                    {
                        foreach (Component c in each.m_components.ToArray())
                        {
                            if (c.m_awoken)
                            {
                                Messages.Invoke(c, "OnDestroy", null, false);
                            }
                        }
                    }
                }
                foreach (GameObject each in subtree)
                {
                    foreach (Component c in each.m_components)
                    {
                        c.m_destroyed = true;
                        Coroutines.StopAll(c as MonoBehaviour);
                    }
                    each.m_destroyed = true;
                    s_objects.Remove(each);
                }
            }
            else if (component != null)
            {
                if (component is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted.");
                    return;
                }
                if (sendMessages)
                {
                    Sleep(component);
                    if (component.m_awoken)
                    {
                        Messages.Invoke(component, "OnDestroy", null, false);
                    }
                }
                component.m_destroyed = true;
                Coroutines.StopAll(component as MonoBehaviour);
                component.gameObject.m_components.Remove(component);
            }
            else
            {
                o.m_destroyed = true;
            }
        }
    }

    /// <summary>Finds and calls message methods by name, of any access, declared on the script's own class or the nearest base that has one.</summary>
    internal static class Messages
    {
        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        internal static MethodInfo[] Find(Type type, string name)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!s_cache.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo[]>();
                s_cache[type] = byName;
            }
            MethodInfo[] found;
            if (!byName.TryGetValue(name, out found))
            {
                found = new MethodInfo[0];
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1).ToArray();
                    if (found.Length > 0)
                    {
                        break;
                    }
                }
                byName[name] = found;
            }
            return found;
        }

        internal static bool Has(Type type, string name)
        {
            return Find(type, name).Length > 0;
        }

        static MethodInfo Choose(MethodInfo[] methods, object value, bool hasValue)
        {
            MethodInfo none = methods.FirstOrDefault(m => m.GetParameters().Length == 0);
            if (hasValue && value != null)
            {
                MethodInfo one = methods.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(value));
                return one ?? none;
            }
            return none ?? methods.FirstOrDefault(m => m.GetParameters().Length == 1);
        }

        /// <summary>Calls the message; an exception in it is logged, as Unity does. Returns whether a receiver was found.</summary>
        internal static bool Invoke(Component target, string name, object value, bool hasValue)
        {
            MethodInfo[] methods = Find(target.GetType(), name);
            if (methods.Length == 0)
            {
                return false;
            }
            MethodInfo method = Choose(methods, value, hasValue);
            if (method == null)
            {
                Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ": the argument does not fit.");
                return true;
            }
            object result = Call(target, method, value);
            IEnumerator routine = result as IEnumerator;
            if (routine != null && target is MonoBehaviour)
            {
                Coroutines.Start((MonoBehaviour)target, routine);
            }
            return true;
        }

        internal static object CallForResult(Component target, string name)
        {
            MethodInfo method = Choose(Find(target.GetType(), name), null, false);
            return method == null ? null : Call(target, method, null);
        }

        static object Call(Component target, MethodInfo method, object value)
        {
            ParameterInfo[] parameters = method.GetParameters();
            object[] args = new object[parameters.Length];
            if (parameters.Length == 1)
            {
                Type p = parameters[0].ParameterType;
                args[0] = value != null && p.IsInstanceOfType(value) ? value : (p.IsValueType ? Activator.CreateInstance(p) : null);
            }
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal object m_wait;
        internal bool m_done;
        internal double m_resumeTime;
        internal int m_frame;
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> s_running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            Coroutine co = new Coroutine { m_owner = owner, m_routine = routine };
            s_running.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.m_frame = Runtime.s_frameCount;
            try
            {
                if (!co.m_routine.MoveNext())
                {
                    co.m_done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                co.m_done = true;
                Debug.LogException(e);
                return;
            }
            co.m_wait = co.m_routine.Current;
            WaitForSeconds wait = co.m_wait as WaitForSeconds;
            if (wait != null)
            {
                co.m_resumeTime = Runtime.s_time + wait.m_seconds;
            }
        }

        static bool Ready(Coroutine co)
        {
            if (co.m_frame == Runtime.s_frameCount)
            {
                return false;
            }
            object wait = co.m_wait;
            if (wait is WaitForSeconds)
            {
                return Runtime.s_time >= co.m_resumeTime - 1e-6;
            }
            if (wait is AsyncOperation)
            {
                return ((AsyncOperation)wait).isDone;
            }
            if (wait is Coroutine)
            {
                return ((Coroutine)wait).m_done;
            }
            return true;
        }

        /// <summary>Resumes every coroutine whose wait is over; those of destroyed or inactive objects end.</summary>
        internal static void Tick()
        {
            foreach (Coroutine co in s_running.ToArray())
            {
                if (!co.m_done && (co.m_owner.m_destroyed || !co.m_owner.gameObject.activeInHierarchy))
                {
                    co.m_done = true;
                }
                if (!co.m_done && Ready(co))
                {
                    Step(co);
                }
            }
            s_running.RemoveAll(co => co.m_done);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            if (owner == null)
            {
                return;
            }
            foreach (Coroutine co in s_running)
            {
                if (ReferenceEquals(co.m_owner, owner))
                {
                    co.m_done = true;
                }
            }
        }

        internal static void Clear()
        {
            s_running.Clear();
        }
    }

    /// <summary>
    /// The serializer's rules: a script's clone gets the public and [SerializeField] fields of types
    /// Unity can store; references into the cloned hierarchy are pointed at the clone's own objects.
    /// Engine components are copied whole.
    /// </summary>
    internal static class Serialization
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static bool IsEngineBase(Type t)
        {
            return t == null || t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object);
        }

        static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        static bool IsSerializableClass(Type t)
        {
            return !t.IsAbstract && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t)
                && (t.Namespace == null || !t.Namespace.StartsWith("System"))
                && t.GetCustomAttributes(typeof(SerializableAttribute), false).Length > 0;
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsValueType && t.Namespace == "UnityEngine")
            {
                return true;
            }
            if ((t.IsArray && t.GetArrayRank() == 1) || IsList(t))
            {
                Type element = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                return !element.IsArray && !IsList(element) && IsSerializable(element);
            }
            return IsSerializableClass(t);
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; !IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))
                    {
                        yield return f;
                    }
                }
            }
        }

        /// <summary>Serialized fields left null read back as Unity stores them: empty strings, arrays and lists, fresh [Serializable] objects.</summary>
        internal static void ApplyDefaults(object target)
        {
            if (target is Component && !(target is MonoBehaviour))
            {
                return;
            }
            ApplyDefaults(target, 0);
        }

        static void ApplyDefaults(object target, int depth)
        {
            if (depth > 6)
            {
                return;
            }
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null)
                {
                    continue;
                }
                Type t = f.FieldType;
                if (t == typeof(string))
                {
                    f.SetValue(target, "");
                }
                else if (t.IsArray)
                {
                    f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                }
                else if (IsList(t) || (!typeof(Object).IsAssignableFrom(t) && !t.IsValueType && IsSerializableClass(t)))
                {
                    object made = Activator.CreateInstance(t, true);
                    f.SetValue(target, made);
                    if (!IsList(t))
                    {
                        ApplyDefaults(made, depth + 1);
                    }
                }
            }
        }

        internal static void CopyComponent(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is MonoBehaviour)
            {
                foreach (FieldInfo f in SerializedFields(from.GetType()))
                {
                    f.SetValue(to, CopyValue(f.GetValue(from), map, false, 0));
                }
                return;
            }
            for (Type t = from.GetType(); !IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        f.SetValue(to, CopyValue(f.GetValue(from), map, true, 0));
                    }
                }
            }
        }

        static object Remap(Object o, Dictionary<Object, Object> map)
        {
            Object mapped;
            return map.TryGetValue(o, out mapped) ? mapped : o;
        }

        static readonly MethodInfo s_memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// A field's value for the clone. A script's nested objects are copied by the serializer's
        /// rules; an engine component's state is copied whole.
        /// </summary>
        static object CopyValue(object value, Dictionary<Object, Object> map, bool whole, int depth)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (value is Object)
            {
                return Remap((Object)value, map);
            }
            if (value is Array)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(source.GetType().GetElementType(), source.Length);
                for (int i = 0; i < source.Length; ++i)
                {
                    copy.SetValue(CopyValue(source.GetValue(i), map, whole, depth), i);
                }
                return copy;
            }
            if (whole && value is IDictionary)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(value.GetType());
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    copy[CopyValue(entry.Key, map, true, depth)] = CopyValue(entry.Value, map, true, depth);
                }
                return copy;
            }
            if (value is IList)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, map, whole, depth));
                }
                return copy;
            }
            if (whole)
            {
                return value.GetType().Assembly == typeof(Object).Assembly ? s_memberwiseClone.Invoke(value, null) : value;
            }
            if (depth > 6)
            {
                return null;
            }
            object made = Activator.CreateInstance(value.GetType(), true);
            foreach (FieldInfo f in SerializedFields(value.GetType()))
            {
                f.SetValue(made, CopyValue(f.GetValue(value), map, false, depth + 1));
            }
            return made;
        }
    }

    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            // An original that is neither a GameObject nor a Component, or a null original, is
            // logged and gives null in this stub. Unity throws an ArgumentException for null and
            // also clones other objects such as materials and ScriptableObjects.
            GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (source == null)
            {
                Debug.LogError("The object you want to instantiate is null or cannot be cloned.");
                return null;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            Runtime.BeginDefer();
            try
            {
                GameObject root = CopyObject(source, null, map, pairs);
                root.name = source.name + "(Clone)";
                root.transform.localPosition = position ?? source.transform.position;
                root.transform.localRotation = rotation ?? source.transform.rotation;
                root.transform.localScale = source.transform.lossyScale;
                foreach (KeyValuePair<Component, Component> pair in pairs)
                {
                    Serialization.CopyComponent(pair.Key, pair.Value, map);
                }
                foreach (KeyValuePair<Component, Component> pair in pairs)
                {
                    Runtime.ComponentAdded(pair.Value);
                }
                return original is Component ? map[original] : root;
            }
            finally
            {
                Runtime.EndDefer();
            }
        }

        static GameObject CopyObject(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            int building = Runtime.s_buildingAsset;
            Runtime.s_buildingAsset = 0;
            GameObject copy = new GameObject(source.name);
            Runtime.s_buildingAsset = building;
            copy.m_activeSelf = source.m_activeSelf;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null)
            {
                copy.transform.m_parent = parent;
                parent.m_children.Add(copy.transform);
            }
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.m_components)
            {
                if (c is Transform || c.m_destroyed)
                {
                    continue;
                }
                Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                made.m_gameObject = copy;
                if (made is Behaviour)
                {
                    ((Behaviour)made).m_enabled = ((Behaviour)c).m_enabled;
                }
                copy.m_components.Add(made);
                map[c] = made;
                pairs.Add(new KeyValuePair<Component, Component>(c, made));
            }
            foreach (Transform child in source.transform.m_children)
            {
                CopyObject(child.gameObject, copy.transform, map, pairs);
            }
            return copy;
        }
    }
}
