/*
 * Splits the obstacle groups that LevelData.BuildChapters returns into twelve levels, in order.
 * Initiate runs on Start and must build the chapters before the levels, because InitLevels reads
 * v2ObGroups.
 */
using System.Collections.Generic;
using duet.core;
using duet.core.obstacle;
using UnityEngine;

public partial class LevelDataV2 : MonoBehaviour
{
	private const float dy000 = 0f;

	private const float dy100 = 1f;

	private const float dy150 = 1.5f;

	private const float dy200 = 2f;

	private const float dy250 = 2.5f;

	private const float dy300 = 3f;

	private const float dy350 = 3.5f;

	private const float dy375 = 3.75f;

	private const float dy400 = 4f;

	private const float dy450 = 4.5f;

	private const float dy500 = 5f;

	private const float dy600 = 6f;

	private const float dy650 = 6.5f;

	private const float dy7 = 7f;

	private const float dy8 = 8f;

	private const float dy9 = 9f;

	private const float dy10 = 10f;

	private const float dy12 = 12f;

	private const float dy15 = 15f;

	/// <summary>
	/// Groups each level takes, consumed in sequence. The first seven levels take 40 in all, and
	/// the last five take none, so they stay empty.
	/// </summary>
	private int[] groupPerLevel = new int[]
	{
		1,
		1,
		3,
		6,
		10,
		9,
		10,
		0,
		0,
		0,
		0,
		0
	};

	public List<ObstacleGroup> v2ObGroups;

	private Level[] v2Levels;

	private const int levelCount = 12;

	private void Start()
	{
		Initiate();
	}

	/// <summary>
	/// The chapters are the ones LevelData plays, built by LevelData.
	/// </summary>
	private void InitChapters()
	{
		v2ObGroups = LevelData.BuildChapters();
	}

	private void InitLevels()
	{
		v2Levels = new Level[levelCount];

		// The index runs across all levels, so each group lands in exactly one level. Once the
		// groups run out, the remaining levels get fewer or none.
		int groupIndex = 0;
		for (int i = 0; i < levelCount; ++i)
		{
			v2Levels[i] = new Level();
			for (int j = 0; j < groupPerLevel[i] &&
					groupIndex < v2ObGroups.Count; ++groupIndex, ++j)
			{
				v2Levels[i].AddGroup(v2ObGroups[groupIndex]);
			}
		}
	}

	public void Initiate()
	{
		InitChapters();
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

	public int NonUniformRandom(int low, int high)
	{
		// Squaring the uniform value skews results toward low. For example, 0.5 squared is 0.25,
		// times (10 - 0) gives 2.5, and RoundToInt gives 2.
		float skewed = Mathf.Pow(Random.value, 2.0f) * (high - low);
		return Mathf.RoundToInt(skewed) + low;
	}

	public int GetLevelCount()
	{
		return levelCount;
	}
}
