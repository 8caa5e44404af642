/*
 * Moves its Rigidbody2D straight down by FallingSpeed on each physics step while isFall is set.
 * Other components, such as Accelerate, change the speed from outside.
 */
using UnityEngine;


namespace duet.core.obstacle
{
    public class Fall : MonoBehaviour
    {
        private Rigidbody2D rb;

        public bool isFall = true;

        [SerializeField]
        private float fallSpeed;

        public float FallingSpeed
        {
            get
            {
                return fallSpeed;
            }
            set
            {
                this.fallSpeed = value;
            }
        }

        void Start()
        {
            rb = GetComponent<Rigidbody2D>();
            rb.interpolation = RigidbodyInterpolation2D.Interpolate;
        }

        void FixedUpdate()
        {
            if (isFall)
            {
                ActionFall();
            }
        }

        public void ActionFall()
        {
            Vector3 nextPos = rb.transform.position;
            // Inside FixedUpdate, Time.deltaTime is the fixed step, so a speed of 5 with a 0.02 s
            // step moves 0.1 units per step.
            nextPos.y -= fallSpeed * Time.deltaTime;

            rb.MovePosition(nextPos);
        }


    }
}
