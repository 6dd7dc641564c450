/*
 * Wraps the FB calls for init, login and posting a feed story in a lazily created singleton. Init
 * and login outcomes are reported through EventHub, with numeric ids and a
 * FacebookConnectorEventArgs holding the login state. FB.Init is called only until its callback
 * has run; after that, Init raises the init-completed event again straight away. Feed results are
 * only logged.
 */
using System;

using Calnevan.Events;
using Calnevan.Utils;

namespace Calnevan.Social.Facebook
{

    public class FacebookConnector
    {
        private const int EVENT_INIT_COMPLETED = 262145;
        /// <summary>
        /// 262146 and 262147 equal EventConfigurations.OnFBLogInFailed and OnFBLogInSucceed, so
        /// listeners using those constants receive these events.
        /// </summary>
        private const int EVENT_LOGIN_FAILED = 262146;
        private const int EVENT_LOGIN_COMPLETED = 262147;

        /// <summary>
        /// Passed to FB.Login as the scope to request.
        /// </summary>
        private const string PERMISSIONS = "publish_actions";

        private static FacebookConnector s_Instance;

        /// <summary>
        /// Set only in the init callback, so an Init made before FB.Init has called back calls
        /// FB.Init again.
        /// </summary>
        private bool m_IsInitialized;

        public static FacebookConnector GetInstance()
        {
            if (s_Instance == null)
            {
                s_Instance = new FacebookConnector();
            }

            return s_Instance;
        }

        public void Init()
        {
            if (m_IsInitialized)
            {
                // Runs synchronously, raising the init event again with the current login state.
                InitCompleteHandler();
            }
            else
            {
                FB.Init(InitCompleteHandler);
            }
        }

        public void Login()
        {
            FB.Login(PERMISSIONS, LoginCallbackHandler);
        }

        public void PostFeed(string message, string name, string link, string picture, string caption, string description)
        {
            FB.Feed(message, name, link, picture, caption, description, FeedCallbackHandler);
        }

        private void InitCompleteHandler()
        {
            m_IsInitialized = true;

            // Listeners learn whether a user is already logged in when init finishes.
            EventHub.DispatchEvent(this, EVENT_INIT_COMPLETED, new FacebookConnectorEventArgs(FB.IsLoggedIn));
        }

        private void LoginCallbackHandler(FBResult result)
        {
            // Without an error, a login that the user cancelled completes with IsLoggedIn false.
            if (result != null && !string.IsNullOrEmpty(result.Error))
            {
                DebugUtils.Log("FacebookConnector login failed " + result.Error);
                // The failure event always carries false.
                EventHub.DispatchEvent(this, EVENT_LOGIN_FAILED, new FacebookConnectorEventArgs(false));
            }
            else
            {
                EventHub.DispatchEvent(this, EVENT_LOGIN_COMPLETED, new FacebookConnectorEventArgs(FB.IsLoggedIn));
            }
        }

        private void FeedCallbackHandler(FBResult result)
        {
            // Feed errors are only logged; no event is raised for a post.
            if (result != null && !string.IsNullOrEmpty(result.Error))
            {
                DebugUtils.Log("FacebookConnector feed failed " + result.Error);
            }
        }
    }
}
