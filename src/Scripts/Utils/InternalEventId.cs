/*
 * Numeric event ids marking the start, progress and end of a question update.
 */
namespace Calnevan.HoroSchool.Events
{

    public class InternalEventId
    {
        public const int EVENT_ON_QUESTION_UPDATE_START = 65537;
        public const int EVENT_ON_QUESTION_UPDATE_FINISHED = 65539;
        public const int EVENT_ON_QUESTION_UPDATE_PROGRESS = 65540;
    }
}
