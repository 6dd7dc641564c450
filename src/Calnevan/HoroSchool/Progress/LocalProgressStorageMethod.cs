/*
 * Stores a PlayerProgress as five PlayerPrefs entries and builds it back from them. Level, stage,
 * coin and revision are ints, and the completed stages are one comma-separated string. Load treats
 * the revision entry as the sign that anything was saved.
 */
using System;
using UnityEngine;

namespace Calnevan.HoroSchool.Progress
{

    public class LocalProgressStorageMethod : ProgressStorageMethod
    {
        private const string KEY_LEVEL_ID = "progressLevelID";
        private const string KEY_STAGE_ID = "progressStageID";
        private const string KEY_COIN = "progressCoin";
        private const string KEY_REVISION = "progressRevision";
        private const string KEY_COMPLETED_STAGES = "progressCompletedStages";

        public override void Save(PlayerProgress progress)
        {
            PlayerPrefs.SetInt(KEY_LEVEL_ID, progress.LevelID);
            PlayerPrefs.SetInt(KEY_STAGE_ID, progress.StageID);
            PlayerPrefs.SetInt(KEY_COIN, progress.Coin);
            // For example, completed stages [3, 5, 7] are stored as "3,5,7", and an empty list as
            // "".
            PlayerPrefs.SetString(KEY_COMPLETED_STAGES, string.Join(",", progress.CompletedStages));
            PlayerPrefs.SetInt(KEY_REVISION, progress.Revision);
            PlayerPrefs.Save();
        }

        public override PlayerProgress Load()
        {
            int revision = PlayerPrefs.GetInt(KEY_REVISION, 0);
            // A missing revision reads as 0. Every saved progress has a revision of at least 1,
            // because PlayerProgress starts at 1, so 0 or less means nothing was saved.
            if (revision <= 0)
            {
                return null;
            }

            PlayerProgress progress = new PlayerProgress();
            // These defaults match PlayerProgress's own starting values.
            progress.LevelID = PlayerPrefs.GetInt(KEY_LEVEL_ID, 1);
            progress.StageID = PlayerPrefs.GetInt(KEY_STAGE_ID, 1);
            progress.Coin = PlayerPrefs.GetInt(KEY_COIN, 0);
            progress.Revision = revision;

            string completedStages = PlayerPrefs.GetString(KEY_COMPLETED_STAGES, string.Empty);
            // RemoveEmptyEntries makes an empty string give no stages. An entry that is not a
            // number makes int.Parse throw FormatException, and duplicate ids are dropped by
            // AddCompletedStage.
            foreach (string stageID in completedStages.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                progress.AddCompletedStage(int.Parse(stageID));
            }

            return progress;
        }
    }
}
