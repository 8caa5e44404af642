/*
 * Keeps a queue of inactive splatter objects for each tag, filled in Start from the configured
 * pools. Get takes an object from a tag's queue, or instantiates that tag's prefab when the queue
 * is empty. Add returns objects to their queue. HitMemoryController picks tags through
 * GetPoolCount and GetPoolTag, and Splatter.Free calls Add.
 */
using System.Collections.Generic;
using duet.util.pool;
using UnityEngine;


namespace duet.misc
{
    public class SplatterPool : MonoBehaviour
    {

        protected static SplatterPool instance = null;

        [System.Serializable]
        public class Pool
        {
            public string tag;
            public GameObject prefab;
            public int size;
        }

        public List<Pool> pools;

        public Dictionary<string, Queue<GameObject>> poolDictionary;

        private void Awake()
        {
            // Each new instance replaces the shared one, so GetInstance returns the last one to
            // wake.
            instance = this;
        }

        void Start()
        {
            // The dictionary exists only after Start, so Add and Get need Start to have run first.
            poolDictionary = new Dictionary<string, Queue<GameObject>>();
            for (int i = 0; i < pools.Count; ++i)
            {
                Queue<GameObject> objQueue = new Queue<GameObject>();
                for (int j = 0; j < pools[i].size; ++j)
                {
                    GameObject obj = Instantiate(pools[i].prefab);
                    obj.SetActive(false);
                    objQueue.Enqueue(obj);
                }

                poolDictionary.Add(pools[i].tag, objQueue);
            }
        }

        public static SplatterPool GetInstance()
        {
            return instance;
        }

        public void Add(string tag, GameObject obj)
        {
            // An unknown tag gets a new queue, but Get can only create more objects for tags
            // listed in pools.
            if (!poolDictionary.ContainsKey(tag))
            {
                Queue<GameObject> queue = new Queue<GameObject>();
                queue.Enqueue(obj);
                poolDictionary.Add(tag, queue);
            }
            else
            {
                poolDictionary[tag].Enqueue(obj);
            }

        }

        public GameObject Get(string tag)
        {
            GameObject obj = null;
            // A tag with no queue makes the dictionary indexer throw KeyNotFoundException.
            if (poolDictionary[tag].Count > 0)
            {
                obj = poolDictionary[tag].Dequeue();
            }
            else
            {
                // An empty queue falls back to a new instance from the first pool entry with the
                // tag. If no entry matches, the result is null.
                for (int i = 0; i < pools.Count; ++i)
                {
                    if (pools[i].tag.CompareTo(tag) == 0)
                    {
                        obj = Instantiate(pools[i].prefab);
                        break;
                    }
                }
            }

            return obj;
        }

        public bool IsOverflow(string tag)
        {
            return poolDictionary[tag].Count >= int.MaxValue;
        }

        public int GetPoolCount()
        {
            return pools.Count;
        }

        public string GetPoolTag(int index)
        {
            return pools[index].tag;
        }
    }
}
