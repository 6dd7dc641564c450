/*
 * Holds one advertisement's image and target addresses, read from the saved question database.
 * GetInstance creates the shared instance lazily, and its constructor runs Initialize. Calling
 * Initialize again rereads the saved copy.
 */
using System.Xml;
using Calnevan.HoroSchool.GameQuestion;

namespace Calnevan.HoroSchool.Advertisement
{
    public class AdvertisementManager
    {
        private static AdvertisementManager s_Instance = null;

        private string m_ImageUrl;
        private string m_ImageTargetUrl;

        private AdvertisementManager()
        {
            Initialize();
        }

        public static AdvertisementManager GetInstance()
        {
            if (s_Instance == null)
            {
                s_Instance = new AdvertisementManager();
            }
            return s_Instance;
        }

        // Reads <advertisement image_url target_url/> of the saved question database.
        public void Initialize()
        {
            // Reset first, so a missing document or element, or a reload without one, leaves both
            // fields empty.
            m_ImageUrl = string.Empty;
            m_ImageTargetUrl = string.Empty;

            XmlDocument document = QuestionDatabase.LoadSavedDocument();
            XmlElement element = (document != null) ? document.DocumentElement["advertisement"] : null;
            if (element != null)
            {
                // Missing attributes read as empty strings, and values holding only whitespace
                // become empty after trimming.
                m_ImageUrl = element.GetAttribute("image_url").Trim();
                m_ImageTargetUrl = element.GetAttribute("target_url").Trim();
            }
        }

        public bool HasAdvertisement()
        {
            // Only the image address decides this; the target address may still be empty.
            return m_ImageUrl.Length > 0;
        }

        public string GetImageUrl()
        {
            return m_ImageUrl;
        }

        public string GetImageTargetUrl()
        {
            return m_ImageTargetUrl;
        }
    }
}
