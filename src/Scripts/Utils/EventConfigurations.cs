namespace Calnevan.HoroSchool.Events
{

    public class EventConfigurations
    {
        public const int OnPurchaseSucceed = 1;
        public const int SocialShareFeedback = 131073;
        public const int NewCoinStatus = 131074;
        public const int PurchaseFeedback = 196609;
        public const int OnFBLogInFailed = 262146;
        public const int OnFBLogInSucceed = 262147;
    }
}
