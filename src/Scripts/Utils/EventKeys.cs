/*
 * Defines integer event identifiers for question updates, screenshot sharing and coin changes,
 * each constant a distinct key from 0 to 5.
 */
namespace Calnevan.HoroSchool.Events
{
    #region Event Key

    public class EventKeys
    {
        public const int ON_QUESTION_UPDATE_STARTED = 0;
        public const int ON_QUESTION_UPDATE_PROGRESS = 1;
        public const int ON_QUESTION_UPDATE_FINISHED = 2;
        public const int ON_BEGIN_SHARE_SCREENSHOT = 3;
        public const int SHARE_SCREENSHOT_COMPLETED = 4;
        public const int ON_COIN_UPDATED = 5;
    }

    #endregion
}
