/*
 * Fades an obstacle's sprite out once its rigidbody drops below vanishAtY, then hides the
 * obstacle's two particle objects. The check runs on every physics step while isVanish is set.
 */
using System.Collections;
using UnityEngine;

namespace duet.core.obstacle
{
    [RequireComponent(typeof(ObstacleController))]
    public class Vanish : MonoBehaviour
    {
        public bool isVanish = false;
        public float vanishAtY;
        public float vanishRate;
        public ObstacleController obController;
        public SpriteRenderer spriteRenderer;

        private void FixedUpdate()
        {
            ActionVanish();
        }

        public void ActionVanish()
        {
            if (isVanish)
            {
                if (obController.rb.position.y < vanishAtY)
                {
                    if (spriteRenderer.color.a != 0)
                    {
                        StartCoroutine("FadeOut");
                    }
                }
            }
        }

        IEnumerator FadeOut()
        {
            // Cleared first so that later physics steps don't start a second fade.
            isVanish = false;

            Color c = spriteRenderer.color;

            while (spriteRenderer.color.a > 0)
            {
                // Alpha falls by vanishRate each frame, so a rate of 0.1 starting from 1 takes
                // about ten frames. Alpha can go below zero, which is why it is reset to 0 after
                // the loop.
                c.a -= vanishRate;
                spriteRenderer.color = c;

                yield return null;
            }

            c.a = 0;
            spriteRenderer.color = c;

            obController.MovingParticle.gameObject.SetActive(false);
            obController.StraightParticle.gameObject.SetActive(false);

            yield break;
        }
    }
}
