using System.Collections;
using UnityEngine;

public class PlayerExplosionController : MonoBehaviour {
  public GameObject[] balls;
  public GameObject[] explosion;
  GameObject currentExplosion;

  public void Explode(int id) {
    // currentExplosion is shared, so a second Explode within 3 s overwrites it and the first
    // explosion is never destroyed.
    currentExplosion = Instantiate(explosion[id], balls[id].transform.position, Quaternion.identity);
    currentExplosion.transform.parent = balls[id].transform;

    StartCoroutine("DestroyExplosion");
  }

  // destroy the explosion particle after 3sec
  IEnumerator DestroyExplosion() {
    yield return new WaitForSeconds(3.0f);

    Destroy(currentExplosion);
  }
}
