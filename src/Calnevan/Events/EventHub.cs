/*
 * A global publish-subscribe table: listeners register under an integer event key, and
 * DispatchEvent calls each listener for that key in registration order. The static dictionary is
 * shared process-wide and holds references to listeners, so each one stays reachable until it
 * unregisters.
 */
using System;
using System.Collections.Generic;

namespace Calnevan.Events
{

    public static class EventHub
    {
        private static Dictionary<int, List<IEventListener>> s_Listeners = new Dictionary<int, List<IEventListener>>();

        public static void RegisterEvent(int key, IEventListener listener)
        {
            // A null listener is ignored. Registering the same listener twice under one key keeps
            // a single entry, so it is called once per dispatch.
            if (listener == null)
            {
                return;
            }

            List<IEventListener> listeners;
            if (!s_Listeners.TryGetValue(key, out listeners))
            {
                listeners = new List<IEventListener>();
                s_Listeners.Add(key, listeners);
            }

            if (!listeners.Contains(listener))
            {
                listeners.Add(listener);
            }
        }

        public static void UnregisterEvent(int key, IEventListener listener)
        {
            List<IEventListener> listeners;
            if (s_Listeners.TryGetValue(key, out listeners))
            {
                listeners.Remove(listener);
                // An emptied list is dropped together with its key; a later RegisterEvent creates
                // a fresh list.
                if (listeners.Count == 0)
                {
                    s_Listeners.Remove(key);
                }
            }
        }

        public static void DispatchEvent(object sender, int key, EventArgs args)
        {
            List<IEventListener> listeners;
            if (!s_Listeners.TryGetValue(key, out listeners))
            {
                return;
            }

            // a copy: listeners may register or unregister while they handle the event
            IEventListener[] snapshot = listeners.ToArray();
            // Listeners added during this dispatch are not in the snapshot, so they first hear the
            // next dispatch of this key.
            foreach (IEventListener listener in snapshot)
            {
                // skip one that an earlier listener unregistered during this dispatch
                if (IsRegistered(key, listener))
                {
                    listener.HandleEvent(sender, key, args);
                }
            }
        }

        private static bool IsRegistered(int key, IEventListener listener)
        {
            List<IEventListener> listeners;
            return s_Listeners.TryGetValue(key, out listeners) && listeners.Contains(listener);
        }
    }
}
