using System.Collections.Generic;
using duet.core.obstacle;
using UnityEngine;

public partial class LevelData : MonoBehaviour
{
    public List<ObstacleGroup> v2ObGroups;
    public List<DynamicObstacleGroup> dynamicGroups;

    public void Initiate()
    {
        InitChapers();
    }

    public ObstacleGroup GetChapter(int index)
    {
        return v2ObGroups[index];
    }

    public int GetChapterCount()
    {
        return v2ObGroups.Count;
    }

    public DynamicObstacleGroup GetDynamicObstacleGroup(int index)
    {
        return dynamicGroups[index];
    }

    public int GetDynamicObstacleGroupCount()
    {
        return dynamicGroups.Count;
    }

    public int NonUniformRandom(int low, int high)
    {
        float random = Random.value;
        // Squaring a value in [0, 1] skews it toward 0; e.g. 0.5 gives 0.25, so low 0 and high 10
        // give 2.5, which rounds to 2.
        float non_random = Mathf.Pow(random, 2) * (high - low);
        // The result stays within low..high inclusive, because Random.value can return 1.
        return  Mathf.RoundToInt(non_random) + low; 
    }

}
