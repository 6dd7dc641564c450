/*
 * Event data carrying the version number reached when a question update finishes.
 */
using System;

namespace Calnevan.HoroSchool.Events
{

    public class OnQuestionUpdateFinishedEventArgs : EventArgs
    {
        public readonly int version;

        public OnQuestionUpdateFinishedEventArgs(int version)
        {
            this.version = version;
        }
    }
}
