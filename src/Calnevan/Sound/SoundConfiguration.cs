/*
 * Keeps the music and sound effect switches as PlayerPrefs ints. Both read as on until a toggle
 * has stored 0. Each toggle flips the current value, saves PlayerPrefs right away and returns the
 * new state.
 */
using UnityEngine;

namespace Calnevan.Sound
{

    public static class SoundConfiguration
    {
        private const string KEY_MUSIC_ENABLED = "music_enabled";
        private const string KEY_SFX_ENABLED = "sfx_enabled";

        public static bool IsMusicEnabled
        {
            // A missing key counts as on, and any non-zero value counts as on.
            get { return PlayerPrefs.GetInt(KEY_MUSIC_ENABLED, 1) != 0; }
        }

        public static bool IsSoundEffectEnabled
        {
            get { return PlayerPrefs.GetInt(KEY_SFX_ENABLED, 1) != 0; }
        }

        public static bool ToggleMusic()
        {
            return Toggle(KEY_MUSIC_ENABLED, IsMusicEnabled);
        }

        public static bool ToggleSoundEffect()
        {
            return Toggle(KEY_SFX_ENABLED, IsSoundEffectEnabled);
        }

        private static bool Toggle(string key, bool current)
        {
            // For example, with music on and no key stored yet, ToggleMusic stores 0 and returns
            // false.
            bool enabled = !current;
            PlayerPrefs.SetInt(key, enabled ? 1 : 0);
            PlayerPrefs.Save();
            return enabled;
        }
    }
}
