/*
 * Shared sentinel values and the item IDs that GameLogicManager.UseItem dispatches on; the coin
 * pack IDs have no case there.
 */
using UnityEngine;

namespace Calnevan.HoroSchool.GameQuestion
{
    public class Constants 
    {
        public const int UNKNOWN_ID = 0;
        /// <summary>
        /// Same -1 that GameLogicManager uses to mark an empty answer slot.
        /// </summary>
        public const int INVALID_CHOICE_INDEX = -1;
        public const int RETURN_CODE_SUCCESS = 0;
        public const string UNKNOWN_PRODUCT_ID = "";

        public const int ITEM_AUTO_FILL_IN = 1;
        public const int ITEM_REMOVE_WRONG_CHOICE = 2;
        public const int ITEM_SKIP = 3;
        public const int ITEM_COIN_PACK_100 = 4;
        public const int ITEM_COIN_PACK_220 = 5;
        public const int ITEM_COIN_PACK_480 = 6;
    }
}
