// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour). Destroyed objects compare equal to null, components get Unity's messages
// (Awake, OnEnable, OnDisable, OnDestroy) and SendMessage reaches methods of any access by name. As in
// Unity, the script bases have sequential layout, so a script may declare one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's object model. Each GameObject registers itself in Runtime's shared object
    /// list, starts with a Transform, and gains components through AddComponent. The Find methods,
    /// tag lookups, activation changes and physics all walk that list, and the Transform tree is
    /// what decides whether an object counts as active.
    /// </summary>
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    [StructLayout(LayoutKind.Sequential)]
    public class Object
    {
        internal bool m_destroyed;
        string m_name = "";

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && m_destroyed); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        /// <summary>Destroys the object at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj)
            {
                Runtime.s_destroyQueue.Add(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
            if (go)
            {
                go.m_dontDestroy = true;
            }
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Instantiate(original, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Instantiate(original, position, rotation);
        }

        /// <summary>First active object of the type (a component, or a GameObject).</summary>
        public static Object FindObjectOfType(Type type)
        {
            Array found = FindObjectsOfType(type);
            return found.Length > 0 ? (Object)found.GetValue(0) : null;
        }

        /// <summary>Every object of the type in the scene on an active GameObject; the array's element type is the type asked for.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            return (Object[])Runtime.Find(type, false);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return (T[])Runtime.Find(typeof(T), false);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_isAsset;
        internal bool m_dontDestroy;
        string m_tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            m_isAsset = Runtime.s_buildingAsset > 0;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            Runtime.s_objects.Add(this);
        }

        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the project's tag list.
        /// </summary>
        public string tag
        {
            get { return m_tag; }
            set { m_tag = value; }
        }

        /// <summary>
        /// Any int is accepted here, unlike Unity, which rejects a layer outside 0 to 31 with an
        /// error.
        /// </summary>
        public int layer { get; set; }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get { return m_activeSelf && (m_transform.m_parent == null || m_transform.m_parent.gameObject.activeInHierarchy); }
        }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
            {
                return;
            }
            List<GameObject> subtree = new List<GameObject>();
            m_transform.CollectSubtree(subtree);
            bool[] wasActive = subtree.ConvertAll(o => o.activeInHierarchy).ToArray();
            m_activeSelf = value;
            for (int i = 0; i < subtree.Count; ++i)
            {
                if (subtree[i].activeInHierarchy != wasActive[i])
                {
                    Runtime.ActiveChanged(subtree[i], !wasActive[i]);
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(req.m_Type0) == null)
                {
                    AddComponent(req.m_Type0);
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            Serialization.ApplyDefaults(c);
            m_components.Add(c);
            Runtime.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            return GetComponent(typeof(T)) as T;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>() where T : class
        {
            List<T> result = new List<T>();
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && c is T)
                {
                    result.Add(c as T);
                }
            }
            return result.ToArray();
        }

        public T GetComponentInChildren<T>() where T : class
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public T[] GetComponentsInChildren<T>() where T : class
        {
            return GetComponentsInChildren<T>(false);
        }

        /// <summary>This object's and its children's components; inactive objects only when asked.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
        {
            List<GameObject> subtree = new List<GameObject>();
            m_transform.CollectSubtree(subtree);
            List<T> result = new List<T>();
            foreach (GameObject go in subtree)
            {
                if (includeInactive || go.activeInHierarchy)
                {
                    result.AddRange(go.GetComponents<T>());
                }
            }
            return result.ToArray();
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        /// <summary>
        /// Calls the method of that name on every script of this object. An inactive object gets no
        /// message; with RequireReceiver, finding no method logs an error.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (activeInHierarchy && !m_destroyed)
            {
                foreach (Component c in m_components.ToArray())
                {
                    if (c is MonoBehaviour && !c.m_destroyed)
                    {
                        received |= Messages.Invoke(c, methodName, value, true);
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
            }
        }

        /// <summary>First active object with the tag, or null.</summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] found = FindGameObjectsWithTag(tag);
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> result = new List<GameObject>();
            foreach (GameObject go in Runtime.s_objects)
            {
                if (!go.m_isAsset && !go.m_destroyed && go.activeInHierarchy && go.tag == tag)
                {
                    result.Add(go);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Only a whole-name match is tried in this stub, unlike Unity, which also reads a name
        /// with slashes as a path down the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Runtime.s_objects)
            {
                if (!go.m_isAsset && !go.m_destroyed && go.activeInHierarchy && go.name == name)
                {
                    return go;
                }
            }
            return null;
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public class Component : Object
    {
        internal GameObject m_gameObject;
        internal bool m_awoken;
        internal bool m_pending;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.transform; } }

        public override string name
        {
            get { return m_gameObject.name; }
            set { m_gameObject.name = value; }
        }

        public string tag
        {
            get { return m_gameObject.tag; }
            set { m_gameObject.tag = value; }
        }

        public Rigidbody rigidbody { get { return m_gameObject.rigidbody; } }
        public Collider collider { get { return m_gameObject.collider; } }
        public Renderer renderer { get { return m_gameObject.renderer; } }
        public Animation animation { get { return m_gameObject.animation; } }

        public T GetComponent<T>() where T : class { return m_gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
        public T GetComponentInChildren<T>() where T : class { return m_gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() where T : class { return m_gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }

        public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { m_gameObject.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessage(methodName, value, options); }
    }

    [StructLayout(LayoutKind.Sequential)]
    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        internal bool m_onEnableSent;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                {
                    return;
                }
                m_enabled = value;
                if (m_awoken && !m_pending && !m_destroyed && gameObject.activeInHierarchy)
                {
                    if (value)
                    {
                        Runtime.Wake(this);
                    }
                    else
                    {
                        Runtime.Sleep(this);
                    }
                }
            }
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public class MonoBehaviour : Behaviour
    {
        internal bool m_started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutines.Start(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return Coroutines.Start(this, Messages.CallForResult(this, methodName) as IEnumerator);
        }

    }

    /// <summary>
    /// Unlike Unity's Transform, this class does not implement IEnumerable, so a script cannot
    /// foreach over a transform's children.
    /// </summary>
    public sealed class Transform : Component
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        Vector3 m_localPosition = Vector3.zero;
        Quaternion m_localRotation = Quaternion.identity;
        Vector3 m_localScale = Vector3.one;

        internal Transform() { }

        public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
        public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
        public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }

        public Vector3 lossyScale
        {
            get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
        }

        public Vector3 position
        {
            get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        /// <summary>Setting the parent keeps the world position and rotation.</summary>
        public Transform parent
        {
            get { return m_parent; }
            // The local scale is left as it is here, so a scaled parent changes the child's world
            // scale, unlike Unity, which also adjusts the local scale to keep the world scale.
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                if (m_parent != null)
                {
                    m_parent.m_children.Remove(this);
                }
                m_parent = value;
                if (value != null)
                {
                    value.m_children.Add(this);
                    gameObject.m_isAsset = value.gameObject.m_isAsset;
                }
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        /// <summary>
        /// Only direct children with exactly this name are found in this stub, unlike Unity, where
        /// a name with slashes is followed as a path through descendants.
        /// </summary>
        public Transform Find(string name)
        {
            foreach (Transform child in m_children)
            {
                if (child.name == name)
                {
                    return child;
                }
            }
            return null;
        }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

        public Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * Vector3.Scale(lossyScale, point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            Vector3 s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
        }

        /// <summary>Rotates about the object's own axes (z, then x, then y).</summary>
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            m_localRotation = m_localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles.x, eulerAngles.y, eulerAngles.z); }

        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 1e-10f)
            {
                rotation = Quaternion.LookRotation(dir, worldUp);
            }
        }

        internal void CollectSubtree(List<GameObject> into)
        {
            into.Add(gameObject);
            foreach (Transform child in m_children)
            {
                child.CollectSubtree(into);
            }
        }
    }
}
