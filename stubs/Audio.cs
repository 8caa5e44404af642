// Stand-in for Unity's audio types: keeps state and prints, no sound.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        public int oneShots;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        /// <summary>
        /// Only counts calls; clip and volume are ignored and nothing plays.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volume)
        {
            oneShots++;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object
    {
        public void TransitionTo(float seconds)
        {
            Console.WriteLine("[audio] snapshot " + name + " over " + seconds + "s");
        }
    }
}
