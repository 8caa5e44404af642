/*
 * Returns a splatter to SplatterPool under its tag, after detaching it from its parent and
 * deactivating it.
 */
using duet.util.pool;
using UnityEngine;

namespace duet.misc
{
    public class Splatter : MonoBehaviour, IPoolable
    {
        public string SplatterTag;
        public void Free()
        {
            gameObject.transform.SetParent(null);
            gameObject.SetActive(false);
            SplatterPool.GetInstance().Add(SplatterTag, gameObject);
        }
    }
}
