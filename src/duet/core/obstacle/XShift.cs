using CustomClass;
using System.Collections;
using UnityEngine;


// for resolving the conflicting issue, this class become obsolete
namespace duet.core.obstacle
{
    /// <summary>
    /// Older X shifter. Marking it obsolete with true makes any use of it a compile error.
    /// </summary>
    [System.Obsolete("use obstacle controller instead", true)]
    public class XShift : MonoBehaviour
    {
        // const values
        public const int XSHIFT_DIRECTION_LEFT = -1;
        public const int XSHIFT_DIRECTION_RIGHT = 1;

        public const string crStartShiftX = "StartShiftX";
        public const string crShiftBreakX = "ShiftBreakX";

        public bool isShift;

        public float g;
        public float vx;
        public float startGapy;

        public float sy = 9f, sx = 3f, gapy = 2f;

        float min, max;

        int movement;

        public Rigidbody2D rb;

        private bool startShifting;

        // Use this for initialization
        public void Start()
        {
          
        }

        // Update is called once per frame
        void Update()
        {
            if (isShift && startShifting)
            {
                ShiftX();
            }
        }

        void OnEnable()
        {
            if (isShift)
            {
                StartCoroutine(crStartShiftX);
            }
        }

        public void UpdateShiftX(float gravity, float dy, float dx, float startY, float gapy, int movement)
        {
            // initial state
            g = gravity;
            sy = dy;
            sx = dx;
            this.gapy = gapy;
            startGapy = startY;
            this.movement = movement;

            // the V that times a half time t
            float s = (sy - gapy) / 2;

            // V = at = sqrt(2s)
            float v = Mathf.Sqrt(2 * s / g);

            // vx here is a speed per second because ShiftX multiplies it by deltaTime.
            vx = v * g;
        }

        public float Gravity
        {
            get { return g; }
            private set { g = value; }
        }

        public void SetBound(float min, float max) {
            this.min = min;
            this.max = max;
        }

        /// <summary>
        /// shift the object by given speed
        /// </summary>
        private void ShiftX()
        {
            float deltaX = vx * Time.deltaTime * movement;

            Vector3 pos = transform.position;
            pos.x += deltaX;
            rb.transform.position = pos;

            // check boundary
            if (pos.x >= max)
            {
                movement = XSHIFT_DIRECTION_LEFT;
                StartCoroutine(crShiftBreakX);
            }
            else if (pos.x <= min)
            {
                movement = XSHIFT_DIRECTION_RIGHT;
                StartCoroutine(crShiftBreakX);
            }
        }

        IEnumerator StartShiftX()
        {
            yield return new WaitForSeconds(startGapy / g);

            startShifting = true;

            yield break;
        }

        IEnumerator ShiftBreakX()
        {
            startShifting = false;
            yield return new WaitForSeconds(gapy / g);

            startShifting = true;

            yield break;
        }
    }
}
