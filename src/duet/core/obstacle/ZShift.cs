using UnityEngine;

namespace duet.core.obstacle
{
    /// <summary>
    /// Empty component.
    /// </summary>
    public class ZShift : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
