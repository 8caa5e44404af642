using duet.core;
using duet.misc;
using duet.util.pool;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

namespace duet.core.obstacle {

  /// <summary>
  /// Pooled falling obstacle. FixedUpdate advances a target position p1 each physics step, and
  /// Update draws the transform between p0 and p1 so motion stays smooth between steps.
  /// </summary>
  public class ObstacleController : MonoBehaviour, IPoolable {

    // constant for g
    public const float FACTOR_STANDARD = 1f;
    /// <summary>
    /// Factor passed to UpdateAcceleration; a larger factor gives a larger share of maxG to the
    /// acceleration coefficient.
    /// </summary>
    public const float FACTOR_SLOW_START = 2f;
    public const float FACTOR_VERY_SLOW_START = 4f;

    // const for shift value
    public const int XSHIFT_DIRECTION_LEFT = -1;
    /// <summary>
    /// Multiplies vx, so an obstacle moves right while shiftXDirection is 1 and left while it is
    /// -1.
    /// </summary>
    public const int XSHIFT_DIRECTION_RIGHT = 1;

    // const for rotation
    public const int ANTI_CLOCK_WISE = 1;
    /// <summary>
    /// Sign applied to r in UpdateRotaion; Unity treats a positive z rotation as anti-clockwise.
    /// </summary>
    public const int CLOCK_WISE = -1;

    // every types of obstacles
    /// <summary>
    /// the tag of this obstacle,blade,Blade&MusicalNote,ring
    /// </summary>
    public string obstacleTag;

    // used for moving
    public Rigidbody2D rb;

    /// <summary>
    /// sprite color of this obstacle, only assign in OnSpawn()
    /// </summary>
    public Color spriteColor;
    // the information of this obstacle, only assign in OnSpawn() method
    public ObstacleInformation obstacleInfo;


    // all kind of particles that attached in this obstacle
    /// <summary>
    /// the main particle of this obstacle
    /// </summary>
    public ParticleSystem MovingParticle;
    /// <summary>
    /// the straight particle of this obstacle
    /// </summary>
    public TrailRenderer StraightParticle;// middle
    /// <summary>
    /// sort the sprite order with particle system
    /// </summary>
    public SortingGroup sortingGroup;
    /// <summary>
    /// the mask of sprite mask
    /// </summary>
    public SpriteMask spriteMask;

    // Interface IPoolable
    private bool isFree;
    /// <summary>
    /// Passed on to the history record when the obstacle is freed.
    /// </summary>
    public float spawnDistanceY;
    /// <summary>
    /// Subtracted from the start delays in StartShiftX and StartAcceleration.
    /// </summary>
    public float timeCorrection;


    //#####################################################
    // acceleration
    [SerializeField]
    float g;
    /// <summary>
    /// the gravity
    /// </summary>
    public float Gravity {
      get { return g; }
      set { g = value; }
    }

    /// <summary>
    /// SerializeField on an auto-property targets the property, not its backing field, so these
    /// values are not saved by the inspector.
    /// </summary>
    [SerializeField]
    public float MaxGravity { get; set; }
    [SerializeField]
    public float MinGravity { get; set; }
    [SerializeField]
    public bool IsAccelerate { get; set; }
    public float AccelerationFactor { get; set; }
    [SerializeField]
    public bool IsDeccelerate { get; set; }

    // shift x
    public const string crStartShiftX = "StartShiftX";
    public const string crShiftBreakX = "ShiftBreakX";

    public bool isShiftX;
    public float vx;
    /// <summary>
    /// Distance the obstacle falls before the X shift begins; the wait is startGapy / g seconds.
    /// </summary>
    public float startGapy;

    /// <summary>
    /// Set by SetShiftXBound; the direction flips once transform.position.x passes either bound.
    /// </summary>
    private float minShiftX;
    private float maxShiftX;
    private int shiftXDirection;

    private bool startShifting;

    //#####################################################
    // acceleration start
    [SerializeField]
    public float startY;
    /// <summary>
    /// stopY is never read here.
    /// </summary>
    public float stopY;
    /// <summary>
    /// flag used for start accelration
    /// </summary>
    private bool isStartAcceleration;
    /// <summary>
    /// acceleration of y coordinate
    /// </summary>
    [SerializeField]
    private float ay;
    /// <summary>
    /// <para>acceleration of y coordinate</para>
    /// <para> minimun gravity</para>
    /// </summary>
    [SerializeField]
    private float uy;

    //#####################################################
    // rotation
    [SerializeField] private bool isRotable;
    [SerializeField] private float r;
    [SerializeField] private float rpdy;
    [SerializeField] private int direction;

    public bool isObActive = true;

    // std parameter
    public const float stdGravity = 3.5f;
    public const float stdFrequency = 2.4f;

    // shift z
    public float sy = 9f, sx = 3f, gapy = 2f;
    /// <summary>
    /// Speed along z in units per second; UpdateShiftZ scales it with gravity.
    /// </summary>
    float zFrequency = stdFrequency;

    [SerializeField]
    public bool isShiftZ;
    float maxShiftZ = 0.32f;
    float minShiftZ = -0.32f;
    bool isCloser;

    // seperation
    public SeperateData seperateData;

    /// <summary>
    /// p0 and p1 are the positions before and after the latest physics step. Update interpolates
    /// between them.
    /// </summary>
    Vector3 p0 = Vector3.zero;
    Vector3 p1 = Vector3.zero;

    private void Start() {
      // Interpolation is kept on, although the shown code positions the obstacle through the
      // transform.
      rb.interpolation = RigidbodyInterpolation2D.Interpolate; // alway use interpolate
      vanish = GetComponent<Vanish>();
    }

    private void OnEnable() {
      // Stops coroutines left over from the previous pooled use so that re-enabling does not run
      // them twice.
      StopCoroutine("StartAcceleration");
      StopCoroutine("StartDecceleration");

      isFree = false;

      // IsAccelerate and isShiftX must already be set before the object is activated, because the
      // coroutines start only here.
      if (IsAccelerate) {
        StartCoroutine("StartAcceleration");
      }

      if (isShiftX) {
        StartCoroutine(crStartShiftX);
      }

    }

    /// <summary>
    /// Time.time - Time.fixedTime is how far render time has moved past the last fixed step.
    /// Dividing by fixedDeltaTime gives a blend of 0 to 1, so 0.01 s past a 0.02 s step draws
    /// halfway between p0 and p1.
    /// </summary>
    private void Update() {
      // hack to fixed the stuttering

      float elapsedFixed = Time.time - Time.fixedTime;
      float lerpRate = elapsedFixed / Time.fixedDeltaTime;
      transform.position = Vector3.Lerp(p0, p1, lerpRate);
    }

    private void FixedUpdate() {
      if (isObActive) {
        // p0 becomes the old target before p1 moves, keeping the pair one step apart.
        p0.x = p1.x;
        p0.y = p1.y;
        p0.z = p1.z;

        r0 = r1;

        float deltaX = 0, deltaY = 0, deltaZ = 0;

        // shift x
        if (isShiftX && startShifting) {
          // vx already includes fixedDeltaTime and is not scaled by deltaTime again.
          deltaX = ActionShiftX();
        }

        // shift z
        if (isShiftZ) {
          deltaZ = ActionShiftZ();
        }

        // acc
        if (IsAccelerate && isStartAcceleration) {
          // Accelerate runs before deltaY so this step falls with the new g.
          ActionAccelerate();
        }

        // g
        deltaY = -g * Time.deltaTime;

        // rotaioin
        if (isRotable) {
          ActionRotate();
        }

        // Changes are applied only to p1; Update moves the transform toward it over the next
        // frames.
        p1.x += deltaX;
        p1.y += deltaY;
        p1.z += deltaZ;
      }
      
    }

    /// <summary>
    /// Both ends are set to pos, so Update draws no slide from the old position.
    /// </summary>
    public void Teleport(Vector3 pos) {
      p0 = pos;
      p1 = pos;

      transform.position = pos;
    }

    public void Teleport(float x, float y, float z) {
      p0.Set(x, y, z);
      p1.Set(x, y, z);

      transform.position = p0;
    }

    /// <summary>
    /// Keeps the previous target as the start, so the next frames blend into the move.
    /// </summary>
    public void MoveTo(Vector3 pos) {
      p0 = p1;
      p1 = pos;
    }

    public void MoveTo(float x, float y, float z) {
      p0 = p1;

      p1 = new Vector3(x, y, z);

    }

    public float RotaionPerDistance {
      get { return rpdy; }
      private set { }
    }

    public float Rotation {
      get { return r; }
      private set { }
    }

    public int Direction {
      get { return direction; }
      private set { }
    }

    public bool IsRotable {
      get { return isRotable; }
      set { isRotable = value; }
    }

    public void RotateZero() {
      r0 = r1 = 0;

      rb.transform.rotation = Quaternion.identity;
    }

    //#####################################################
    // Rotation
    [System.Obsolete("", true)]
    public void ActionFall(Vector2 p) {
      Vector2 pos = p;
      float deltaY = Gravity * Time.deltaTime;

      pos.y -= deltaY;

      rb.MovePosition(pos);
    }

    /// <summary>
    /// accelerate for y coordinate
    /// </summary>
    public void ActionAccelerate() {
      // g rises linearly each step until it reaches MaxGravity. Then acceleration stops and, if
      // IsDeccelerate is set, g drops straight back to MinGravity.
      g = g + (ay * Time.deltaTime);

      if (g >= MaxGravity) {
        g = MaxGravity;
        isStartAcceleration = false;

        if (IsDeccelerate) {
          StopCoroutine("StartDecceleration");
          StartCoroutine("StartDecceleration");
        }
      }
    }

    public void ActionDeccelerate() {
      g = MinGravity;
    }

    /// <summary>
    /// rotate the object
    /// </summary>
    public void ActionRotate() {
      float deltaRotation = r * Time.deltaTime;

      r0 = 0;
      r1 = deltaRotation;

      // r is in degrees per second. The transform turns directly and is not interpolated.
      transform.Rotate(0, 0, deltaRotation);
    }

    //#####################################################
    // Shift
    /// <summary>
    /// shift the object by given speed
    /// </summary>
    private float ActionShiftX() {
      float deltaX = vx * shiftXDirection;

      // check boundary
      if (transform.position.x >= maxShiftX && shiftXDirection == XSHIFT_DIRECTION_RIGHT) {
        shiftXDirection = XSHIFT_DIRECTION_LEFT;
        StartCoroutine(crShiftBreakX);
      } else if (transform.position.x <= minShiftX && shiftXDirection == XSHIFT_DIRECTION_LEFT) {
        shiftXDirection = XSHIFT_DIRECTION_RIGHT;
        StartCoroutine(crShiftBreakX);
      }

      return deltaX;
    }

    /// <summary>
    /// shift the object by given speed
    /// </summary>
    private float ActionShiftZ() {
      int zDirection;
      if (isCloser) {
        zDirection = -1;

        // The object moves back and forth in z between about -0.32 and 0.32, reversing once it
        // passes a limit.
        if (transform.position.z < minShiftZ) {
          isCloser = false;
        }
      } else {
        zDirection = 1;

        if (transform.position.z > maxShiftZ) {
          isCloser = true;
        }
      }

      return zFrequency * zDirection * Time.deltaTime;
    }

    /// <summary>
    /// initial the ins(G,V)
    /// </summary>
    /// <param name="minG"> minimun g</param>
    /// <param name="maxG"> maximum g</param>
    /// <param name="factor"> the factor that times a half</param>
    public void UpdateAcceleration(float minG, float maxG, float factor, float y0, float y1) {
      g = minG;

      MinGravity = minG;
      MaxGravity = maxG;

      float coeff;

      // coeff = (f²-1)/(2f²): factor 2 gives 0.375, factor 4 gives about 0.469, factor 1 gives
      // 0.5.
      if (factor == 1)
        coeff = 1f / 2f;
      else {
        float f2 = factor * factor;

        coeff = (f2 - 1) / (2 * f2);
      }

      // s is the distance over which acceleration acts. If y1 equals y0 + startY, s is zero and ay
      // becomes infinite.
      float s = (y1 - (y0 + startY));

      ay = coeff * maxG / s;
      uy = minG;
    }

    public void UpdateShiftX(float gravity, float dy, float dx, float startGapY, float gapy, int movement) {
      // initial state
      sy = dy;
      sx = dx;
      this.gapy = gapy;
      startGapy = startGapY;
      shiftXDirection = movement;

      // the V that times a half time t
      float s = (sy - gapy) / 2;

      // V = at = sqrt(2s)
      float v = Mathf.Sqrt(2 * s / gravity);

      vx = v * gravity * Time.fixedDeltaTime;
    }

    public void UpdateRotaion(float gravity, float rpdy, int direction) {
      this.direction = direction;
      this.rpdy = rpdy;

      // The turn rate follows fall speed, so the obstacle rotates rpdy degrees for each unit it
      // falls.
      r = gravity * rpdy * direction;
    }

    public void UpdateShiftZ(float gravity) {
      // Example: gravity 7 gives 2.4 * 7 / 3.5 = 4.8 units per second.
      zFrequency = stdFrequency * gravity / stdGravity;
    }

    public void SetShiftXBound(float min, float max) {
      minShiftX = min;
      maxShiftX = max;
    }

    IEnumerator StartShiftX() {
      // This is the time taken to fall startGapy at speed g. A g of zero makes the wait infinite.
      yield return new WaitForSeconds(startGapy / g - timeCorrection);

      startShifting = true;

      yield break;
    }

    IEnumerator ShiftBreakX() {
      startShifting = false;
      // Adding 0.1 to gapy lengthens the pause slightly past gapy.
      yield return new WaitForSeconds((gapy + 0.1f) / g);

      startShifting = true;

      yield break;
    }

    #region Acceleration

    IEnumerator StartAcceleration() {
      // uy is the minimum gravity, so the wait is the time taken to fall startY before
      // acceleration starts.
      yield return new WaitForSeconds(startY / uy - timeCorrection);

      isStartAcceleration = true;

      yield break;
    }

    IEnumerator StartDecceleration() {
      ActionDeccelerate();

      yield break;
    }
    #endregion

    /// <summary>
    /// isFree guards against a double free, which would add the object to the pool twice.
    /// </summary>
    public void Free() {
      if (!isFree) {
        isFree = true;

        // free properties
        IsAccelerate = false;
        IsDeccelerate = false;
        IsRotable = false;

        vanish.isVanish = false;

        // free player
        StraightParticle.Clear();
        sortingGroup.sortingOrder = 0;
        spriteMask.enabled = false;

        // clear hitSplatters
        ClearHitSplatters();

        // Kept for the history record: HistoryController divides by it when spacing a replay.
        float freedGravity = g;
        g = 0;
        ay = 0;
        uy = 0;

        MinGravity = 0;
        MaxGravity = 0;

        gameObject.SetActive(false);

        // history
        if (GetComponent<RecordHistory>().isRecord) {
          HistoryController.GetInstance().AddHistory(obstacleTag, GetComponent<RecordHistory>().GetPointsInTime(), freedGravity, spawnDistanceY);
          GetComponent<RecordHistory>().Free();
        }

        ObjectPooler.GetInstance().Add(obstacleTag, gameObject);
      }
    }

    public bool IsFree() {
      return isFree;
    }


    // hit splatters on window
    public List<GameObject> hitSplatters = new List<GameObject>();
    public SpriteRenderer spriteRender;
    /// <summary>
    /// add player's splatter to this obstacle
    /// </summary>
    /// <param name="splatter">splatter</param>
    /// <param name="localX">player's x-coordinate relative to this obstacle</param>
    /// <param name="localY">player's y-coordinate relative to this obstacle, not used yet</param>
    public void AddHitSplatter(GameObject splatter, float localX, float localY) {
      // Parenting the splatter makes it move with the obstacle until ClearHitSplatters frees it.
      splatter.transform.SetParent(transform);
      splatter.transform.localPosition = new Vector3(localX, 0, 0);
      splatter.SetActive(true);

      hitSplatters.Add(splatter);
    }

    public void ClearHitSplatters() {
      // Each splatter is freed before the list is cleared, so none stays attached after pooling.
      for (int i = hitSplatters.Count - 1; i >= 0; i--) {
        hitSplatters[i].GetComponent<Splatter>().Free();
      }

      hitSplatters.Clear();
    }

    public Vanish vanish;

    float r0;
    float r1;

  }

}
