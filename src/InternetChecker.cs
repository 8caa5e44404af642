using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InternetChecker : MonoBehaviour
{
    [SerializeField] private string pingAddress = "8.8.8.8";

    public delegate void OnCompleteCheckEvent(bool isAvailable);
    public event OnCompleteCheckEvent onCheckComplete;
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Each check calls back its own callback once, then removes it.
    /// </summary>
    public void StartCheking(float timeout, OnCompleteCheckEvent callback)
    {
        this.onCheckComplete += callback;
        StartCoroutine(this.Check(timeout, callback));
    }

    private IEnumerator Check(float timeout, OnCompleteCheckEvent callback)
    {
        Ping ping = new Ping(pingAddress);
        // The result is read only after the full timeout, even if the ping ends sooner.
        yield return new WaitForSeconds(timeout);
        // The ping time is negative while the target address could not be reached
        this.onCheckComplete -= callback;
        callback(ping.isDone && ping.time >= 0);
        ping.DestroyPing();
        yield break;
    }
}
