// Stand-in for the Unity engine's audio (UnityEngine): clips and sources hold their values and print what they play; nothing sounds.
using System;

namespace UnityEngine
{
    public class AudioClip : Object {}

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("AudioSource.Play: " + gameObject.name);
        }

        public void Stop()
        {
            isPlaying = false;
            Console.WriteLine("AudioSource.Stop: " + gameObject.name);
        }

        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("AudioSource.PlayOneShot: " + gameObject.name + " " + (clip != null ? clip.name : "null"));
        }
    }
}
