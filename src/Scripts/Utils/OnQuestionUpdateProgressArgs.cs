/*
 * Event data carrying the progress of a question update as a float.
 */
using System;

namespace Calnevan.HoroSchool.Events
{

    public class OnQuestionUpdateProgressArgs : EventArgs
    {
        public readonly float progress;

        public OnQuestionUpdateProgressArgs(float progress)
        {
            this.progress = progress;
        }
    }
}
