/*
 * Holds the friends' progress list and a ready flag in a lazily created singleton, announcing
 * changes through EventHub. FacebookManager fills the list and then marks it ready after a
 * successful friends request, and other code reads the data through the read-only properties.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Calnevan.Events;

namespace Calnevan.HoroSchool.Social.Facebook
{

    public class FacebookUserManager
    {
        private const int EVENT_READY = 327681;
        private const int EVENT_FRIEND_LIST_CHANGE = 327682;

        private static FacebookUserManager s_Instance;

        private bool m_IsReady;
        private List<FacebookUserProgress> m_FriendList;

        public FacebookUserManager()
        {
            m_FriendList = new List<FacebookUserProgress>();
        }

        public static FacebookUserManager GetInstance()
        {
            if (s_Instance == null)
            {
                s_Instance = new FacebookUserManager();
            }

            return s_Instance;
        }

        public ReadOnlyCollection<FacebookUserProgress> FriendProgress
        {
            // AsReadOnly wraps the live list, so a view obtained earlier reflects later calls to
            // SetFriendList.
            get { return m_FriendList.AsReadOnly(); }
        }

        public bool IsReady { get { return m_IsReady; } }

        /// <summary>
        /// Copies entries into the existing list instead of replacing it, so read-only views stay
        /// valid. The change event fires on every call, even when the contents are unchanged.
        /// </summary>
        internal void SetFriendList(List<FacebookUserProgress> friendList)
        {
            m_FriendList.Clear();
            foreach(FacebookUserProgress friend in friendList)
            {
                m_FriendList.Add(friend);
            }

            EventHub.DispatchEvent(this, EVENT_FRIEND_LIST_CHANGE, EventArgs.Empty);
        }

        /// <summary>
        /// The ready event fires only when the flag changes from false to true. Repeated true calls
        /// and changes to false dispatch nothing.
        /// </summary>
        internal void SetIsReady(bool ready)
        {
            if (ready != m_IsReady)
            {
                m_IsReady = ready;

                if (m_IsReady)
                {
                    EventHub.DispatchEvent(this, EVENT_READY, EventArgs.Empty);
                }
            }
        }
    }
}
