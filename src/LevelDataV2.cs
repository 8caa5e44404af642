using System.Collections.Generic;
using duet.core;
using duet.core.obstacle;
using UnityEngine;

public partial class LevelDataV2
{
	/// <summary>
	/// Spacing values for obstacle drops; the name encodes the distance.
	/// </summary>
	private const float dy000 = 0f;

	private const float dy100 = 1f;

	private const float dy150 = 1.5f;

	private const float dy200 = 2f;

	private const float dy250 = 2.5f;

	private const float dy300 = 3f;

	private const float dy350 = 3.5f;

	private const float dy375 = 3.75f;

	private const float dy400 = 4f;

	private const float dy450 = 4f;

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
	/// One entry per level, indexed from zero; the length must stay equal to levelCount, and a zero
	/// means that level uses no obstacle groups.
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

	/// <summary>
	/// Must match the number of entries in groupPerLevel.
	/// </summary>
	private const int levelCount = 12;

	private void Start()
	{
		Initiate();
	}
}
