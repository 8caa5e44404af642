/*
 * Lets other components subscribe to player death and obstacle hits, and each Fire method invokes
 * its event only when a handler is attached.
 */
using UnityEngine;

public class PlayerEventController : MonoBehaviour {
  public delegate void PlayerDied();
  public event PlayerDied onPlayerDided;

  public delegate void PlayerHitObstacle(GameObject o, Vector3 contact, int playerID);
  public event PlayerHitObstacle onPlayerHitObstacle;

  public void FirePlayerDiedEvent() {
    if (onPlayerDided != null) {
      onPlayerDided();
    }
  }

  public void FirePlayerHitObstacle(GameObject o, Vector3 contact, int playerID) {
    if (onPlayerHitObstacle != null) {
      onPlayerHitObstacle(o, contact, playerID);
    }
  }
}
