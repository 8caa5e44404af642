/*
 * Holds an ordered list of obstacles together with a group ID and a group gravity. Obstacles are
 * added at the end and read back by index.
 */
using UnityEngine;

namespace duet.core.obstacle
{
    using System.Collections.Generic;

    public class ObstacleGroup
    {

        private List<Obstacle> obs;

        public ObstacleGroup()
        {
            obs = new List<Obstacle>();
        }

        public int GroupID
        {
            get;
            set;
        }

        public float GroupGravity
        {
            get;
            set;
        }

        [System.Obsolete]
        public void AddObstacle(Obstacle.Type type, Position p, float dy)
        {
            Obstacle o = new Obstacle();
            o.type = type;
            o.position = p;
            o.spawnDistanceY = dy;

            obs.Add(o);
        }

        public void AddObstacle(Obstacle o)
        {
            obs.Add(o);
        }

        public void AddObstacles(ObstacleGroup group)
        {
            // Appends the other group's obstacles in their order. The Obstacle objects are shared
            // between the groups, not copied.
            for (int i = 0; i < group.Count; ++i)
            {
                AddObstacle(group.Get(i));
            }
        }

        public Obstacle Get(int index)
        {
            // Throws for an index outside 0..Count-1.
            return obs[index];
        }

        public List<Obstacle> GetList()
        {
            // Returns the internal list itself, so changes made through it alter this group.
            return obs;
        }

        public int Count
        {
            get { return obs.Count; }
            private set { }
        }
    }
}
