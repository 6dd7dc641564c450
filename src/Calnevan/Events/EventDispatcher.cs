/*
 * A base behaviour that invokes a typed event delegate with itself as the sender. It does nothing
 * when the delegate is null, meaning it has no subscribers.
 */
using System;
using UnityEngine;

namespace Calnevan.Events
{

    public class EventDispatcher : MonoBehaviour
    {
        public delegate void EventHandler(MonoBehaviour sender, EventArgs args);

        protected void DispatchEvent(EventHandler handler, EventArgs args)
        {
            if (handler != null)
            {
                handler(this, args);
            }
        }
    }
}
