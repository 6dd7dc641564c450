/*
 * Holds the latest announcement read from the saved question database and compares its id with the
 * id kept in PlayerPrefs to tell whether it is new. GetInstance creates the shared instance lazily
 * and runs Initialize. PreviousAnnouncementId reads and writes the stored id directly.
 */
using System.Globalization;
using System.Xml;
using UnityEngine;
using Calnevan.HoroSchool.GameQuestion;

namespace Calnevan.HoroSchool.Announcement
{
    public class AnnouncementManager
    {
        private const string KEY_PREVIOUS_ANNOUNCEMENT_ID = "PreviousAnnouncementId";
        /// <summary>
        /// This is also the stored default before any id is saved, and ids at or below it never
        /// count as new.
        /// </summary>
        private const int NO_ANNOUNCEMENT_ID = 0;

        private static AnnouncementManager s_Instance = null;

        private int m_ID;
        private string m_Title;
        private string m_Date;
        private string m_Content;

        private AnnouncementManager()
        {
            Initialize();
        }

        public static AnnouncementManager GetInstance()
        {
            if (s_Instance == null)
            {
                s_Instance = new AnnouncementManager();
            }
            return s_Instance;
        }

        // Reads <announcement id title date>content</announcement> of the saved question database.
        public void Initialize()
        {
            m_ID = NO_ANNOUNCEMENT_ID;
            m_Title = string.Empty;
            m_Date = string.Empty;
            m_Content = string.Empty;

            XmlDocument document = QuestionDatabase.LoadSavedDocument();
            XmlElement element = (document != null) ? document.DocumentElement["announcement"] : null;
            int id;
            // An id that is missing or doesn't parse as an integer leaves every field at its empty
            // default, even when the element exists.
            if (element != null &&
                int.TryParse(element.GetAttribute("id"), NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
            {
                m_ID = id;
                // Title and date are kept as written, while the content is the trimmed text of
                // every descendant node.
                m_Title = element.GetAttribute("title");
                m_Date = element.GetAttribute("date");
                m_Content = element.InnerText.Trim();
            }
        }

        public string GetTitle()
        {
            return m_Title;
        }

        public string GetDate()
        {
            return m_Date;
        }

        public string GetContent()
        {
            return m_Content;
        }

        public int LastAnnouncementId
        {
            get
            {
                return m_ID;
            }
        }

        // The id of the announcement the player has closed.
        public int PreviousAnnouncementId
        {
            get
            {
                return PlayerPrefs.GetInt(KEY_PREVIOUS_ANNOUNCEMENT_ID, NO_ANNOUNCEMENT_ID);
            }
            set
            {
                PlayerPrefs.SetInt(KEY_PREVIOUS_ANNOUNCEMENT_ID, value);
                // Saving at once writes the value to storage without waiting for Unity to save
                // preferences on its own.
                PlayerPrefs.Save();
            }
        }

        public bool HasNewAnnouncement()
        {
            // Ids must increase to count as new. With 3 stored, announcement 4 is new, while 3 or
            // 2 is not, and 0 never is.
            return m_ID > NO_ANNOUNCEMENT_ID && m_ID > PreviousAnnouncementId;
        }
    }
}
