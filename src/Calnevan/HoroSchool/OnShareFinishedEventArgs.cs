using System;

namespace Calnevan.HoroSchool
{

    // in Calnevan.HoroSchool: ShareDialog (Calnevan.HoroSchool.Ui) does not import Calnevan.HoroSchool.Events
    public class OnShareFinishedEventArgs : EventArgs
    {
        public readonly int shareId;

        public OnShareFinishedEventArgs(int shareId)
        {
            this.shareId = shareId;
        }
    }
}
