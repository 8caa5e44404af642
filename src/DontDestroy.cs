/*
 * Keeps the first object carrying this component alive across scene loads and destroys any later
 * copy at once in its Awake, so only one persists.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour {

	private static GameObject instance = null;
	// Use this for initialization
	void Awake ()
	{
        if (DontDestroy.instance == null)
        {
            DontDestroy.instance = this.gameObject;
            DontDestroyOnLoad(this.gameObject); 
        }
        else
        {
            DestroyImmediate(this.gameObject);
        }
    }
}
