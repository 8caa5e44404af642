/*
 * Writes a seed for LevelController from the input field: a positive integer typed by the player,
 * otherwise 3537, including when parsing throws.
 */
using UnityEngine;
using UnityEngine.UI;

public class DynamicSeedInput : MonoBehaviour
{
    public InputField input;

    public void SetDynamicEndlessSeed()
    {
        int seed = 3537;
        try
        {
            int typedSeed = int.Parse(input.text);
            Debug.Log("here");
            if(typedSeed > 0)
            {
                seed = typedSeed;
            }
            Debug.Log("seed: " + seed);
        }
        catch(System.Exception)
        {

        }
        LevelController.dynamicSeed = seed;
    }
}
