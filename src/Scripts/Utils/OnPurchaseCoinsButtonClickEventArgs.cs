/*
 * Event data carrying the product id of a clicked coin purchase button.
 */
using System;

namespace Calnevan.HoroSchool.Events
{

    public class OnPurchaseCoinsButtonClickEventArgs : EventArgs
    {
        public readonly string productID;

        public OnPurchaseCoinsButtonClickEventArgs(string productID)
        {
            this.productID = productID;
        }
    }
}
