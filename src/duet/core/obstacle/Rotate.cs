/*
 * Spins a Rigidbody2D's transform about the z axis every frame while isRotable is set, at r
 * degrees per second. ChangeGravity derives r from the rotation-per-distance and gravity values.
 * The body is fetched in Start, which Unity runs before the first Update.
 */
using UnityEngine;

namespace duet.core.obstacle
{
    public class Rotate : MonoBehaviour
    {
        // const for rotation
        public const int ANTI_CLOCK_WISE = 1;
        public const int CLOCK_WISE = -1;

        private Rigidbody2D rb;

        [SerializeField]
        private bool isRotable;
        [SerializeField]
        private float r;
        /// <summary>
        /// r is derived: ChangeGravity sets it to rpdy × g, so 30 × 3.5 gives 105 degrees per
        /// second.
        /// </summary>
        [SerializeField]
        private float rpdy;
        [SerializeField]
        private float g;
        [SerializeField]
        private int direction;

        // Use this for initialization
        void Start()
        {
            // getting the component
            rb = GetComponent<Rigidbody2D>();
        }

        // Update is called once per frame
        void Update()
        {
            if (isRotable)
            {
                ActionRotate(rb, direction);
            }
        }

        public int Direction
        {
            get { return direction; }
            private set { }
        }

        public bool IsRotable
        {
            get { return isRotable; }
            set { isRotable = value; }
        }

        public float Rotation
        {
            get { return r; }
            private set { }
        }

        public float RotationPerDistance {
            private set { rpdy = value; }
            get { return rpdy; }
        }

        public float Gravity
        {
            get { return g; }
            private set { g = value; }
        }

        [System.Obsolete("Use Update(float, float) instead")]
        public void ChangeGravity(float gravity)
        {
            g = gravity;

            r = rpdy * g;
        }

        //#####################################################
        // Rotation
        //#####################################################

        /// <summary>
        /// rotate the object
        /// </summary>
        /// <param name="rb"></param>
        /// <param name="movement"></param>
        public void ActionRotate(Rigidbody2D rb, int movement)
        {
            // At r = 105 and 0.02 s per frame this turns 2.1 degrees, and the sign of r sets the
            // direction.
            float deltaRotation = r * Time.deltaTime;

            // Rotates the transform of the body passed in, which need not belong to this object.
            rb.transform.Rotate(Vector3.forward * deltaRotation);
        }
    }
}
