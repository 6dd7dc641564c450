/*
 * Holds one question's body, answer and category, and derives the offered choice characters from
 * its choice type. ENGLISH, NUMBER and SYMBOL use fixed character sets; only CHINESE uses the
 * per-question string, which the constructor stores with line breaks removed and ends trimmed.
 * GameLogicManager.Reset splits Choices into one-character entries and matches them against Answer
 * one character at a time.
 */
using Calnevan.Utils;

namespace Calnevan.HoroSchool.GameQuestion
{
    public class Question
    {

        //基本的なキャラ文字
        private const string UPPER_LETTER = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        private const string NUMBER = "1234567890";
        private const string CHINESE_PUNCTUATION = "，」。「？！】「【〞）〝（」：。─【》」《「】";


        private int m_ID;
        private int m_CategoryID; //단원명
        private QuestionChoiceType m_QuestionChoiceType;
        private string m_QuestionBody;//문제
        private string m_Answer;//답
        private string m_Choices; //유저의 선택, 보기



        /// <summary>
        /// choices must not be null, since Replace is called on it directly. Example: "AB\r\nC " is
        /// stored as "ABC".
        /// </summary>
        public Question(
            int id, int categoryID, QuestionChoiceType questionChoiceType, 
            string questionBody, string answer, string choices)
        {
            m_ID = id;
            m_CategoryID = categoryID;
            m_QuestionChoiceType = questionChoiceType;
            m_QuestionBody = questionBody;
            m_Answer = answer;
            m_Choices = choices.Replace("\r\n", string.Empty)
                               .Replace("\n", string.Empty)
                               .Trim();
        }

        /// <summary>
        /// Stores an empty choice string, so a CHINESE question built this way offers no choices.
        /// </summary>
        public Question(
           int id, int categoryID, QuestionChoiceType questionChoiceType,
           string questionBody, string answer) 
           : this(id, categoryID, questionChoiceType, questionBody, answer, string.Empty)
        {
        }

        public string Answer
        {
            get
            {
                return m_Answer;
            }
        }

        public int CategoryID
        {
            get
            {
                return m_CategoryID;
            }
        }

        /// <summary>
        /// Computed on every read from the choice type; an unhandled type logs and returns the
        /// empty string, which leaves Reset with no offered choices.
        /// </summary>
        public string Choices
        {
            get
            {
                string choices = string.Empty;
                switch (m_QuestionChoiceType)
                {
                    case QuestionChoiceType.ENGLISH:
                        choices = UPPER_LETTER;
                        break;
                    case QuestionChoiceType.CHINESE:
                        choices = m_Choices;
                        break;
                    case QuestionChoiceType.NUMBER:
                        choices = NUMBER;
                        break;
                    case QuestionChoiceType.SYMBOL:
                        choices = CHINESE_PUNCTUATION;
                        break;
                    default:
                        DebugUtils.Log("UNKNOWN QUESTION CHOICE!!");
                        break;
                }
                return choices;
            }
        }


        public int ID
        {
            get
            {
                return m_ID;
            }
        }

        public string QuestionBody
        {
            get
            {
                return m_QuestionBody;
            }
        }

        public QuestionChoiceType QuestionChoiceType
        {
            get
            {
                return m_QuestionChoiceType;
            }
        }
    }
}
