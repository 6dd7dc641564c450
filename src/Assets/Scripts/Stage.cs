namespace Calnevan.HoroSchool.GameQuestion
{
    public class Stage
    {
        private int m_ID;
        private int m_QuestionID;

        public Stage(int stageID, int questionID)
        {
            m_ID = stageID;
            m_QuestionID = questionID;
        }

        public int ID
        {
            get
            {
                return m_ID;
            }
        }

        public int QuestionID
        {
            get
            {
                return m_QuestionID;
            }
        }
    }
}
