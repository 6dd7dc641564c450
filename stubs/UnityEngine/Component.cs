// Stand-in for the Unity engine's Component, Behaviour, MonoBehaviour and Transform (UnityEngine): a plain engine
// (world position = parent's world position + localPosition; rotation is only kept).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;
        public Renderer renderer => m_GameObject.renderer;
        public Camera camera => m_GameObject.camera;

        public override string name
        {
            get { return m_GameObject.name; }
            set { m_GameObject.name = value; }
        }

        public T GetComponent<T>() where T : Component
        {
            return m_GameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
        {
            return m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName)
        {
            m_GameObject.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            m_GameObject.SendMessage(methodName, value);
        }

        internal Component CloneFor(GameObject go)
        {
            // A shallow copy: fields that point at objects in the original's hierarchy still point
            // there after cloning, whereas Unity remaps such references to the matching objects of
            // the copy.
            Component copy = (Component) MemberwiseClone();
            copy.m_GameObject = go;
            if (copy is MonoBehaviour b)
            {
                b.m_Awoken = b.m_OnEnabled = b.m_Started = false;
            }
            return copy;
        }
    }

    public class Behaviour : Component {}

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_OnEnabled, m_Started;

        // On an object active in the scene: gets Start, Update and FixedUpdate.
        internal bool IsRunning => this && gameObject.activeInHierarchy;

        // Awake once, then OnEnable, when the component is (or its object becomes) active.
        internal void Wake()
        {
            if (!m_Awoken && this)
            {
                m_Awoken = true;
                Messages.Send(this, "Awake");
            }
            if (!m_OnEnabled && IsRunning)
            {
                m_OnEnabled = true;
                Messages.Send(this, "OnEnable");
            }
        }

        internal void Sleep()
        {
            if (m_OnEnabled)
            {
                m_OnEnabled = false;
                Messages.Send(this, "OnDisable");
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            Engine.s_Coroutines.Add(c);
            c.Step();
            return c;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null, false);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            return StartCoroutine(methodName, value, true);
        }

        private Coroutine StartCoroutine(string methodName, object value, bool hasArg)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, hasArg);
            if (m == null)
            {
                Console.Error.WriteLine("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return StartCoroutine((IEnumerator) m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null));
        }

        public void Invoke(string methodName, float time)
        {
            Engine.s_Invokes.Add((this, methodName, Time.time + time));
        }
    }

    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 eulerAngles { get; set; }

        public Vector3 position
        {
            get { return m_Parent is null ? localPosition : m_Parent.position + localPosition; }
            set { localPosition = m_Parent is null ? value : value - m_Parent.position; }
        }

        // Keeps the world position, as Unity does.
        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                if (ReferenceEquals(value, m_Parent))
                {
                    return;
                }
                GameObject go = gameObject;
                bool was = go.activeInHierarchy;
                Vector3 world = position;
                if (m_Parent is null)
                {
                    Engine.s_Roots.Remove(go);
                }
                else
                {
                    m_Parent.m_Children.Remove(this);
                }
                m_Parent = value;
                if (value is null)
                {
                    Engine.s_Roots.Add(go);
                }
                else
                {
                    value.m_Children.Add(this);
                }
                position = world;
                go.Changed(was);
            }
        }

        public int childCount => m_Children.Count;

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        // The scenes are not written: a path that finds nothing makes empty objects along it.
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                // Unity returns null for a missing child; here each missing part becomes a new
                // child and the search goes on under it.
                t = t.m_Children.Find(c => c.name == part) ?? new GameObject(part, t, false).transform;
            }
            return t;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        public void Translate(Vector3 translation)
        {
            // Rotation is ignored; Unity's default moves along the object's own rotated axes.
            localPosition += translation;
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z));
        }

        public void Rotate(Vector3 axis, float angle)
        {
            // Only adds axis times angle to the stored angles; Unity composes a real rotation
            // about the axis.
            eulerAngles += axis * angle;
        }
    }
}
