/*
 * Base for UI components, built on EventDispatcher. It adds helpers to find a child object by
 * path, put an object and all its descendants on one layer, and play a one-shot sound effect when
 * the sound effect setting is on.
 */
using UnityEngine;

using Calnevan.Events;
using Calnevan.Sound;

namespace Calnevan.Ui
{

    public class UIComponent : EventDispatcher
    {
        protected GameObject GetGameObject(string path)
        {
            // Transform.Find gives null for a path that does not exist, and reading gameObject
            // from it then throws.
            return transform.Find(path).gameObject;
        }

        protected void SetLayerRecursively(GameObject target, int layer)
        {
            if (target == null)
            {
                return;
            }

            // Passing true includes inactive descendants, and the list also includes the target
            // itself.
            foreach (Transform child in target.GetComponentsInChildren<Transform>(true))
            {
                child.gameObject.layer = layer;
            }
        }

        protected void PlaySoundEffect(AudioClip clip)
        {
            if (clip == null || !SoundConfiguration.IsSoundEffectEnabled)
            {
                return;
            }

            // Expects an AudioSource on this same object.
            GetComponent<AudioSource>().PlayOneShot(clip);
        }
    }
}
