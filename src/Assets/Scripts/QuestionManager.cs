/*
 * Loads the question database (questions, levels of stages, and maps of nodes) from the saved
 * document, and answers lookups and next-stage navigation. GetInstance builds one shared instance
 * lazily, and its constructor calls Initialize. ParseGameDefinition validates the whole document
 * into a fresh GameDefinition, which replaces m_GameDefinition only once parsing finishes, so a
 * FormatException never leaves partial data loaded. Order matters: questions are parsed before
 * levels because stages must name an existing question, and levels before maps because nodes may
 * name a level.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Calnevan.Utils;

namespace Calnevan.HoroSchool.GameQuestion
{
    public class QuestionManager
    {
        private const int FIRST_STAGE_ID = 1;
        /// <summary>
        /// This limit is counted in UTF-16 characters of the answer attribute.
        /// </summary>
        private const int MAXIMUM_ANSWER_LENGTH = 10;
        /// <summary>
        /// Bounds the length of a CHINESE question's Choices.
        /// </summary>
        private const int MAXIMUM_NUMBER_OF_CHOICES = 26;

        private static QuestionManager s_Instance = null;

        private GameDefinition m_GameDefinition;

        private QuestionManager()
        {
            Initialize();
        }

        public static QuestionManager GetInstance()
        {
            if (s_Instance == null)
            {
                s_Instance = new QuestionManager();
            }
            return s_Instance;
        }

        // Loads the saved question database; empty (version 0, no levels) when none is saved.
        public void Initialize()
        {
            // A broken or missing saved copy leaves this empty definition in place, not the
            // previous one. After a failed reload, the level and map counts therefore read 0.
            GameDefinition gameDefinition = new GameDefinition();
            XmlDocument document = QuestionDatabase.LoadSavedDocument();
            if (document != null)
            {
                try
                {
                    // If parsing throws midway, the half-filled definition it built is dropped
                    // along with the exception.
                    gameDefinition = ParseGameDefinition(document);
                }
                catch (Exception exception)
                {
                    DebugUtils.LogError("Saved question data is broken: " + exception.Message);
                }
            }
            m_GameDefinition = gameDefinition;
        }

        // Throws when xml is not a question database.
        public void ValidateQuestionData(string xml)
        {
            // Runs the full parse on a throwaway definition, so the loaded data is untouched.
            // FormatException and XmlException reach the caller.
            ParseGameDefinition(QuestionDatabase.LoadDocument(xml));
        }

        public int Version
        {
            get
            {
                return m_GameDefinition.Version;
            }
        }

        public Question GetQuestionByID(int levelID, int stageID)
        {
            Question question = null;
            Level level = m_GameDefinition.GetLevel(levelID);
            // A missing level or stage yields null rather than throwing.
            Stage stage = (level != null) ? level.GetStage(stageID) : null;
            if (stage != null)
            {
                question = m_GameDefinition.GetQuestion(stage.QuestionID);
            }
            return question;
        }

        public int GetNumberOfLevels()
        {
            return m_GameDefinition.NumberOfLevels;
        }

        public int GetNumberOfStagesByLevelID(int levelID)
        {
            Level level = m_GameDefinition.GetLevel(levelID);
            // An unknown level id counts as having no stages.
            return (level != null) ? level.NumberOfStages : 0;
        }

        public int NumberOfMaps
        {
            get
            {
                return m_GameDefinition.NumberOfMaps;
            }
        }

        public Map GetMapByID(int id)
        {
            return m_GameDefinition.GetMap(id);
        }

        // The next stage after stageID in the level that isn't completed, wrapping round (a skipped stage comes
        // round again). When every stage of the level is completed, stage 1 of the next level; past the last
        // level, level count + 1.
        public void GetNextStage(int levelID, int stageID, out int nextLevelID, out int nextStageID, List<int> completedStages)
        {
            nextLevelID = levelID;
            nextStageID = Constants.UNKNOWN_ID;

            Level level = m_GameDefinition.GetLevel(levelID);
            if (level != null)
            {
                int numberOfStages = level.NumberOfStages;
                // Tries every stage once, starting after stageID. The last try, where step equals
                // numberOfStages, lands back on stageID itself, so the current stage is offered
                // again only when all the others are completed.
                for (int step = 1; step <= numberOfStages; step++)
                {
                    // The formula maps any stageID onto 1..numberOfStages, and the added
                    // numberOfStages keeps C#'s negative remainders in range. With 5 stages and
                    // stageID 5, step 1 gives (5 % 5 + 5) % 5 + 1 = 1. With stageID -3, it gives
                    // (-3 % 5 + 5) % 5 + 1 = 3.
                    int candidateID = ((stageID - 1 + step) % numberOfStages + numberOfStages) % numberOfStages + 1;
                    // A null list counts as nothing completed, so the first candidate is taken.
                    if (completedStages == null || !completedStages.Contains(candidateID))
                    {
                        nextStageID = candidateID;
                        break;
                    }
                }
            }

            if (nextStageID == Constants.UNKNOWN_ID)
            {
                // Reached when the level is missing or fully completed. The result is floored at
                // Level.DEFAULT_LEVEL_ID and capped at one past the last level. For example, with
                // 4 levels, finishing level 4 gives 5, and a levelID of 9 also gives 5.
                nextLevelID = Math.Min(Math.Max(levelID + 1, Level.DEFAULT_LEVEL_ID), m_GameDefinition.NumberOfLevels + 1);
                nextStageID = FIRST_STAGE_ID;
            }
        }

        private static GameDefinition ParseGameDefinition(XmlDocument document)
        {
            XmlElement root = document.DocumentElement;
            GameDefinition gameDefinition = new GameDefinition();

            gameDefinition.Version = QuestionDatabase.ReadInt(root, "version");
            if (gameDefinition.Version <= GameDefinition.UNKNOWN_VERSION)
            {
                throw new FormatException("qdb: the version must be above " + GameDefinition.UNKNOWN_VERSION);
            }

            XmlElement categories = root["categories"];
            // The categories section is optional, unlike the questions, levels and maps sections,
            // which GetSection requires.
            if (categories != null)
            {
                foreach (XmlElement element in categories.SelectNodes("category"))
                {
                    gameDefinition.AddNewCategory(QuestionDatabase.ReadInt(element, "id"), element.GetAttribute("name"));
                }
            }

            foreach (XmlElement element in QuestionDatabase.GetSection(root, "questions").SelectNodes("question"))
            {
                ParseQuestion(gameDefinition, element);
            }

            XmlNodeList levelElements = QuestionDatabase.GetSection(root, "levels").SelectNodes("level");
            // At least one level is required, though the maps section may hold no map elements.
            if (levelElements.Count == 0)
            {
                throw new FormatException("qdb: there are no levels");
            }
            foreach (XmlElement element in levelElements)
            {
                // The element count is passed in so that each level id must fall in 1..count.
                ParseLevel(gameDefinition, element, levelElements.Count);
            }

            XmlNodeList mapElements = QuestionDatabase.GetSection(root, "maps").SelectNodes("map");
            foreach (XmlElement element in mapElements)
            {
                ParseMap(gameDefinition, element, mapElements.Count);
            }

            return gameDefinition;
        }

        private static void ParseQuestion(GameDefinition gameDefinition, XmlElement element)
        {
            string where = QuestionDatabase.Describe(element);
            int id = QuestionDatabase.ReadInt(element, "id");
            if (gameDefinition.GetQuestion(id) != null)
            {
                throw new FormatException(where + " is there twice");
            }

            int categoryID = Constants.UNKNOWN_ID;
            if (element.HasAttribute("category_id"))
            {
                categoryID = QuestionDatabase.ReadInt(element, "category_id");
            }

            string typeName = element.GetAttribute("type");
            // Enum.IsDefined matches names case-sensitively, so "chinese" or a missing type
            // attribute throws here before Enum.Parse is reached.
            if (!Enum.IsDefined(typeof(QuestionChoiceType), typeName))
            {
                throw new FormatException(where + ": unknown type \"" + typeName + "\"");
            }
            QuestionChoiceType questionChoiceType = (QuestionChoiceType)Enum.Parse(typeof(QuestionChoiceType), typeName);

            // InnerText joins all descendant text, and the result is trimmed, so an element
            // holding only whitespace counts as having no text.
            string questionBody = element.InnerText.Trim();
            if (questionBody.Length == 0)
            {
                throw new FormatException(where + " has no text");
            }

            string answer = element.GetAttribute("answer");
            if (answer.Length == 0 || answer.Length > MAXIMUM_ANSWER_LENGTH)
            {
                throw new FormatException(where + ": the answer must have 1.." + MAXIMUM_ANSWER_LENGTH + " characters");
            }

            Question question;
            if (questionChoiceType == QuestionChoiceType.CHINESE)
            {
                // Only CHINESE questions take their choices from the choices attribute; the other
                // types use the overload without choices. The length check runs after the question
                // is added, which is harmless because a throw discards the whole definition.
                question = gameDefinition.AddNewQuestion(id, categoryID, questionChoiceType, questionBody, answer, element.GetAttribute("choices"));
                if (question.Choices.Length == 0 || question.Choices.Length > MAXIMUM_NUMBER_OF_CHOICES)
                {
                    throw new FormatException(where + ": the choices must have 1.." + MAXIMUM_NUMBER_OF_CHOICES + " characters");
                }
            }
            else
            {
                question = gameDefinition.AddNewQuestion(id, categoryID, questionChoiceType, questionBody, answer);
            }

            foreach (char answerCharacter in answer)
            {
                // Each answer character only has to occur somewhere in Choices, since IndexOf does
                // not consume a match. For example, the answer "AA" passes when the choices hold a
                // single 'A'.
                if (question.Choices.IndexOf(answerCharacter) < 0)
                {
                    throw new FormatException(where + ": the answer's '" + answerCharacter + "' is not among the choices");
                }
            }
        }

        private static void ParseLevel(GameDefinition gameDefinition, XmlElement element, int numberOfLevels)
        {
            string where = QuestionDatabase.Describe(element);
            // ReadSequentialID plus this duplicate check means the level ids are exactly 1..count,
            // in any order.
            int levelID = QuestionDatabase.ReadSequentialID(element, numberOfLevels);
            if (gameDefinition.GetLevel(levelID) != null)
            {
                throw new FormatException(where + " is there twice");
            }
            Level level = gameDefinition.AddNewLevel(levelID);

            XmlNodeList stageElements = element.SelectNodes("stage");
            // A level needs at least one stage, and its stages are numbered 1..count within that
            // level.
            if (stageElements.Count == 0)
            {
                throw new FormatException(where + " has no stages");
            }
            foreach (XmlElement stageElement in stageElements)
            {
                int stageID = QuestionDatabase.ReadSequentialID(stageElement, stageElements.Count);
                int questionID = QuestionDatabase.ReadInt(stageElement, "question_id");
                if (level.GetStage(stageID) != null)
                {
                    throw new FormatException(where + ": stage " + stageID + " is there twice");
                }
                // Questions are parsed before levels, so this lookup sees every question in the
                // document.
                if (gameDefinition.GetQuestion(questionID) == null)
                {
                    throw new FormatException(where + ": stage " + stageID + " names the missing question " + questionID);
                }
                level.AddStage(stageID, questionID);
            }
        }

        private static void ParseMap(GameDefinition gameDefinition, XmlElement element, int numberOfMaps)
        {
            string where = QuestionDatabase.Describe(element);
            int mapID = QuestionDatabase.ReadSequentialID(element, numberOfMaps);
            string name = element.GetAttribute("name");
            if (gameDefinition.GetMap(mapID) != null)
            {
                throw new FormatException(where + " is there twice");
            }
            if (name.Length == 0)
            {
                throw new FormatException(where + " has no name");
            }
            Map map = gameDefinition.AddNewMap(mapID, name);

            // A map may have no nodes. When it has some, their ids run 1..count within that map.
            XmlNodeList nodeElements = element.SelectNodes("node");
            foreach (XmlElement nodeElement in nodeElements)
            {
                int nodeID = QuestionDatabase.ReadSequentialID(nodeElement, nodeElements.Count);
                // Coordinates are read as double and narrowed to float.
                float x = (float)QuestionDatabase.ReadDouble(nodeElement, "x");
                float y = (float)QuestionDatabase.ReadDouble(nodeElement, "y");
                if (map.GetMapNode(nodeID) != null)
                {
                    throw new FormatException(where + ": node " + nodeID + " is there twice");
                }
                // level_id is optional. When present, it must name a level, and all levels are
                // already parsed because the levels section is read before the maps section.
                if (nodeElement.HasAttribute("level_id"))
                {
                    int levelID = QuestionDatabase.ReadInt(nodeElement, "level_id");
                    if (gameDefinition.GetLevel(levelID) == null)
                    {
                        throw new FormatException(where + ": node " + nodeID + " names the missing level " + levelID);
                    }
                    map.AddMapNode(nodeID, x, y, levelID);
                }
                else
                {
                    map.AddMapNode(nodeID, x, y);
                }
            }
        }
    }
}
