/*
 * Holds one player's progress in memory: the current level and stage ids, the coin count, a
 * revision number that PlayerManager raises before each save, and the ids of the completed stages.
 * AddCompletedStage keeps that list free of duplicates.
 */
using System.Collections.Generic;

namespace Calnevan.HoroSchool.Progress
{

    public class PlayerProgress
    {
        private int m_LevelID = 1;
        private int m_StageID = 1;
        private int m_Coin = 0;
        /// <summary>
        /// Starts at 1, so even a progress that is never changed is saved with a revision
        /// LocalProgressStorageMethod.Load accepts as saved.
        /// </summary>
        private int m_Revision = 1;
        private List<int> m_CompletedStages = new List<int>();

        public int LevelID
        {
            get { return m_LevelID; }
            set { m_LevelID = value; }
        }

        public int StageID
        {
            get { return m_StageID; }
            set { m_StageID = value; }
        }

        public int Coin
        {
            get { return m_Coin; }
            set { m_Coin = value; }
        }

        public int Revision
        {
            get { return m_Revision; }
            set { m_Revision = value; }
        }

        // the completed stage ids of the current level
        public List<int> CompletedStages
        {
            // Returns the list itself, so an Add made directly on it skips the duplicate check.
            get { return m_CompletedStages; }
        }

        // a copy of the completed stage ids, as the cloud API sends them ("cs")
        public List<int> CompletedStageList
        {
            // Changes made to the returned copy leave the stored list untouched.
            get { return new List<int>(m_CompletedStages); }
        }

        public void AddCompletedStage(int stageID)
        {
            // A linear search; an id already present is ignored.
            if (!m_CompletedStages.Contains(stageID))
            {
                m_CompletedStages.Add(stageID);
            }
        }
    }
}
