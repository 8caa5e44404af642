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
  private const float dy450 = 4f;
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
}
