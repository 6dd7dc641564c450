/*
 * A level holds its stages keyed by stage ID, each stage tied to one question ID; AddStage
 * replaces any stage with the same ID and GetStage returns null for an unknown one.
 */
using System.Collections.Generic;

namespace Calnevan.HoroSchool.GameQuestion
{
    public class Level 
    {
        public const int DEFAULT_LEVEL_ID = 1;

        private int m_ID;
        /// <summary>
        /// Stage IDs are local to this level, so two levels may reuse the same stage ID.
        /// </summary>
        private Dictionary<int, Stage> m_StageTable;

        public Level(int id)
        {
            m_ID = id;
            m_StageTable = new Dictionary<int, Stage>();
        }

        public int ID
        {
            get
            {
                return m_ID;
            }
        }

        //마법진 노드에서 실제 문제로 넘어가는 이벤트에 미리 설정하는 내용
        public Stage AddStage(int stageID, int questionID)
        {
            Stage newStage = new Stage(stageID, questionID);
            m_StageTable[stageID] = newStage;
            return newStage;
        }

        public Stage GetStage(int stageID)
        {
            Stage stage = null;
            return m_StageTable.TryGetValue(stageID, out stage) ? stage : null;
        }

        public int NumberOfStages
        {
            get
            {
                return m_StageTable.Count;
            }
        }

    }
}
