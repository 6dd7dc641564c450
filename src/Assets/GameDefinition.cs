/*
 * Holds the loaded game content in four ID-keyed tables (questions, maps, levels and category
 * names) plus a content version number. Each Add method builds the object, stores it under its ID,
 * replacing any earlier entry with the same ID, and returns it so the caller can keep filling it
 * in, as with Level.AddStage or Map.AddMapNode. Get methods return null for an unknown ID, and the
 * Number properties report the table sizes.
 */
using System.Collections.Generic;
using Calnevan.Utils;

namespace Calnevan.HoroSchool.GameQuestion
{
    /// <summary>
    /// 전체 게임의 내용을 담고 있는 클래스
    /// </summary>
    public class GameDefinition
    {

        /// <summary>
        /// Version value until one is assigned through the setter.
        /// </summary>
        public const int UNKNOWN_VERSION = 0;
        
        private int m_Version;

        private Dictionary<int, Question> m_QuestionTable;
        private Dictionary<int, Map> m_MapTable;
        private Dictionary<int, Level> m_LevelTable;

        //맵 번호는 ID , 단원의 이름은 Name
        private Dictionary<int, string> m_CategoryNameTable; 


        //constructor
        public GameDefinition()
        {
            m_Version = UNKNOWN_VERSION;
            m_MapTable = new Dictionary<int, Map>();
            m_LevelTable = new Dictionary<int, Level>();
            m_QuestionTable = new Dictionary<int, Question>();
            m_CategoryNameTable = new Dictionary<int, string>();
        }

        public int Version
        {
            get
            {
                return m_Version;
            }
            set
            {
                m_Version = value;
            }
        }

        /// <summary>
        /// Passes choices on to Question, which strips its line breaks; the string must not be null
        /// because Question calls Replace on it directly.
        /// </summary>
        public Question AddNewQuestion(
            int questionID, int categoryID, QuestionChoiceType questionChoiceType, 
            string questionBody, string answer, string choices)
        {
            Question newQuestion = 
                new Question(questionID, categoryID, questionChoiceType, questionBody, answer, choices);
            m_QuestionTable[questionID] = newQuestion;
            return newQuestion;
        }

        /// <summary>
        /// For questions with no choice string of their own, whose Choices then come from a fixed
        /// set chosen by the choice type.
        /// </summary>
        public Question AddNewQuestion(
           int questionID, int categoryID, QuestionChoiceType questionChoiceType,
           string questionBody, string answer)
        {
            Question newQuestion =
                new Question(questionID, categoryID, questionChoiceType, questionBody, answer);
            m_QuestionTable[questionID] = newQuestion;
            return newQuestion;
        }

        public int NumberOfQuestions
        {
            get
            {
                return m_QuestionTable.Count;
            }
        }

        /// <summary>
        /// Logs body, answer and choices only on a hit; a miss skips the logging and returns null.
        /// </summary>
        public Question GetQuestion(int id)
        {
            Question question = null;
            if (m_QuestionTable.TryGetValue(id, out question))
            {
                DebugUtils.Log("Question: " + question.QuestionBody.ToString());
                DebugUtils.Log("Answer: " + question.Answer.ToString());
                // Choices is a string, so ToString returns the characters themselves.
                DebugUtils.Log("Choices: (" + question.Choices.Length + ") " + question.Choices.ToString());
            }
            return question;
        }


        

        public void AddNewCategory(int id, string name)
        {
            m_CategoryNameTable[id] = name;
        }

        public int NumberOfCategories
        {
            get
            {
                return m_CategoryNameTable.Count;
            }
        }

        /// <summary>
        /// The string.Empty start value is overwritten by TryGetValue, which sets the out value to
        /// null on a miss; the ternary returns null either way.
        /// </summary>
        public string GetCategoryName(int id)
        {
            string name = string.Empty;
            return m_CategoryNameTable.TryGetValue(id, out name) ? name : null;
        }

        /// <summary>
        /// Creates an empty level; its stages are added to the returned object afterwards.
        /// </summary>
        public Level AddNewLevel(int id)
        {
            Level newLevel = new Level(id);
            m_LevelTable[id] = newLevel;
            return newLevel;
        }

        public int NumberOfLevels
        {
            get
            {
                return m_LevelTable.Count;
            }
        }

        public Level GetLevel(int id)
        {
            Level level = null;
            return m_LevelTable.TryGetValue(id, out level) ? level : null;
        }

        public Map AddNewMap(int id, string name)
        {
            Map newMap = new Map(id, name);
            m_MapTable[id] = newMap;
            return newMap;
        }

        public Map GetMap(int id)
        {
            Map map= null;
            return m_MapTable.TryGetValue(id, out map) ? map : null;
        }

        public int NumberOfMaps
        {
            get
            {
                return m_MapTable.Count;
            }
        }

    }
}
