/*
 * Speeds up a sibling Fall component from a minimum toward a maximum falling speed.
 * UpdateAcceleration derives the per-second increase and the starting speed. OnEnable waits until
 * the obstacle has dropped startY at that starting speed. After that, Update raises
 * Fall.FallingSpeed each frame until MaxGravity is reached, and can then snap back to MinGravity.
 * IsAccelerate must already be true when the component is enabled, or no acceleration starts.
 */
using System.Collections;

using UnityEngine;


namespace duet.core.obstacle
{
    public class Accelerate : MonoBehaviour
    {
        public Fall fall;
        public float MaxGravity
        {
            get;
            set;
        }
        public float MinGravity
        {
            get;
            set;
        }
        public bool IsAccelerate
        {
            get;
            set;
        }

        public float AccelerationFactor
        {
            get;
            set;
        }

        public bool IsDeccelerate
        {
            get;
            set;
        }

        public float startY;
        public float stopY;
        private bool isStartAcceleration;

        [SerializeField]
        private float ay;
        [SerializeField]
        private float uy;

        private void Start()
        {

        }

        private void OnEnable()
        {
            if (IsAccelerate)
            {
                StartCoroutine("StartAcceleration");
            }
        }

        private void Update()
        {
            if (IsAccelerate && isStartAcceleration)
            {
                ActionAccelerate();
            }
        }


        public const float FACTOR_STANDARD = 1.0f;
        public const float FACTOR_SLOW_START = 2.0f;
        public const float FACTOR_VERY_SLOW_START = 4.0f;
        public const float FACTOR_VERY_SLOW_START_2 = 4.0f;

        public void UpdateAcceleration(float minG, float maxG, float factor, float y0, float y1)
        {
            this.MinGravity = minG;
            this.MaxGravity = maxG;

            float coeff;
            // Factor 1 gives coeff 0.5. Otherwise coeff = (k - 1) / (2k), with k the factor
            // squared, so factor 2 gives 3/8 and factor 4 gives 15/32.
            if (factor == FACTOR_STANDARD)
            {
                coeff = 0.5f;
            }
            else
            {
                float k = (factor * factor);
                coeff = (k - 1.0f) / (2.0f * k);
            }

            // The increase is spread over the distance left after the startY delay. Example: maxG
            // 8, factor 2, y0 0, y1 10 and startY 2 give diffY 8 and ay = 0.375 * 8 / 8 = 0.375.
            float diffY = y1 - (y0 + startY);
            this.ay = coeff * maxG / diffY;
            this.uy = minG;
        }

        public void ActionAccelerate()
        {
            fall.FallingSpeed += ay * Time.deltaTime;

            // Acceleration stops on the first frame the speed reaches MaxGravity, so the speed can
            // pass it by up to one frame's increase.
            if (fall.FallingSpeed >= MaxGravity)
            {
                isStartAcceleration = false;
                if (IsDeccelerate)
                {
                    StartCoroutine("StartDecceleration");
                }
            }

        }

        public void ActionDeccelerate()
        {
            fall.FallingSpeed = MinGravity;
        }

        IEnumerator StartAcceleration()
        {
            // Waits the time needed to fall startY at the minimum speed. Example: startY 2, uy 4
            // gives 0.5 s. uy comes from the UpdateAcceleration call.
            yield return new WaitForSeconds(startY / uy);
            isStartAcceleration = true;
        }

        IEnumerator StartDecceleration()
        {
            ActionDeccelerate();
            yield return null;
        }

    }
}
