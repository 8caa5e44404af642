/*
 * Pairs a spawn point with an ID and a horizontal weight. The weight orders the lanes from far
 * left (0) to far right (6).
 */
using UnityEngine;

namespace duet.core.obstacle
{
    public class Position
    {
        /// <summary>
        /// Each ID is a distinct power of two, from 2 to 128.
        /// </summary>
        public const int ID_LL = 2;
        public const int ID_L = 4;
        public const int ID_LM = 8;
        public const int ID_M = 16;
        public const int ID_RM = 32;
        public const int ID_R = 64;
        public const int ID_RR = 128;

        public const int WEIGHT_X_LL = 0;
        public const int WEIGHT_X_L = 1;
        public const int WEIGHT_X_LM = 2;
        public const int WEIGHT_X_M = 3;
        public const int WEIGHT_X_RM = 4;
        public const int WEIGHT_X_R = 5;
        public const int WEIGHT_X_RR = 6;

        public const int MIN_WEIGHT_X = WEIGHT_X_LL;
        public const int MAX_WEIGHT_X = WEIGHT_X_RR;

        protected Vector2 position;
        protected int xWeight;
        protected int id;

        /// <summary>
        /// The default puts the position at the origin with weight R. It and the two-argument
        /// constructor leave id at 0.
        /// </summary>
        public Position()
        {
            position = new Vector2(0, 0);
            xWeight = WEIGHT_X_R;
        }
        public Position(Vector2 p, int w)
        {
            position = p;
            xWeight = w;
        }

        public Position(int id, Vector2 p, int w)
        {
            this.id = id;
            position = p;
            xWeight = w;
        }

        public Vector2 GetPosition()
        {
            return position;
        }

        public int GetWeightX()
        {
            return xWeight;
        }

        /// <summary>
        /// Returns the absolute gap between two lane weights in either order; for example, LL (0)
        /// against R (5) gives 5.
        /// </summary>
        public int GetWeightDifference(Position other)
        {
            int value = this.xWeight - other.GetWeightX();
            value = (value < 0) ? value * -1 : value;
            return value;
        }

        public int GetId()
        {
            return id;
        }
    }
}
