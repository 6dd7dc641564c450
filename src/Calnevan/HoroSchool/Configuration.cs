/*
 * Build-wide settings held as compile-time constants: the build version, a sandbox switch with
 * paired sandbox and production endpoints, a consumer key pair, display and share texts, and
 * dialog animation values. Because they are const, each value is copied into the code that uses it
 * when that code is compiled.
 */
namespace Calnevan.HoroSchool
{

    public static class Configuration
    {
        public const string BUILD_VERSION = "1.0";

        /// <summary>
        /// This is a const bool, so any branch on it is fixed at compile time and the other side
        /// never runs.
        /// </summary>
        public const bool IS_SANDBOX = true;

        // only the game server stand-in on this machine is known
        public const string SANDBOX_QDB_URL = "http://localhost:8090/qdb";
        public const string SANDBOX_STATISTIC_URL = "http://localhost:8090/statistic";
        public const string SANDBOX_FACEBOOK_API_URL = "http://localhost:8090/facebook";

        public const string PRODUCTION_QDB_URL = "http://localhost:8090/qdb";
        public const string PRODUCTION_STATISTIC_URL = "http://localhost:8090/statistic";
        public const string PRODUCTION_FACEBOOK_API_URL = "http://localhost:8090/facebook";

        // a sandbox pair, no real key
        public const string CALNEVAN_CONSUMER_KEY = "horoschool-sandbox-key";
        public const string CALNEVAN_CONSUMER_SECRET = "horoschool-sandbox-secret";

        /// <summary>
        /// The message contains two \n escapes, so it shows as three lines.
        /// </summary>
        public const string ALL_COMPLETE_TITLE = "全部完成!";
        public const string ALL_COMPLETE_MESSAGE = "恭喜你！\n你已完成所有年班！\n敬請期待更多新題目。";

        public const string RATING_URL = "market://details?id=com.calnevan.horoschool";

        public const string FACEBOOK_SHARE_NAME = "星座學園";
        public const string FACEBOOK_SHARE_LINK_URL = "https://play.google.com/store/apps/details?id=com.calnevan.horoschool";
        public const string FACEBOOK_SHARE_LINK_PICTURE_URL = "http://localhost:8090/ad.png";
        public const string FACEBOOK_SHARE_LINK_CAPTION = "這條題目難倒了我，快來幫幫我！";
        public const string FACEBOOK_SHARE_LINK_DESCRIPTION = "星座學園：考考你的星座常識。";

        /// <summary>
        /// {0} is a composite-format placeholder, so any literal braces added to this text would
        /// need doubling when it is formatted.
        /// </summary>
        public const string FACEBOOK_LEVEL_UP_TEXT = "我在星座學園升上了{0}年班！";
        public const string FACEBOOK_LEVEL_UP_NAME = "星座學園";
        public const string FACEBOOK_LEVEL_UP_LINK_URL = "https://play.google.com/store/apps/details?id=com.calnevan.horoschool";
        public const string FACEBOOK_LEVEL_UP_LINK_PICTURE_URL = "http://localhost:8090/ad.png";
        public const string FACEBOOK_LEVEL_UP_LINK_CAPTION = "一起來升班吧！";
        public const string FACEBOOK_LEVEL_UP_LINK_DESCRIPTION = "星座學園：考考你的星座常識。";

        // a level-up feed every that many levels
        public const int FACEBOOK_LEVEL_UP_SHARE_INTERVAL = 5;

        // ModalDialog: how long a dialog drops, and from how high
        public const float DialogDropTime = 0.5f;
        public const float DialogDropFrom = 10f;
    }
}
