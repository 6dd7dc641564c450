/*
 * Event data carrying the item id of a finished purchase.
 */
using System;

namespace Calnevan.HoroSchool.Events
{

    public class OnPurchaseFinishedEventArgs : EventArgs
    {
        public readonly int itemID;

        public OnPurchaseFinishedEventArgs(int itemID)
        {
            this.itemID = itemID;
        }
    }
}
