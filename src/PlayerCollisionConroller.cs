/*
 * Turns a 2D collision between this ball and an obstacle-tagged object into the player's death for
 * this ball's id. It also raises an event carrying the contact point relative to the obstacle.
 */
using UnityEngine;

public class PlayerCollisionConroller : MonoBehaviour {

  public PlayerController playerController;
  public int id;

  private void OnCollisionEnter2D(Collision2D other) {
    // getting the collision location
    ContactPoint2D[] contacts = new ContactPoint2D[1];
    // The array has one slot, so only the first contact point is read.
    other.GetContacts(contacts);
    Vector3 location = new Vector3(contacts[0].point.x, contacts[0].point.y, 0);

    // map the splatter into the obstacle's position;
    Vector3 hitOffset = location - other.gameObject.transform.position;
    hitOffset.y += 0.2f;

    if (other.gameObject.CompareTag("Obstacle")) {
      playerController.IsDead = true;
      playerController.PlayerDied(id);

      // trigger the event
      playerController.EventController.FirePlayerHitObstacle(other.transform.gameObject, hitOffset, id);
    }
  }
}
