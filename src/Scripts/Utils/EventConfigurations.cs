/*
 * Numeric event ids used with EventHub. OnCoinChanged, OnFBLogInFailed and OnFBLogInSucceed equal
 * the ids that PlayerManager and FacebookConnector dispatch.
 */
namespace Calnevan.HoroSchool.Events
{

    public class EventConfigurations
    {
        public const int OnCoinChanged = 1;
        public const int OnShareStarted = 131073;
        public const int OnShareFinished = 131074;
        public const int OnPurchaseFinished = 196609;
        public const int OnFBLogInFailed = 262146;
        public const int OnFBLogInSucceed = 262147;
    }
}
