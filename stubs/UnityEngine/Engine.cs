// Stand-in for the Unity engine's player loop (UnityEngine): the host API that loads scenes, runs frames and calls the scripts' messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// Keeps scene objects, behaviours, coroutines and pending Invokes in static lists and steps
    /// them in Frame: queued Later actions, first Start calls, Update then FixedUpdate, coroutine
    /// resumes and due Invokes, and at the end of the frame it loads any level requested during it.
    /// Run repeats Frame for a span of game time, then keeps stepping while WWW requests are
    /// pending, for up to 15 real seconds.
    /// </summary>
    public static class Engine
    {
        public const float FrameStep = 0.02f;
        public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static string LoadedLevel;
        public static bool QuitRequested;

        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour Target, string Method, float At)> s_Invokes = new List<(MonoBehaviour, string, float)>();
        internal static string s_PendingLevel;
        private static readonly List<Action> s_Later = new List<Action>();

        // A copy: the scene may change while the caller walks it.
        public static IList<GameObject> Roots => s_Roots.ToArray();

        public static void LoadLevel(string name)
        {
            if (!Scenes.TryGetValue(name, out Action build))
            {
                throw new ArgumentException("No scene named " + name);
            }

            foreach (GameObject go in s_Roots.ToArray())
            {
                if (!go.m_Kept)
                {
                    go.DestroyNow();
                }
            }

            LoadedLevel = name;
            build();
        }

        public static void Later(Action action)
        {
            lock (s_Later)
            {
                s_Later.Add(action);
            }
        }

        public static void Frame()
        {
            Action[] later;
            lock (s_Later)
            {
                later = s_Later.ToArray();
                s_Later.Clear();
            }
            foreach (Action action in later)
            {
                Messages.Guard(action, "Engine.Later");
            }

            foreach (MonoBehaviour b in s_Behaviours.ToArray())
            {
                if (!b.m_Started && b.IsRunning)
                {
                    b.m_Started = true;
                    Messages.Send(b, "Start");
                }
            }
            // Update and FixedUpdate each run exactly once per frame here, with Update first.
            // Unity runs FixedUpdate before Update and on its own fixed step, so zero or several
            // times in a frame.
            foreach (string message in new[] { "Update", "FixedUpdate" })
            {
                foreach (MonoBehaviour b in s_Behaviours.ToArray())
                {
                    if (b.m_Started && b.IsRunning)
                    {
                        Messages.Send(b, message);
                    }
                }
            }

            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                c.Resume();
            }

            foreach (var invoke in s_Invokes.ToArray())
            {
                if (Time.Reached(invoke.At) && s_Invokes.Remove(invoke) && invoke.Target)
                {
                    Messages.Send(invoke.Target, invoke.Method);
                }
            }

            Application.EndFrame();
            Input.EndFrame();
            Time.s_Frame++;

            if (s_PendingLevel != null)
            {
                string level = s_PendingLevel;
                s_PendingLevel = null;
                LoadLevel(level);
            }
        }

        public static void Run(float seconds)
        {
            int frames = (int) Math.Round(seconds / FrameStep);
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Frame();
            }

            Stopwatch watch = Stopwatch.StartNew();
            while (WWW.PendingCount > 0 && !QuitRequested && watch.Elapsed.TotalSeconds < 15)
            {
                Thread.Sleep(5);
                Frame();
                if (WWW.PendingCount == 0)
                {
                    Frame(); // the coroutine that waited sees its answer
                }
            }
        }

        public static void Reset()
        {
            foreach (GameObject go in s_Roots.ToArray())
            {
                go.DestroyNow();
            }
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            lock (s_Later)
            {
                s_Later.Clear();
            }
            s_PendingLevel = null;
            LoadedLevel = null;
            QuitRequested = false;
            Time.s_Frame = 0;
            Input.Clear();
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (ReferenceEquals(c.m_Owner, owner))
                {
                    c.Finish();
                }
            }
        }
    }

    // Unity's messages: found by name whatever their access, the most derived one; an exception is logged, as Unity does.
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string, bool), MethodInfo> s_Cache = new Dictionary<(Type, string, bool), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, bool hasArg)
        {
            if (s_Cache.TryGetValue((type, name, hasArg), out MethodInfo found))
            {
                return found;
            }

            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int count = m.GetParameters().Length;
                    if (m.Name == name && count <= 1 && (found == null || count == (hasArg ? 1 : 0)))
                    {
                        found = m;
                    }
                }
            }

            return s_Cache[(type, name, hasArg)] = found;
        }

        // Calls the message if the behaviour has it; a message that returns an IEnumerator runs as a coroutine.
        internal static bool Send(MonoBehaviour target, string name, object arg = null, bool hasArg = false)
        {
            MethodInfo m = Find(target.GetType(), name, hasArg);
            if (m == null)
            {
                return false;
            }

            Guard(() =>
            {
                object result = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator routine)
                {
                    target.StartCoroutine(routine);
                }
            }, target.GetType().Name + "." + name);
            return true;
        }

        internal static void Guard(Action action, string where)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Log(e, where);
            }
        }

        internal static void Log(Exception e, string where)
        {
            if (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            Console.Error.WriteLine("Exception in " + where + ": " + e);
        }
    }

    public static class Time
    {
        internal static long s_Frame;

        /// <summary>
        /// Game time here is the frame count times 0.02 s, and deltaTime is always 0.02, whereas in
        /// Unity both follow the real length of each frame.
        /// </summary>
        public static float time => s_Frame * Engine.FrameStep;
        public static float deltaTime => Engine.FrameStep;

        // Whether game time has come to t (a float sum of steps may fall just short of it).
        internal static bool Reached(float t) => time >= t - 0.0001f;
    }

    public class YieldInstruction {}

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    // A running coroutine: it waits for null (next frame), WaitForSeconds, a WWW, or a nested coroutine / IEnumerator.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        private readonly IEnumerator m_Routine;
        private object m_Wait;
        private float m_Until;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
        }

        internal void Step()
        {
            try
            {
                if (!m_Routine.MoveNext())
                {
                    Finish();
                    return;
                }
            }
            catch (Exception e)
            {
                Messages.Log(e, m_Owner.GetType().Name + " coroutine");
                Finish();
                return;
            }

            m_Wait = m_Routine.Current;
            if (m_Wait is WaitForSeconds wait)
            {
                m_Until = Time.time + wait.m_Seconds;
            }
            else if (m_Wait is IEnumerator nested)
            {
                m_Wait = m_Owner.StartCoroutine(nested);
            }
        }

        internal void Resume()
        {
            if (m_Done)
            {
                return;
            }
            if (!m_Owner || !m_Owner.gameObject.activeInHierarchy)
            {
                Finish();
                return;
            }
            if ((m_Wait is WaitForSeconds && !Time.Reached(m_Until))
                || (m_Wait is WWW www && !www.isDone)
                || (m_Wait is Coroutine inner && !inner.m_Done))
            {
                return;
            }
            Step();
        }

        internal void Finish()
        {
            m_Done = true;
            Engine.s_Coroutines.Remove(this);
        }
    }
}
