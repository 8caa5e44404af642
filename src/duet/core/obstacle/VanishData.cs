/*
 * Three settings structs carried by an Obstacle: when and how fast to fade, to separate, and to
 * connect. Each Set call overwrites all of its struct's fields at once.
 */
namespace duet.core.obstacle
{
    public struct VanishData
    {
        public bool isVanish;
        public float vanishAt;
        public float vanishRate;

        public void Set(bool isVanish, float vanishAt, float vanishRate)
        {
            this.isVanish = isVanish;
            this.vanishAt = vanishAt;
            this.vanishRate = vanishRate;
        }

        /// <summary>
        /// Copies another value field by field.
        /// </summary>
        public void Set(VanishData data)
        {
            this.isVanish = data.isVanish;
            this.vanishAt = data.vanishAt;
            this.vanishRate = data.vanishRate;
        }
    }

    public struct SeperateData
    {
        public bool isSeperate;
        public float seperateAt;
        public float seperateTo;
        public float seperateSpeed;
        public bool isComplete;

        /// <summary>
        /// The parameter order is at, speed, to, which differs from the field order. Set also
        /// resets isComplete, so a reused value counts as not yet done.
        /// </summary>
        public void Set(bool isSeperate, float seperateAt, float seperateSpeed, float seperateTo)
        {
            this.isSeperate = isSeperate;
            this.seperateAt = seperateAt;
            this.seperateSpeed = seperateSpeed;
            this.seperateTo = seperateTo;
            isComplete = false;
        }
    }

    public struct ConnectData
    {
        /// <summary>
        /// These fields are private and are written only through Set.
        /// </summary>
        private bool isConnect;
        private float connectAt;
        private float connectSpeed;

        public void Set(bool isConnect, float connectAt, float connectSpeed)
        {
            this.isConnect = isConnect;
            this.connectAt = connectAt;
            this.connectSpeed = connectSpeed;
        }

    }
}
