/*
 * Shows one of several background particle objects and stores its index in PlayerPrefs, so the
 * choice survives between sessions. Randomize, Next and Prev choose an index and save it. The
 * Show, Hide, Play and Stop methods act on whichever index is saved. particleObjects and
 * backgroundParticles share that index, so their entries must line up.
 */
using UnityEngine;

namespace duet.misc
{
    public class BackgroundParticleController : MonoBehaviour
    {

        private static BackgroundParticleController instance = null;

        public GameObject[] particleObjects;
        public BackgroundParticle[] backgroundParticles;

        private void Awake()
        {
            // The first instance to wake keeps the static slot, and later ones don't replace it.
            if (instance == null)
                instance = this;
        }

        void Start()
        {
            Randomize();
        }

        public static BackgroundParticleController Instance
        {
            get { return instance; }
            private set { }
        }

        private static int current = 0;



        public void Randomize()
        {
            int index = Random.Range(0, particleObjects.Length);
            // Deactivates the index held in the static field, not the saved one. If the random
            // pick equals it, the same object ends up active again.
            particleObjects[current].SetActive(false);
            particleObjects[index].SetActive(true);
            current = index;
            SetCurrent(current);
        }

        public void Next()
        {
            current = GetCurrent();
            current++;
            // Wraps around, so with 3 objects index 2 becomes 0. Only the saved index changes
            // here; no object is shown or hidden.
            current %= particleObjects.Length;
            SetCurrent(current);
        }

        public void Prev()
        {


            current = GetCurrent();
            particleObjects[current].SetActive(false);
            current--;
            // Going below 0 wraps to the last object.
            current = (current < 0) ? particleObjects.Length - 1 : current;
            particleObjects[current].SetActive(true);
            SetCurrent(current);

        }

        public int GetCurrent()
        {
            return PlayerPrefs.GetInt("duet.fx.background.current", 0);
        }


        public void SetCurrent(int value)
        {
            PlayerPrefs.SetInt("duet.fx.background.current", value);
        }

        public void HideCurrent()
        {
            particleObjects[GetCurrent()].SetActive(false);
        }

        public void ShowCurrent()
        {
            Debug.Log("showing particle " + GetCurrent());
            particleObjects[GetCurrent()].SetActive(true);
        }

        public void StopCurrent()
        {
            backgroundParticles[GetCurrent()].Stop();
        }

        public void PlayCurrent()
        {
            Debug.Log("playing particle " + GetCurrent());
            backgroundParticles[GetCurrent()].Play();
        }

        public BackgroundParticle GetCurrentBackgroundParticle()
        {
            return backgroundParticles[GetCurrent()];
        }

    }
}
