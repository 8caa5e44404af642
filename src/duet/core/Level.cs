/*
 * Keeps an ordered list of obstacle groups for one level, read back by position. Inserting at an
 * index shifts the later groups up by one.
 */
using System.Collections.Generic;
namespace duet.core
{

    using duet.core.obstacle;

    public class Level
    {
        private List<ObstacleGroup> groupList;
        public Level()
        {
            groupList = new List<ObstacleGroup>();
        }

        public int ObstacleGroupCount()
        {
            return groupList.Count;
        }
        public void Clear()
        {
            groupList.Clear();
        }
        public void AddGroup(ObstacleGroup group)
        {
            groupList.Add(group);
        }
        public void AddGroup(int index, ObstacleGroup group)
        {
            groupList.Insert(index, group);
        }
        public ObstacleGroup GetGroup(int index)
        {
            // An index outside 0..count-1 throws ArgumentOutOfRangeException.
            return groupList[index];
        }
    }
}
