/*
 * Event data for FacebookConnector's init and login events, telling listeners whether a user is
 * logged in.
 */
using System;

namespace Calnevan.Social.Facebook
{

    public class FacebookConnectorEventArgs : EventArgs
    {
        private bool m_IsLoggedIn;

        public FacebookConnectorEventArgs(bool isLoggedIn)
        {
            m_IsLoggedIn = isLoggedIn;
        }

        public bool IsLoggedIn
        {
            get { return m_IsLoggedIn; }
        }
    }
}
