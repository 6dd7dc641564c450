/*
 * Saves progress twice: first to PlayerPrefs through the inherited local method, then through the
 * Facebook manager's SaveProgress. That call's result is only logged. Loading is inherited, so
 * Load reads only the local copy.
 */
using Calnevan.Utils;
using Calnevan.HoroSchool.Social.Facebook;

namespace Calnevan.HoroSchool.Progress
{

    // keeps the progress locally, and also sends it to the cloud (the Facebook progress API)
    public class CloudProgressStorageMethod : LocalProgressStorageMethod
    {
        public override void Save(PlayerProgress progress)
        {
            base.Save(progress);

            // The local write has already happened here, so when no manager is returned the
            // progress is still kept locally.
            FacebookManager facebookManager = FacebookManager.GetInstance();
            if (facebookManager != null)
            {
                facebookManager.SaveProgress(progress, SaveProgressCallbackHandler);
            }
        }

        private void SaveProgressCallbackHandler(int returnCode, string returnMessage)
        {
            DebugUtils.Log("CloudProgressStorageMethod SaveProgress " + returnCode + " " + returnMessage);
        }
    }
}
