/*
 * Holds the question id of one stage, which QuestionManager.GetQuestionByID looks up in the game
 * definition.
 */
namespace Calnevan.HoroSchool.GameQuestion
{
    public class Stage
    {
        private int m_QuestionID;

        public Stage(int stageID, int questionID)
        {
            m_QuestionID = questionID;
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
