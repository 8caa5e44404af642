/*
 * Supplies shared Position instances for each lane at the spawn height START_Y. The x values
 * mirror around 0, and each lane is paired with its Position ID and weight.
 */
using UnityEngine;

namespace duet.core.obstacle
{
    public class PositionFactory
    {
        public const float START_Y = 6f;

        public const float xLL = -1.8f;
        public const float xL = -1.5f;
        public const float xLM = -1f;
        public const float xM = 0f;
        public const float xRM = 1f;
        public const float xR = 1.5f;
        public const float xRR = 1.8f;

        /// <summary>
        /// These are static and readonly, so every caller gets the same object rather than a new
        /// one.
        /// </summary>
        public static readonly Position v2LL = new Position(Position.ID_LL, new Vector2(xLL, START_Y), Position.WEIGHT_X_LL);

        public static readonly Position v2L = new Position(Position.ID_L, new Vector2(xL, START_Y), Position.WEIGHT_X_L);

        /// <summary>
        /// Variants of the L lane: L2 sits at x -1.7 and L3 at x -0.7. Both keep the L weight and
        /// use ID 0, so they match none of the Position ID constants.
        /// </summary>
        public static readonly Position v2L2 = new Position(0, new Vector2(xL - 0.2f, START_Y), Position.WEIGHT_X_L);
        public static readonly Position v2L3 = new Position(0, new Vector2(xL + 0.8f, START_Y), Position.WEIGHT_X_L);


        public static readonly Position v2LM = new Position(Position.ID_LM, new Vector2(xLM, START_Y), Position.WEIGHT_X_LM);

        public static readonly Position v2M = new Position(Position.ID_M, new Vector2(xM, START_Y), Position.WEIGHT_X_M);

        public static readonly Position v2RM = new Position(Position.ID_RM, new Vector2(xRM, START_Y), Position.WEIGHT_X_RM);

        public static readonly Position v2R = new Position(Position.ID_R, new Vector2(xR, START_Y), Position.WEIGHT_X_R);

        /// <summary>
        /// Mirror the left variants at x 1.7 and 0.7, with the R weight and ID 0.
        /// </summary>
        public static readonly Position v2R2 = new Position(0, new Vector2(xR + 0.2f, START_Y), Position.WEIGHT_X_R);
        public static readonly Position v2R3 = new Position(0, new Vector2(xR - 0.8f, START_Y), Position.WEIGHT_X_R);

        public static readonly Position v2RR = new Position(Position.ID_RR, new Vector2(xRR, START_Y), Position.WEIGHT_X_RR);

    }
}
