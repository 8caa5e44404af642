/*
 * Describes one obstacle of a group as plain data: shape type and tag, spawn position and vertical
 * spawn distance, gravity, and settings for rotation, acceleration, sideways shift, vanishing,
 * separating and connecting. The parameterless constructor gives each nested data struct a fresh
 * default value. It also zeroes gravity, spawn distance and the acceleration flags.
 */
using UnityEngine;

namespace duet.core.obstacle
{
    public class Obstacle
    {
        public enum Type
        {
            small, medium, large, square, tall, tallMedium
        }

        /// <summary>
        /// Indexed by the ordinal of Type, so the entries must stay in enum order; tall and
        /// tallMedium share one tag.
        /// </summary>
        public static readonly string[] tags = {"ObstacleSmall",
                                                "ObstacleMedium",
                                                "ObstacleLarge",
                                                "ObstacleSquare",
                                                "ObstacleTall",
                                                "ObstacleTall"};

        public Type type;
        public string tag;
        public Position position;

        public float spawnDistanceY;
        public float g;

        public bool isRotate;
        public float rpdy;
        public int rotDirection;

        public bool isAccelerate;
        public bool isDeccelerate;


        public float accMinG;
        public float accMaxG;
        public float accFactor;
        public float accStartY;
        public float y0;
        public float y1;

        public bool isXShift;

        public float xShiftStartY;
        public float xShiftMin;
        public float xShiftMax;
        public float xShitDiatanceY;
        public float xShiftDistanceX;
        public float xShiftGapY;
        public int xShiftDirection;

        public const float FACTOR_STANDARD = 1.0f;
        public const float FACTOR_SLOW_START = 2.0f;
        public const float FACTOR_VERY_SLOW_START = 4.0f;
        public const float FACTOR_VERY_SLOW_START_2 = 4.0f;

        /// <summary>
        /// These are structs held as fields of a class, so Set calls through them change this
        /// obstacle's own values in place.
        /// </summary>
        public VanishData vanishData;
        public SeperateData seperateData;
        public ConnectData connectData;

        public int indexInGroup;

        public Obstacle()
        {
            vanishData = new VanishData();
            seperateData = new SeperateData();
            connectData = new ConnectData();

            g = 0;
            spawnDistanceY = 0;

            isAccelerate = false;
            isDeccelerate = false;

            indexInGroup = 0;
        }

        public Obstacle(Type t, Position p, float dy, int minDX, int maxDX)
        {
            vanishData = new VanishData();
        }

        public static string GetTag(Type type)
        {
            // Example: Type.square has ordinal 3 and returns "ObstacleSquare".
            return tags[(int)(type)];
        }


    }
}
