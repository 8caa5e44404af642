/*
 * Controls the rotating pair of balls. While the player is alive and in manual mode, Update spins
 * the body by Rotation degrees per second in the direction read from touch or keyboard, and both
 * property setters keep Rotation equal to Gravity × RotationPerDistance. After a death, setting
 * the restore flag eases the body back to its start rotation, then a half-turn coroutine returns
 * control. Death and revival toggle the balls' colliders and Animator parameters.
 */
using System.Collections;
using UnityEngine;

public class PlayerController : MonoBehaviour {
  public GameObject[] balls;
  public Color[] ballColors;

  PlayerEventController eventController;

  #region  // register data
  /// <summary>
  /// r is derived: the Gravity and RotationPerDistance setters each recompute it as g × rpdy.
  /// </summary>
  [SerializeField] private float r;
  [SerializeField] private float rpdy;
  [SerializeField] private float g;
  #endregion

  Rigidbody2D rb;
  Animator anim;
  Quaternion originalRotation;
  bool isRestoreRotation;
  bool isManual;

  private void Awake() {
    // initialize ref.
    eventController = GetComponent<PlayerEventController>();
    rb = GetComponent<Rigidbody2D>();
    anim = GetComponent<Animator>();
  }

  // Use this for initialization
  void Start() {
    // set to false when restart
    IsDead = false;
    originalRotation = rb.transform.rotation;
    isRestoreRotation = false;

    IsManualOverrideRequired = false;
  }

  // Update is called once per frame
  void Update() {
    // restore the rotation when the ball falling to the ground
    if (isRestoreRotation) {
      // Restoring takes priority over input, and RestoreRotation also clears manual mode so input
      // stays ignored until Rotate180 ends.
      RestoreRotation();
    } else {
      if (!IsDead) {
        if (IsManual) {
          // control the ball
          Rotate(Rotation);
        }
      }
    }
  }

  public PlayerEventController EventController {
    get {
      return eventController;
    }
  }

  public float Rotation {
    get { return r; }
  }

  public float RotationPerDistance {
    get { return rpdy; }
    set {
      rpdy = value;
      r = g * value;
    }
  }

  public float Gravity {
    get { return g; }
    set {
      g = value;
      r = value * rpdy;
    }
  }

  public bool IsRestoreRotation {
    set { isRestoreRotation = value; }
    get { return isRestoreRotation; }
  }

  public void SetRestoreRotationTrue() {
    isRestoreRotation = true;
  }
  public bool IsDead { get; set; }

  public int DeadPlayerID { get; set; }

  public bool IsManual {
    set { isManual = value; }
    get { return isManual; }
  }

  public bool IsManualOverrideRequired { get; set; }

  public void SetMovementAuto() {
    IsManual = false;
  }

  public void Rotate(float angle) {
    // For a Rotation of 180 at 0.02 s per frame this is 3.6 degrees, signed by the input
    // direction.
    float deltaRotation = angle * Time.deltaTime;

    int movement = GetMovement();

    if (movement == 0) {
      return;
    }

    rb.transform.Rotate(Vector3.forward * deltaRotation * movement);
  }

  public void SetRotation(float rotationPerDy, float gravity) {
    rpdy = rotationPerDy;
    g = gravity;
  }

  public void RestoreRotation() {
    isManual = false;

    rb.transform.rotation = Quaternion.Lerp(rb.transform.rotation, originalRotation, Time.deltaTime * 7f);

    // restore flag when the rotation is over
    if (transform.rotation == originalRotation) {
      isRestoreRotation = false;
      StartCoroutine("Rotate180");
    }
  }

  public IEnumerator Rotate180() {
    float from = 0;
    float to = 180;

    // Player 1 turns the other way, and since t grows by 0.025 per frame the half-turn spans 40
    // frames.
    if (DeadPlayerID == 1) {
      to = -180;
    }

    float t = 0;

    while (t < 1) {
      t += 0.025f;
      t = t > 1 ? 1 : t;
      rb.rotation = Mathf.Lerp(from, to, t);

      yield return null;
    }

    IsManual = true;

    yield break;
  }

  private int GetMovement() {
    // mobile input
    if (Input.touchCount > 0) {

      Touch touch = Input.GetTouch(0);
      // Screen.width / 2 is integer division, so a width of 1081 gives 540.
      float half = Screen.width / 2;

      // right side of screen
      if (touch.position.x >= half) {
        // The right half returns -1, a negative turn about z, and the left half gives a positive
        // one.
        return -1;

        // left side of screen
      } else {
        return 1;
      }
    } else { // key input
      int xRaw = (int)Input.GetAxisRaw("Horizontal");
      // Negated so that pressing right (+1) also gives -1, matching the touch mapping.
      return xRaw * (-1);
    }
  }

  public void PlayerDied(int id) {
    IsDead = true;
    DeadPlayerID = id;

    EnableCollision(false);

    // "id" tells the Animator which ball died, and PlayerAlive resets it to -1.
    anim.SetBool("isAlive", false);
    anim.SetInteger("id", id);
  }

  public void PlayerSpawning() {
    anim.SetBool("isSpawning", true);
  }

  public void PlayerAlive() {
    IsDead = false;

    EnableCollision(true);

    anim.SetBool("isAlive", true);
    anim.SetBool("isSpawning", false);
    anim.SetInteger("id", -1);
  }

  public void EnableCollision(bool isEnabled) {
    for (int i = 0; i < balls.Length; i++) {
      balls[i].GetComponent<CircleCollider2D>().enabled = isEnabled;
    }
  }
}
