/*
 * Carries the id of a finished share as the data of an event.
 */
using System;

namespace Calnevan.HoroSchool
{

    public class OnShareFinishedEventArgs : EventArgs
    {
        public readonly int shareId;

        public OnShareFinishedEventArgs(int shareId)
        {
            this.shareId = shareId;
        }
    }
}
