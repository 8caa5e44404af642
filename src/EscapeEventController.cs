/*
 * Polls the Escape key every frame and raises OnEscapeEvent on the frame it goes down, only when
 * something has subscribed.
 */
using UnityEngine;

public class EscapeEventController : MonoBehaviour
{

    public delegate void EscapeEvent();
    public event EscapeEvent OnEscapeEvent;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && OnEscapeEvent != null)
        {
            OnEscapeEvent();
        }
    }
}
