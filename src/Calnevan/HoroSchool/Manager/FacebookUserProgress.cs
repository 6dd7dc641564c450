/*
 * Holds one friend's id, name and level, as parsed from the friends response, in a read-only
 * object. The profile picture URL is derived from the id once, at construction.
 */
namespace Calnevan.HoroSchool.Social.Facebook
{
    public class FacebookUserProgress
    {
        private string m_ID;
        private string m_Name;
        private int m_Level;
        private int m_Stage;
        
        private string m_ProfilePictureURL;

        public FacebookUserProgress(string id, string name, int level)
        {
            m_ID = id;
            m_Name = name;
            m_Level = level;

            // The URL is built once from the id, so it always matches the ID property.
            m_ProfilePictureURL = string.Format("https://graph.facebook.com/{0}/picture?type=square", m_ID);
        }

        public string ID { get { return m_ID; } }
        public string Name { get { return m_Name; } }
        public int Level { get { return m_Level; } }
        public string ProfilePictureURL { get { return m_ProfilePictureURL; } }
    }
}
