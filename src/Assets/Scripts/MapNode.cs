/*
 * An immutable map point with X and Y coordinates and an associated level ID, which is 0 when the
 * two-argument constructor is used.
 */
namespace Calnevan.HoroSchool.GameQuestion
{
    public class MapNode 
    {
        private float m_X;
        private float m_Y;
        /// <summary>
        /// Level.DEFAULT_LEVEL_ID is 1, so the 0 default does not name the default level.
        /// </summary>
        private int m_LevelID;

        public MapNode(float x, float y, int levelID)
        {
            m_X = x;
            m_Y = y;
            m_LevelID = levelID;
        }

        public MapNode(float x, float y) : this(x, y, 0)
        {
        }

        public int LevelID
        {
            get
            {
                return m_LevelID;
            }
        }

        public float X
        {
            get
            {
                return m_X;
            }
        }

        public float Y
        {
            get
            {
                return m_Y;
            }
        }
    }
}
