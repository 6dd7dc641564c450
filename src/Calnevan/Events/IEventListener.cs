/*
 * The callback that EventHub invokes with the sender, the event key and the arguments.
 */
using System;

namespace Calnevan.Events
{

    public interface IEventListener
    {
        void HandleEvent(object sender, int key, EventArgs args);
    }
}
