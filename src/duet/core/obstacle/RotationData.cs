/*
 * Groups an obstacle's rotate flag, its rpdy value and its rotation direction.
 */
namespace duet.core.obstacle
{
    public struct RotationData
    {
        public bool isRotate;
        public float rpdy;
        public int rotationDirection;

        public void Set(bool isRotate, float rpdy, float rotationDirection)
        {

        }
    }
}
