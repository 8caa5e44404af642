/*
 * Remembers where each player hit an obstacle and redraws those splatters when an obstacle with
 * the same index, chapter and level appears again. A hit is stored and its splatter is placed
 * right away. OnObstacleSpawn later reapplies every stored hit whose three keys match. Splatters
 * come from SplatterPool, which supplies both the tag list and the objects.
 */
using System.Collections.Generic;

using UnityEngine;
using duet.util.pool;
using duet.core.obstacle;
using duet.core;

namespace duet.misc
{
    public class HitMemoryController : MonoBehaviour
    {
        public Color[] hitColors;
        public SplatterPool splatterPool;
        private List<HitMemory> hitMemories = new List<HitMemory>();

        public void OnHitMemoryGenerated(int playerID,
            ObstacleController controller, float localX, float localY)
        {
            HitMemory mem = new HitMemory();

            // On a rotatable obstacle the local x is mirrored, so a hit at x 0.3 is stored as
            // -0.3.
            if (controller.IsRotable)
            {
                mem.SetLocalPosition(-localX, localY);
            }
            else
            {
                mem.SetLocalPosition(localX, localY);
            }

            mem.index = controller.obstacleInfo.index;
            mem.chapter = controller.obstacleInfo.chapter;
            mem.level = controller.obstacleInfo.level;

            // Indexed by player ID, so hitColors needs an entry for every ID in use.
            mem.color = (playerID == 0) ?
                hitColors[playerID] : hitColors[playerID];
            // The int overload of Random.Range excludes its upper bound, so this is always a valid
            // index into the configured splatter pools.
            mem.splatterIndex = Random.Range(0, splatterPool.GetPoolCount());


            hitMemories.Add(mem);

            AddHitMemory(controller, mem);
        }

        public void OnObstacleSpawn(ObstacleController obController,
                                    int index, int chapter, int level)
        {
            // Every match is applied, so two hits on the same obstacle give two splatters.
            for (int i = 0; i < hitMemories.Count; ++i)
            {
                if (hitMemories[i].index == index)
                {
                    if (hitMemories[i].chapter == chapter)
                    {
                        if (hitMemories[i].level == level)
                        {
                            AddHitMemory(obController, hitMemories[i]);
                        }
                    }

                }
            }
        }

        public void AddHitMemory(ObstacleController obController, HitMemory memory)
        {
            // The memory index becomes the obstacle's sorting order, and the sprite mask is
            // switched on before the splatter is attached.
            obController.sortingGroup.sortingOrder = memory.index;
            obController.spriteMask.enabled = true;

            GameObject hit =
                splatterPool.Get(splatterPool.GetPoolTag(memory.splatterIndex));
            hit.GetComponent<SpriteRenderer>().color = memory.color;

            obController.AddHitSplatter(hit, memory.x, memory.y);
        }

        public void Clear()
        {
            // Only forgets the stored hits; splatters already attached stay where they are.
            hitMemories.Clear();
        }
    }

    [System.Serializable]
    public struct HitMemory
    {
        public float x, y;
        public int index;
        public int chapter;
        public int level;
        public Color color;
        public int splatterIndex;

        public void SetLocalPosition(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public void SetObstacleGroupPosition(int index, int chapter, int level)
        {
            this.index = index;
            this.chapter = chapter;
            this.level = level;
        }
    }
}
