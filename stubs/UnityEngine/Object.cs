// Stand-in for the Unity engine's Object and GameObject (UnityEngine): a hierarchy by name; a lookup that finds nothing makes an empty object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string m_Name;
        internal bool m_Destroyed;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        // False when null or destroyed, as in Unity.
        public static implicit operator bool(Object o)
        {
            return !(o is null) && !o.m_Destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            // Two different destroyed objects compare equal here; Unity compares them by instance
            // identity, so only a destroyed object against null is equal.
            if (!a || !b)
            {
                return !a && !b;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject go)
            {
                return go.CloneIntoScene();
            }
            // Unity can also instantiate a component, copying its whole object, or another asset;
            // here anything but a GameObject throws.
            throw new NotSupportedException("Instantiate of " + original);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // The rotation argument is ignored, unlike Unity, which applies it to the copy.
            Object copy = Instantiate(original);
            ((GameObject) copy).transform.position = position;
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Destruction is immediate here; Unity defers it until after the current frame's
            // update loop, so the object still reads as alive until then.
            if (obj is GameObject go)
            {
                go.DestroyNow();
            }
            else if (obj is Component c)
            {
                // Unity logs an error for destroying a Transform; here it is skipped silently.
                if (!(c is Transform) && c)
                {
                    c.gameObject.RemoveComponent(c);
                }
            }
            else if (!(obj is null))
            {
                obj.m_Destroyed = true;
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Transform t = target is Component c ? c.transform : (target as GameObject)?.transform;
            while (t?.m_Parent != null)
            {
                t = t.m_Parent;
            }
            if (t != null)
            {
                t.gameObject.m_Kept = true;
            }
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject root in Engine.s_Roots.ToArray())
            {
                if (root.activeInHierarchy)
                {
                    foreach (Component c in root.GetComponentsInChildren<Component>())
                    {
                        if (type.IsInstanceOfType(c))
                        {
                            found.Add(c);
                        }
                    }
                }
            }
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        private readonly Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_Kept;     // DontDestroyOnLoad
        internal bool m_Prefab;   // outside the scene (Resources.Load): gets no messages
        public int layer;

        public GameObject() : this("New Game Object") {}

        public GameObject(string name) : this(name, null, false) {}

        internal GameObject(string name, Transform parent, bool prefab)
        {
            this.name = name;
            m_Prefab = prefab;
            m_Transform = new Transform { m_GameObject = this };
            m_Components.Add(m_Transform);
            if (parent != null)
            {
                m_Transform.m_Parent = parent;
                parent.m_Children.Add(m_Transform);
            }
            else if (!prefab)
            {
                Engine.s_Roots.Add(this);
            }
        }

        public Transform transform => m_Transform;
        public Renderer renderer => GetComponent<Renderer>();
        public Camera camera => GetComponent<Camera>();
        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; ; t = t.m_Parent)
                {
                    GameObject go = t.m_GameObject;
                    if (!go.m_ActiveSelf || go.m_Destroyed)
                    {
                        return false;
                    }
                    if (t.m_Parent is null)
                    {
                        return !go.m_Prefab;
                    }
                }
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            Changed(was);
        }

        // Calls Awake/OnEnable or OnDisable (and stops coroutines) when the object's activity in the scene changed.
        internal void Changed(bool was)
        {
            bool now = activeInHierarchy;
            if (!was && now)
            {
                Activate();
            }
            else if (was && !now)
            {
                Deactivate();
            }
        }

        private void Activate()
        {
            foreach (Component c in m_Components.ToArray())
            {
                if (!activeInHierarchy)
                {
                    return; // an Awake deactivated it
                }
                (c as MonoBehaviour)?.Wake();
            }
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                if (child.gameObject.activeInHierarchy)
                {
                    child.gameObject.Activate();
                }
            }
        }

        private void Deactivate()
        {
            foreach (Component c in m_Components.ToArray())
            {
                if (c is MonoBehaviour b)
                {
                    b.Sleep();
                    Engine.StopCoroutines(b);
                }
            }
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                child.gameObject.Deactivate();
            }
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T) Activator.CreateInstance(typeof(T), true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is MonoBehaviour b)
            {
                Engine.s_Behaviours.Add(b);
                if (activeInHierarchy)
                {
                    b.Wake();
                }
            }
            return c;
        }

        // The scenes are not written: a component the object lacks is added, as the scene would have held it.
        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in m_Components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            // Unity returns null here instead.
            return AddComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found, bool includeInactive) where T : Component
        {
            foreach (Component c in m_Components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            foreach (Transform child in m_Transform.m_Children)
            {
                if (includeInactive || child.gameObject.m_ActiveSelf)
                {
                    child.gameObject.Collect(found, includeInactive);
                }
            }
        }

        public void SendMessage(string methodName)
        {
            Send(methodName, null, false);
        }

        public void SendMessage(string methodName, object value)
        {
            Send(methodName, value, true);
        }

        private void Send(string methodName, object value, bool hasArg)
        {
            foreach (Component c in m_Components.ToArray())
            {
                if (c is MonoBehaviour b && b)
                {
                    Messages.Send(b, methodName, value, hasArg);
                }
            }
        }

        // From the scene's roots; a path that finds nothing makes empty objects along it.
        public static GameObject Find(string name)
        {
            // Unity returns null when nothing matches and searches only active objects; this
            // matches inactive roots and children too.
            string[] parts = name.Trim('/').Split('/', 2);
            GameObject root = Engine.s_Roots.Find(go => go.name == parts[0]) ?? new GameObject(parts[0]);
            return parts.Length == 1 ? root : root.m_Transform.Find(parts[1]).gameObject;
        }

        internal GameObject CloneIntoScene()
        {
            GameObject copy = Clone(null, name + "(Clone)");
            if (copy.activeInHierarchy)
            {
                copy.Activate();
            }
            return copy;
        }

        private GameObject Clone(Transform parent, string cloneName)
        {
            GameObject copy = new GameObject(cloneName, parent, false) { layer = layer, m_ActiveSelf = m_ActiveSelf };
            Transform t = copy.m_Transform;
            t.localPosition = m_Transform.localPosition;
            t.localScale = m_Transform.localScale;
            t.eulerAngles = m_Transform.eulerAngles;
            foreach (Component c in m_Components)
            {
                if (!(c is Transform))
                {
                    Component k = c.CloneFor(copy);
                    copy.m_Components.Add(k);
                    if (k is MonoBehaviour b)
                    {
                        Engine.s_Behaviours.Add(b);
                    }
                }
            }
            foreach (Transform child in m_Transform.m_Children)
            {
                child.gameObject.Clone(t, child.name);
            }
            return copy;
        }

        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                b.Sleep();
                if (b.m_Awoken)
                {
                    Messages.Send(b, "OnDestroy");
                }
                Engine.s_Behaviours.Remove(b);
                Engine.StopCoroutines(b);
                Engine.s_Invokes.RemoveAll(i => ReferenceEquals(i.Target, b));
            }
            m_Components.Remove(c);
            c.m_Destroyed = true;
        }

        internal void DestroyNow()
        {
            if (m_Destroyed)
            {
                return;
            }
            foreach (Component c in m_Components.ToArray())
            {
                if (!(c is Transform) && !c.m_Destroyed)
                {
                    RemoveComponent(c);
                }
            }
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                child.gameObject.DestroyNow();
            }
            if (m_Transform.m_Parent is null)
            {
                Engine.s_Roots.Remove(this);
            }
            else
            {
                m_Transform.m_Parent.m_Children.Remove(m_Transform);
            }
            m_Destroyed = true;
            m_Transform.m_Destroyed = true;
        }
    }
}
