using UnityEngine;

namespace duet.misc
{
    /// <summary>
    /// Plays and stops the particle system on its object.
    /// </summary>
    public class BackgroundParticle : MonoBehaviour
    {
        public void Play()
        {
            GetComponent<ParticleSystem>().Play();
        }

        public void Stop()
        {
            GetComponent<ParticleSystem>().Stop();
        }
    }
}
