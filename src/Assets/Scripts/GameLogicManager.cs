/*
 * Holds the per-question play state as a lazily created singleton: the question in play, the
 * answer slots, the offered choices split into one-character strings, and choices taken out by the
 * remove-wrong-choice item. Initialize must run once before Reset, because Reset clears the
 * removed list that only Initialize creates. Reset then sizes the slots from the answer and splits
 * Question.Choices; PickChoice and RemovePickedChoice fill and empty slots; the Check and Find
 * methods compare slot characters with Question.Answer; UseItem dispatches item IDs to the helpers
 * at the end.
 */
using System.Collections.Generic;
using Calnevan.Utils;

namespace Calnevan.HoroSchool.GameQuestion
{
    public class GameLogicManager
    {
        /// <summary>
        /// Marks an empty slot and means no result; List.IndexOf also returns -1 on a miss, so
        /// comparing against it doubles as a not-found check.
        /// </summary>
        private const int INVALID_CHOICE_INDEX = -1;

        private static GameLogicManager s_Instance;

        private Question m_CurrentQuestion;
        /// <summary>
        /// One entry per answer character, each an index into m_OfferedChoiceList or
        /// INVALID_CHOICE_INDEX for an empty slot.
        /// </summary>
        private List<int> m_SelectedChoiceIndexList;
        /// <summary>
        /// Offered-choice indexes taken out by RemoveWrongChoice; PickChoice and IsChoicePicked
        /// treat them as unavailable until the next Reset.
        /// </summary>
        private List<int> m_RemovedWrongChoiceList;
        private List<string> m_OfferedChoiceList;
        private int m_CurrentLevelID;
        private int m_CurrentStageID;

        public static GameLogicManager GetInstance()
        {
            if (s_Instance == null)
            {
                s_Instance = new GameLogicManager();
            }
            return s_Instance;
        }

        public void Initialize()
        {
            DebugUtils.Log("Initializing...");
            m_RemovedWrongChoiceList = new List<int>();
        }

        /// <summary>
        /// Example: answer "CAT" on an ENGLISH question gives slots [-1,-1,-1] and 26 offered
        /// choices "A" to "Z", so choice 2 is "C". New lists are built, so picks from the previous
        /// question are dropped.
        /// </summary>
        public void Reset(Question question)
        {
            int answerLength = question.Answer.Length;
            m_RemovedWrongChoiceList.Clear();
            m_SelectedChoiceIndexList = new List<int>(answerLength);
            for (int i = 0; i < answerLength; i++)
            {
                m_SelectedChoiceIndexList.Add(INVALID_CHOICE_INDEX);
            }

            string choices = question.Choices;
            int choiceCount = choices.Length;
            m_OfferedChoiceList = new List<string>(choiceCount);
            for (int i = 0; i < choiceCount; i++)
            {
                m_OfferedChoiceList.Add(choices.Substring(i, 1));
            }
            m_CurrentQuestion = question;
        }

        /// <summary>
        /// Returns the empty string for -1 or any other out-of-range index, so an empty slot never
        /// matches an answer character.
        /// </summary>
        public string GetChoiceByIndex(int index)
        {
            string choice = string.Empty;
            if (index >= 0 && index < m_OfferedChoiceList.Count)
            {
                choice = m_OfferedChoiceList[index];
            }
            return choice;
        }

        /// <summary>
        /// index is a slot position; an empty slot maps to the empty string and counts as wrong,
        /// and positions outside the answer return false.
        /// </summary>
        public bool IsCorrectChoiceByIndex(int index)
        {
            if (index >= 0 && index < m_CurrentQuestion.Answer.Length)
            {
                if (GetChoiceByIndex(m_SelectedChoiceIndexList[index]).Equals(m_CurrentQuestion.Answer[index].ToString()))
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsChoicePicked(int choiceIndex)
        {
            return m_SelectedChoiceIndexList.Contains(choiceIndex) || m_RemovedWrongChoiceList.Contains(choiceIndex);
        }

        /// <summary>
        /// Fails at once when any slot is empty, then compares slot by slot; the loop indexes the
        /// slot list by answer position, so question needs to be the one passed to Reset.
        /// </summary>
        public bool CheckIfAnswerIsCorrect(Question question)
        {
            bool isCorrect = true;
            if (m_SelectedChoiceIndexList.Contains(INVALID_CHOICE_INDEX))
            {
                isCorrect = false;
            }
            else if (question == null)
            {
                isCorrect = false;
            }
            else
            {
                int answerLength = question.Answer.Length;
                for (int i = 0; i < answerLength; i++)
                {
                    string answerCharacter = question.Answer.Substring(i, 1);
                    if (!GetChoiceByIndex(m_SelectedChoiceIndexList[i]).Equals(answerCharacter))
                    {
                        isCorrect = false;
                        break;
                    }
                }
            }
            return isCorrect;
        }

        /// <summary>
        /// Same check on strings, where an empty entry marks an unfilled slot, the shape
        /// GetPlayerAnswerInStringList builds; playerAnswer needs at least as many entries as the
        /// answer has characters.
        /// </summary>
        public bool CheckIfAnswerIsCorrect(Question question, List<string> playerAnswer)
        {
            bool isCorrect = true;
            if (playerAnswer.Contains(string.Empty))
            {
                isCorrect = false;
            }
            else if (question == null)
            {
                isCorrect = false;
            }
            else
            {
                int answerLength = question.Answer.Length;
                for (int i = 0; i < answerLength; i++)
                {
                    string answerCharacter = question.Answer.Substring(i, 1);
                    if (!playerAnswer[i].Equals(answerCharacter))
                    {
                        isCorrect = false;
                        break;
                    }
                }
            }
            return isCorrect;
        }

        public bool IsFullAnswered()
        {
            return !m_SelectedChoiceIndexList.Contains(INVALID_CHOICE_INDEX);
        }

        public void ClearAnswerSlot()
        {
            int slotCount = m_SelectedChoiceIndexList.Count;
            for (int i = 0; i < slotCount; i++)
            {
                m_SelectedChoiceIndexList[i] = INVALID_CHOICE_INDEX;
            }
        }

        /// <summary>
        /// Returns the first slot that is empty or holds the wrong character, or -1 when all are
        /// right. Example: answer "AB" with slots holding "A" and nothing gives 1.
        /// </summary>
        public int FindFirstWrongAnswerIndex()
        {
            int wrongIndex = INVALID_CHOICE_INDEX;
            int answerLength = m_CurrentQuestion.Answer.Length;
            for (int i = 0; i < answerLength; i++)
            {
                string answerCharacter = m_CurrentQuestion.Answer.Substring(i, 1);
                int choiceIndex = m_SelectedChoiceIndexList[i];
                if (choiceIndex == INVALID_CHOICE_INDEX || answerCharacter != m_OfferedChoiceList[choiceIndex])
                {
                    wrongIndex = i;
                    break;
                }
            }
            return wrongIndex;
        }

        /// <summary>
        /// Lists every answer position whose character equals the given offered choice, restarting
        /// the search one past each hit. Example: answer "ABA" and choice "A" yield [0, 2].
        /// </summary>
        public List<int> FindCorrectAnswerIndexByChoiceID(int choiceID)
        {
            string choice = GetChoiceByIndex(choiceID);
            string answer = m_CurrentQuestion.Answer;
            List<int> indexList = new List<int>();
            int foundIndex = 0;
            int startIndex = 0;
            while (foundIndex != -1)
            {
                foundIndex = answer.IndexOf(choice, startIndex);
                if (foundIndex != -1)
                {
                    indexList.Add(foundIndex);
                    startIndex = foundIndex + 1;
                }
            }
            return indexList;
        }

        /// <summary>
        /// Like IsCorrectChoiceByIndex but without the range check, so index must be a valid slot.
        /// </summary>
        public bool IsPickedChoiceCorrectByIndex(int index)
        {
            string pickedChoice = GetChoiceByIndex(m_SelectedChoiceIndexList[index]);
            if (!m_CurrentQuestion.Answer[index].ToString().Equals(pickedChoice))
            {
                return false;
            }
            return true;
        }

        public bool IsEmptySlot(int index)
        {
            if (m_SelectedChoiceIndexList[index] == INVALID_CHOICE_INDEX)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rejects a choice already in a slot or removed, otherwise puts it in the leftmost empty
        /// slot and returns that slot; -1 means rejected or full. Example: slots [2,-1,-1] and
        /// choice 5 give slot 1 and slots [2,5,-1].
        /// </summary>
        public int PickChoice(int selectedChoiceIndex)
        {
            int slotIndex = INVALID_CHOICE_INDEX;
            if (m_SelectedChoiceIndexList.Contains(selectedChoiceIndex) || m_RemovedWrongChoiceList.Contains(selectedChoiceIndex))
            {
                slotIndex = INVALID_CHOICE_INDEX;
                DebugUtils.Log("Choice is picked already.");
            }
            else
            {
                int emptySlotIndex = m_SelectedChoiceIndexList.IndexOf(INVALID_CHOICE_INDEX);
                if (emptySlotIndex == INVALID_CHOICE_INDEX)
                {
                    slotIndex = INVALID_CHOICE_INDEX;
                }
                else
                {
                    m_SelectedChoiceIndexList[emptySlotIndex] = selectedChoiceIndex;
                    slotIndex = emptySlotIndex;
                }
            }
            return slotIndex;
        }

        /// <summary>
        /// Turns slot indexes into their characters, writing the empty string for empty slots.
        /// </summary>
        private List<string> GetPlayerAnswerInStringList(List<int> indexList, List<string> characterList)
        {
            List<string> playerAnswer = new List<string>(indexList.Count);
            int count = indexList.Count;
            for (int i = 0; i < count; i++)
            {
                int characterIndex = indexList[i];
                string character = characterIndex != INVALID_CHOICE_INDEX ? characterList[characterIndex] : string.Empty;
                playerAnswer.Add(character);
            }
            return playerAnswer;
        }

        /// <summary>
        /// Frees a slot and returns the character it held; an empty slot or an index past the end
        /// returns the empty string and changes nothing.
        /// </summary>
        public string RemovePickedChoice(int listIndex)
        {
            string removedChoice = string.Empty;
            if (listIndex < m_SelectedChoiceIndexList.Count)
            {
                int choiceIndex = m_SelectedChoiceIndexList[listIndex];
                if (choiceIndex != INVALID_CHOICE_INDEX)
                {
                    removedChoice = m_OfferedChoiceList[choiceIndex];
                    m_SelectedChoiceIndexList[listIndex] = INVALID_CHOICE_INDEX;
                }
            }
            return removedChoice;
        }

        public int CurrentLevelID
        {
            get
            {
                return m_CurrentLevelID;
            }
            set
            {
                m_CurrentLevelID = value;
            }
        }

        public int CurrentStageID
        {
            get
            {
                return m_CurrentStageID;
            }
            set
            {
                m_CurrentStageID = value;
            }
        }

        public Question CurrentQuestion
        {
            get
            {
                return m_CurrentQuestion;
            }
            set
            {
                m_CurrentQuestion = value;
            }
        }

        /// <summary>
        /// IDs other than these three, including the coin packs, leave the result at -1, as does
        /// ITEM_SKIP itself since SkipQuestion returns -1.
        /// </summary>
        public int UseItem(int itemID)
        {
            int result = INVALID_CHOICE_INDEX;
            switch (itemID)
            {
                case Constants.ITEM_AUTO_FILL_IN:
                    result = AutoFillin();
                    break;
                case Constants.ITEM_REMOVE_WRONG_CHOICE:
                    result = RemoveWrongChoice();
                    break;
                case Constants.ITEM_SKIP:
                    result = SkipQuestion();
                    break;
            }
            return result;
        }

        /// <summary>
        /// Finds the first slot, left to right, that is not already right, and returns the index of
        /// an offered choice with the needed character without placing it. Indexes already sitting
        /// in a correct slot are passed over, so duplicates work: answer "AA", offered "AXA", slots
        /// [0,-1] gives 2, not 0. Returns -1 when every slot is right or nothing matches.
        /// </summary>
        public int AutoFillin()
        {
            int choiceIndex = INVALID_CHOICE_INDEX;
            int slotCount = m_SelectedChoiceIndexList.Count;
            for (int i = 0; i < slotCount; i++)
            {
                string answerCharacter = m_CurrentQuestion.Answer.Substring(i, 1);
                int selectedIndex = m_SelectedChoiceIndexList[i];
                string selectedCharacter = string.Empty;
                if (selectedIndex >= 0)
                {
                    selectedCharacter = m_OfferedChoiceList[selectedIndex];
                }
                if (answerCharacter == selectedCharacter)
                {
                    continue;
                }
                choiceIndex = m_OfferedChoiceList.IndexOf(answerCharacter);
                // A choice in no slot gives IndexOf -1, which IsCorrectChoiceByIndex rejects, so
                // it is taken at once; removed choices never match because their characters are
                // absent from the answer.
                while (choiceIndex != INVALID_CHOICE_INDEX && IsCorrectChoiceByIndex(m_SelectedChoiceIndexList.IndexOf(choiceIndex)))
                {
                    choiceIndex = m_OfferedChoiceList.IndexOf(answerCharacter, choiceIndex + 1);
                }
                break;
            }
            return choiceIndex;
        }

        /// <summary>
        /// Candidates are offered choices not yet removed whose character appears nowhere in the
        /// answer; one is picked at random and recorded, and -1 means none remain. A removed choice
        /// already in a slot stays there. Example: answer "CAT" on an ENGLISH question first leaves
        /// 23 candidates.
        /// </summary>
        public int RemoveWrongChoice()
        {
            int removedIndex = INVALID_CHOICE_INDEX;
            List<int> wrongChoiceList = new List<int>();
            int choiceCount = m_OfferedChoiceList.Count;
            for (int i = 0; i < choiceCount; i++)
            {
                if (m_RemovedWrongChoiceList.Contains(i))
                {
                    continue;
                }
                string choice = m_OfferedChoiceList[i];
                if (m_CurrentQuestion.Answer.Contains(choice))
                {
                    continue;
                }
                wrongChoiceList.Add(i);
            }

            if (wrongChoiceList.Count > 0)
            {
                // Random.Range with int arguments excludes the upper bound, so every candidate
                // index is reachable.
                removedIndex = wrongChoiceList[UnityEngine.Random.Range(0, wrongChoiceList.Count)];
                m_RemovedWrongChoiceList.Add(removedIndex);
            }
            return removedIndex;
        }

        public int SkipQuestion()
        {
            return INVALID_CHOICE_INDEX;
        }
    }
}
