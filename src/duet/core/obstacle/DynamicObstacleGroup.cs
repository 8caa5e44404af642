/*
 * An obstacle group that adds a position-ID range, repeat count bounds and a minimum vertical
 * spawn distance.
 */
namespace duet.core.obstacle
{
    public class DynamicObstacleGroup : ObstacleGroup
    {

        public int firstPositionId = 0;
        public int lastPositionId = 0;
        public int minRepeat;
        public int maxRepeat = 1;
        public float minSpawnDistanceY = 3f;

    }
}
