using System.Collections.Generic;

using UnityEngine;
using duet.util.path;
using duet.util.storage;
using duet.core.obstacle;
using duet.core;

public partial class LevelDataV2
{
    public List<ObstacleGroup> v2ObGroups;

    private Level[] v2Levels = null;

    private const int levelCount = 12;
    private int[] groupPerLevel;

    /// <summary>
    /// Hands out groups from v2ObGroups in order, groupPerLevel[i] to level i. If groups run out,
    /// later levels stay empty; groups past the last level are left out.
    /// </summary>
    private void InitLevels()
    {
        v2Levels = new Level[levelCount];

        int groupIndex = 0;
        for (int i = 0; i < levelCount; ++i)
        {
            v2Levels[i] = new Level();
            // groupIndex is shared across levels, so each group lands in exactly one level, in
            // list order.
            for (int j = 0; j < groupPerLevel[i] &&
                    groupIndex < v2ObGroups.Count; ++groupIndex, ++j)
            {
                v2Levels[i].AddGroup(v2ObGroups[groupIndex]);
            }
        }
    }

    public void Initiate()
    {
        // Chapters must be built before levels, because InitLevels reads v2ObGroups and
        // groupPerLevel.
        InitChapers();
        InitLevels();
    }

    public Level GetLevel(int level)
    {
        return v2Levels[level];
    }

    public ObstacleGroup GetChapter(int index)
    {
        return v2ObGroups[index];
    }

    public int GetChapterCount()
    {
        return v2ObGroups.Count;
    }

    /// <summary>
    /// Squaring the uniform value skews results toward low. Example: low 2, high 10, Random.value
    /// 0.5 gives 0.25 * 8 = 2, rounded and added to 2 gives 4. Both ends can be returned.
    /// </summary>
    public int NonUniformRandom(int low, int high)
    {
        float f = Random.value;
        float fv = Mathf.Pow(f, 2.0f) * (high - low);
        int x = Mathf.RoundToInt(fv) + low;

        return x;
    }

    public int GetLevelCount()
    {
        return levelCount;
    }
}
