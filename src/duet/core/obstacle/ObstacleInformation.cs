/*
 * Identifies a spawned obstacle by type, level, chapter and index, along with its position in its
 * group and its color.
 */
using duet.misc;
using UnityEngine;


namespace duet.core.obstacle
{
    public struct ObstacleInformation
    {
        public Obstacle.Type type;
        public int level;
        public int chapter;
        public int index;
        public int indexInGroup;
        public Color color;

        private ObstacleInformation(Obstacle.Type type, int level, int chapter, int index, Color color)
        {
            this.type = type;
            this.level = level;
            this.chapter = chapter;
            this.index = index;
            this.color = color;
            indexInGroup = 0;
        }

        /// <summary>
        /// Because this is a struct, calling the method on a copy changes only that copy.
        /// </summary>
        public void SetChapterAndIndex(int chapter, int index)
        {
            this.chapter = chapter;
            this.index = index;
        }
    }
}
