/*
 * Public aliases of the three coin-bought item ids from Constants, fixed at compile time.
 */
namespace Calnevan.HoroSchool.GameQuestion
{
    public class CostEffectiveItems
    {
        public const int AUTO_FILLIN = Constants.ITEM_AUTO_FILL_IN;
        public const int REMOVE_WRONG_CHOICE = Constants.ITEM_REMOVE_WRONG_CHOICE;
        public const int SKIP_QUESTION = Constants.ITEM_SKIP;
    }
}
