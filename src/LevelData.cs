using System.Collections.Generic;
using duet.core.obstacle;
using UnityEngine;

public partial class LevelData : MonoBehaviour
{
  /// <summary>
  /// Vertical spacing constants; three-digit names read as hundredths, e.g. dy375 is 3.75,
  /// two-digit names as whole units.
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
  private const float dy450 = 4.5f;
  private const float dy500 = 5f;
  private const float dy600 = 6f;
  private const float dy650 = 6.5f;
  private const float dy7  = 7f;
  private const float dy8  = 8f;
  private const float dy9  = 9f;
  private const float dy10 = 10f;
  private const float dy12 = 12f;
  private const float dy15 = 15f;

  // Use this for initialization
  void Start()
  {
    // Unity calls Start once, before the first frame update.
    Initiate();
  }

  /// <summary>
  /// Public fields are serialized by Unity and editable in the Inspector.
  /// </summary>
  public List<ObstacleGroup> v2ObGroups;
  public List<DynamicObstacleGroup> dynamicGroups;

  public void Initiate()
  {
    InitChapters();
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
    float skewed = Mathf.Pow(random, 2) * (high - low);
    // The result stays within low..high inclusive, because Random.value can return 1.
    return  Mathf.RoundToInt(skewed) + low; 
  }

  private void InitChapters()
  {
    v2ObGroups = BuildChapters();
    dynamicGroups = BuildDynamicGroups();
  }

  /// <summary>
  /// The scripted chapters in play order, built anew on each call; LevelDataV2 takes its chapters
  /// from here too. Each chapter falls at its GroupGravity.
  /// </summary>
  public static List<ObstacleGroup> BuildChapters()
  {
    List<ObstacleGroup> chapters = new List<ObstacleGroup>();

    // Plain falls, one pattern per size.
    ObstacleGroup chapter = new ObstacleGroup();
    chapter.GroupGravity = 3f;
    chapter.AddObstacles(Alternate(Obstacle.Type.small, chapter.GroupGravity));
    chapter.AddObstacles(Alternate(Obstacle.Type.medium, chapter.GroupGravity));
    chapter.AddObstacles(Alternate(Obstacle.Type.large, chapter.GroupGravity));
    chapters.Add(chapter);

    // Tall shapes, then turning shapes.
    chapter = new ObstacleGroup();
    chapter.GroupGravity = 3.5f;
    chapter.AddObstacles(Alternate(Obstacle.Type.tall, chapter.GroupGravity));
    chapter.AddObstacles(Alternate(Obstacle.Type.tallMedium, chapter.GroupGravity));
    chapter.AddObstacles(Spin(chapter.GroupGravity));
    chapters.Add(chapter);

    // Speeding up, with and without slowing down again.
    chapter = new ObstacleGroup();
    chapter.GroupGravity = 4f;
    chapter.AddObstacles(Rush(chapter.GroupGravity));
    chapters.Add(chapter);

    // Sliding sideways.
    chapter = new ObstacleGroup();
    chapter.GroupGravity = 4f;
    chapter.AddObstacles(Sway(chapter.GroupGravity));
    chapters.Add(chapter);

    return chapters;
  }

  /// <summary>
  /// The groups endless play draws from after the chapters. Each starts with a spawn gap, so the
  /// game loop waits before every group.
  /// </summary>
  public static List<DynamicObstacleGroup> BuildDynamicGroups()
  {
    List<DynamicObstacleGroup> groups = new List<DynamicObstacleGroup>();

    // The zigzag may come up to three times in a row.
    DynamicObstacleGroup group = new DynamicObstacleGroup();
    group.GroupGravity = 4.5f;
    group.minRepeat = 0;
    group.maxRepeat = 3;
    group.minSpawnDistanceY = dy300;
    group.AddObstacles(Alternate(Obstacle.Type.small, group.GroupGravity));
    groups.Add(group);

    group = new DynamicObstacleGroup();
    group.GroupGravity = 4.5f;
    group.minRepeat = 0;
    group.maxRepeat = 1;
    group.minSpawnDistanceY = dy400;
    group.AddObstacles(Spin(group.GroupGravity));
    groups.Add(group);

    group = new DynamicObstacleGroup();
    group.GroupGravity = 4.5f;
    group.minRepeat = 0;
    group.maxRepeat = 1;
    group.minSpawnDistanceY = dy400;
    group.AddObstacles(Rush(group.GroupGravity));
    groups.Add(group);

    group = new DynamicObstacleGroup();
    group.GroupGravity = 4.5f;
    group.minRepeat = 0;
    group.maxRepeat = 1;
    group.minSpawnDistanceY = dy400;
    group.AddObstacles(Sway(group.GroupGravity));
    groups.Add(group);

    return groups;
  }

  /// <summary>
  /// Two shapes of one type, left then right.
  /// </summary>
  private static ObstacleGroup Alternate(Obstacle.Type type, float g)
  {
    ObstacleGroup pattern = new ObstacleGroup();
    pattern.AddObstacle(new Obstacle
    {
      type = type,
      position = PositionFactory.v2L,
      g = g,
      spawnDistanceY = dy300,
      indexInGroup = 0
    });
    pattern.AddObstacle(new Obstacle
    {
      type = type,
      position = PositionFactory.v2R,
      g = g,
      spawnDistanceY = dy250,
      indexInGroup = 1
    });
    return pattern;
  }

  /// <summary>
  /// A large bar turning clockwise, then a square turning anticlockwise, both in the middle.
  /// rpdy is degrees turned per unit fallen.
  /// </summary>
  private static ObstacleGroup Spin(float g)
  {
    ObstacleGroup pattern = new ObstacleGroup();
    pattern.AddObstacle(new Obstacle
    {
      type = Obstacle.Type.large,
      position = PositionFactory.v2M,
      g = g,
      spawnDistanceY = dy450,
      isRotate = true,
      rpdy = 30f,
      rotDirection = ObstacleController.CLOCK_WISE,
      indexInGroup = 0
    });
    pattern.AddObstacle(new Obstacle
    {
      type = Obstacle.Type.square,
      position = PositionFactory.v2M,
      g = g,
      spawnDistanceY = dy450,
      isRotate = true,
      rpdy = 30f,
      rotDirection = ObstacleController.ANTI_CLOCK_WISE,
      indexInGroup = 1
    });
    return pattern;
  }

  /// <summary>
  /// Two shapes that speed up from g to twice g once they have fallen accStartY; the second drops
  /// back to g at the top speed. y1 must stay above y0 + accStartY.
  /// </summary>
  private static ObstacleGroup Rush(float g)
  {
    ObstacleGroup pattern = new ObstacleGroup();
    pattern.AddObstacle(new Obstacle
    {
      type = Obstacle.Type.medium,
      position = PositionFactory.v2LM,
      g = g,
      spawnDistanceY = dy400,
      isAccelerate = true,
      accMinG = g,
      accMaxG = 2f * g,
      accFactor = Obstacle.FACTOR_SLOW_START,
      accStartY = dy200,
      y0 = dy000,
      y1 = dy250,
      indexInGroup = 0
    });
    pattern.AddObstacle(new Obstacle
    {
      type = Obstacle.Type.medium,
      position = PositionFactory.v2RM,
      g = g,
      spawnDistanceY = dy500,
      isAccelerate = true,
      isDeccelerate = true,
      accMinG = g,
      accMaxG = 2f * g,
      accFactor = Obstacle.FACTOR_STANDARD,
      accStartY = dy200,
      y0 = dy000,
      y1 = dy250,
      indexInGroup = 1
    });
    return pattern;
  }

  /// <summary>
  /// Two small shapes sliding between the left and right lanes, the first starting rightward from
  /// the left, the second leftward from the right. xShitDiatanceY must stay above xShiftGapY.
  /// </summary>
  private static ObstacleGroup Sway(float g)
  {
    ObstacleGroup pattern = new ObstacleGroup();
    pattern.AddObstacle(new Obstacle
    {
      type = Obstacle.Type.small,
      position = PositionFactory.v2L,
      g = g,
      spawnDistanceY = dy400,
      isXShift = true,
      xShiftMin = PositionFactory.xL,
      xShiftMax = PositionFactory.xR,
      xShitDiatanceY = dy600,
      xShiftDistanceX = PositionFactory.xR - PositionFactory.xL,
      xShiftStartY = dy100,
      xShiftGapY = dy200,
      xShiftDirection = ObstacleController.XSHIFT_DIRECTION_RIGHT,
      indexInGroup = 0
    });
    pattern.AddObstacle(new Obstacle
    {
      type = Obstacle.Type.small,
      position = PositionFactory.v2R,
      g = g,
      spawnDistanceY = dy400,
      isXShift = true,
      xShiftMin = PositionFactory.xL,
      xShiftMax = PositionFactory.xR,
      xShitDiatanceY = dy600,
      xShiftDistanceX = PositionFactory.xR - PositionFactory.xL,
      xShiftStartY = dy100,
      xShiftGapY = dy200,
      xShiftDirection = ObstacleController.XSHIFT_DIRECTION_LEFT,
      indexInGroup = 1
    });
    return pattern;
  }
}
