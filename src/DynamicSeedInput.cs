using UnityEngine;
using UnityEngine.UI;

public class DynamicSeedInput : MonoBehaviour
{
    public InputField input;

    public void SetDynamicEndlessSeed()
    {
        // Default seed, kept when the text is empty, not a whole number, overflows int, or is zero
        // or negative.
        int seed = 3537;
        try
        {
            int num = int.Parse(input.text);
            Debug.Log("here");
            if(num > 0)
            {
                seed = num;
            }
            Debug.Log("seed: " + seed);
        }
        catch(System.Exception)
        {

        }
        LevelController.dynamicSeed = seed;
    }
}
