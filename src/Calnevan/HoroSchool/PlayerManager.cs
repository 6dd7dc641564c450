/*
 * Holds the player's progress in one lazily created instance and is the single place the game
 * changes it. The constructor loads the progress from PlayerPrefs, or starts a fresh one when
 * nothing was saved. Level, stage, coin and completed-stage changes go through SaveProgress, which
 * raises the revision and saves through the current storage method; a storage method set later
 * only affects those later saves. Coin changes and whole-progress replacement raise event id 1
 * through EventHub. The time of the last shared bonus is kept apart from the progress, as its own
 * PlayerPrefs entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Calnevan.Events;
using Calnevan.HoroSchool.Progress;

namespace Calnevan.HoroSchool
{

    public class PlayerManager
    {
        /// <summary>
        /// Same value as EventConfigurations.OnCoinChanged, so listeners registered with that
        /// constant receive this event.
        /// </summary>
        private const int EVENT_COIN_CHANGE = 1;

        /// <summary>
        /// The PlayerPrefs entry holds the DateTime as its tick count written as a decimal string.
        /// </summary>
        private const string KEY_LAST_SHARED_BONUS_DATE_TIME = "lastSharedBonusDateTime";

        private static PlayerManager s_Instance;

        private ProgressStorageMethod m_StorageMethod;
        private PlayerProgress m_Progress;

        /// <summary>
        /// Always starts with local storage. Load gives null when no revision above 0 was saved,
        /// and then the player starts at level 1, stage 1, 0 coins and revision 1.
        /// </summary>
        public PlayerManager()
        {
            m_StorageMethod = new LocalProgressStorageMethod();
            m_Progress = m_StorageMethod.Load();

            if (m_Progress == null)
            {
                m_Progress = new PlayerProgress();
            }
        }

        public static PlayerManager GetInstance()
        {
            if (s_Instance == null)
            {
                s_Instance = new PlayerManager();
            }

            return s_Instance;
        }

        /// <summary>
        /// A null method is ignored and the previous one stays in use.
        /// </summary>
        public void SetStorageMethod(ProgressStorageMethod method)
        {
            if (method != null)
            {
                m_StorageMethod = method;
            }
        }

        public int GetRevision()
        {
            return m_Progress.Revision;
        }

        public PlayerProgress progress
        {
            get { return m_Progress; }
            // Saving through a new local storage method instead of m_StorageMethod keeps a
            // replaced progress off the cloud path even when a CloudProgressStorageMethod is set.
            // The coin event is raised on every replacement, whether or not the coin count
            // differs.
            set
            {
                if (value != null)
                {
                    // a downloaded progress keeps its revision, and is only kept locally
                    m_Progress = value;
                    new LocalProgressStorageMethod().Save(m_Progress);
                    EventHub.DispatchEvent(this, EVENT_COIN_CHANGE, EventArgs.Empty);
                }
            }
        }

        public int CurrentLevelID
        {
            get { return m_Progress.LevelID; }
            set
            {
                // The equality check skips the revision bump and save when the value does not
                // change; stage and coin follow the same pattern.
                if (m_Progress.LevelID != value)
                {
                    m_Progress.LevelID = value;
                    SaveProgress();
                }
            }
        }

        public int CurrentStageID
        {
            get { return m_Progress.StageID; }
            set
            {
                if (m_Progress.StageID != value)
                {
                    m_Progress.StageID = value;
                    SaveProgress();
                }
            }
        }

        public int Coin
        {
            get { return m_Progress.Coin; }
            set
            {
                if (m_Progress.Coin != value)
                {
                    m_Progress.Coin = value;
                    SaveProgress();
                    EventHub.DispatchEvent(this, EVENT_COIN_CHANGE, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Returns the live list, so changes made to it directly get no revision bump, no save and
        /// no duplicate check.
        /// </summary>
        public List<int> CompletedStages
        {
            get { return m_Progress.CompletedStages; }
        }

        public void AddCompletedStage(int stageID)
        {
            // This check is needed even though PlayerProgress drops duplicates itself: without it,
            // a repeated id would still raise the revision and save.
            if (!m_Progress.CompletedStages.Contains(stageID))
            {
                m_Progress.AddCompletedStage(stageID);
                SaveProgress();
            }
        }

        public void ClearCompletedStage()
        {
            if (m_Progress.CompletedStages.Count > 0)
            {
                m_Progress.CompletedStages.Clear();
                SaveProgress();
            }
        }

        public DateTime LastSharedBonusDateTime
        {
            // A missing or unparsable entry gives DateTime.MinValue, which reads as a share long
            // past.
            get
            {
                long ticks;
                if (long.TryParse(PlayerPrefs.GetString(KEY_LAST_SHARED_BONUS_DATE_TIME, string.Empty), out ticks))
                {
                    return new DateTime(ticks);
                }

                return DateTime.MinValue;
            }
            set
            {
                // Stored as a string because PlayerPrefs has no 64-bit integer setter. Save writes
                // PlayerPrefs to disk at once.
                PlayerPrefs.SetString(KEY_LAST_SHARED_BONUS_DATE_TIME, value.Ticks.ToString());
                PlayerPrefs.Save();
            }
        }

        private void SaveProgress()
        {
            // The revision is raised before saving, so the stored copy carries the new number; for
            // example, a fresh progress at revision 1 is first saved as 2.
            m_Progress.Revision++;
            m_StorageMethod.Save(m_Progress);
        }
    }
}
