/*
 * Pre-creates inactive instances of each configured prefab and hands them out by tag from per-tag
 * queues. Start fills the queues from the pools list; Get dequeues a spare or instantiates a new
 * one when the queue is empty, and Add puts objects back. The instance set in Awake is reached
 * through GetInstance, and poolDictionary exists only after Start, so Get, Add or Reset called
 * before then fail.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace duet.util.pool
{
    public class ObjectPooler : MonoBehaviour
    {
        [System.Serializable]
        public class Pool
        {
            public string tag;
            public GameObject prefab;
            public int size;
        }

        //singleton
        protected static ObjectPooler instance = null;
        public List<Pool> pools;
        public Dictionary<string, Queue<GameObject>> poolDictionary;

        void Awake()
        {
            instance = this;
        }

        // Use this for initialization
        void Start()
        {
            this.poolDictionary = new Dictionary<string, Queue<GameObject>>();

            foreach (Pool pool in this.pools)
            {
                Queue<GameObject> objectPool = new Queue<GameObject>();

                for (int i = 0; i < pool.size; i++)
                {
                    GameObject obj = Instantiate(pool.prefab);
                    obj.SetActive(false);
                    objectPool.Enqueue(obj);
                }

                // A duplicate tag in pools makes Dictionary.Add throw, and the remaining pools are
                // not built.
                this.poolDictionary.Add(pool.tag, objectPool);
            }
        }

        /// <summary>
        /// Only objects waiting in the queues are destroyed and replaced, so each configured queue
        /// ends at exactly its size; objects handed out by Get, and queues made only by Add, are
        /// left alone.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < this.pools.Count; i++)
            {
                Queue<GameObject> pool = poolDictionary[this.pools[i].tag];

                while (pool.Count > 0)
                {
                    Destroy(pool.Dequeue());
                }
            }

            for (int i = 0; i < this.pools.Count; i++)
            {
                Queue<GameObject> pool = poolDictionary[this.pools[i].tag];

                for (int n = 0; n < this.pools[i].size; n++)
                {
                    GameObject obj = Instantiate(pools[i].prefab);
                    obj.SetActive(false);
                    pool.Enqueue(obj);
                }
            }
        }

        //singleton implementation
        public static ObjectPooler GetInstance()
        {
            return instance;
        }


        /// <summary>
        /// A returned object goes to the back of its queue, and an unknown tag gets a new queue;
        /// its active state stays as the caller left it.
        /// </summary>
        public void Add(string tag, GameObject obj)
        {
            if (!poolDictionary.ContainsKey(tag))
            {
                this.poolDictionary.Add(tag, new Queue<GameObject>());
            }

            this.poolDictionary[tag].Enqueue(obj);
        }

        public GameObject Get(string tag)
        {
            GameObject newObj = null;

            // A tag with no queue at all throws KeyNotFoundException here.
            if (this.poolDictionary[tag].Count > 0)
            {
                newObj = poolDictionary[tag].Dequeue();
            }
            else
            {
                //no spare object available in pool
                //create new one
                for (int i = 0; i < this.pools.Count; i++)
                {
                    // A tag with no entry in pools, such as one whose queue was made only by Add,
                    // finds no prefab and null is returned.
                    if (this.pools[i].tag.CompareTo(tag) == 0)
                    {
                        newObj = Instantiate(this.pools[i].prefab);
                        break;
                    }
                }
            }

            return newObj;
        }

        //Modify this area to manage the size of pool
        public bool IsOverflow(string tag)
        {
            return this.poolDictionary[tag].Count >=  int.MaxValue;
        }
    }
}
