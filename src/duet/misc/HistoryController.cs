/*
 * Keeps a list of past obstacles and replays them backward. Each item holds the obstacle's pool
 * tag, the time it was added, its recorded path, its gravity and its spawn distance. StartRewind
 * sets a counter to the number of items and runs the Rewind coroutine. That coroutine takes
 * objects from the object pool, newest first, gives each its path and starts its Rewind component.
 * Each finished Rewind calls OnCompleteHandler; when the counter reaches zero the rewind ends. If
 * a listener is attached, time scale is then restored, history is cleared and the completion event
 * is raised.
 */
using System.Collections.Generic;

using UnityEngine;
using duet.core.obstacle;
using duet.util.pool;
using duet.core;

namespace duet.misc
{
    public class HistoryController : MonoBehaviour
    {
        public GameObject temp;
        public struct PointInTime
        {
            public Vector3 position;
            public Quaternion rotation;

            public PointInTime(Vector3 position, Quaternion rotation)
            {
                this.position = position;
                this.rotation = rotation;
            }
        }

        public struct HistoryItem
        {
            public string tag;

            public float time;
            public float spawnDistanceY;
            public float gravity;
            public List<PointInTime> pointsInTime;

            public HistoryItem(string tag,
                              float time,
                                List<PointInTime> pointsInTime,
                            float gravity,
                            float spawnDistanceY)
            {
                this.tag = tag;
                this.pointsInTime = pointsInTime;
                this.time = time;
                this.gravity = gravity;
                this.spawnDistanceY = spawnDistanceY;
            }
        }

        private static HistoryController instance;

        public bool isRewinding = false;
        private List<HistoryItem> history;
        private ObjectPooler pool;

        private int activeRewindCount = 0;
        private bool isRewindLoopActive;

        public delegate void OnHistoryPlaybackComplete();
        public event OnHistoryPlaybackComplete onHistoryPlaybackComplete;

        void Start()
        {
            history = new List<HistoryItem>();
            // The last controller to start becomes the shared instance.
            instance = this;
            pool = ObjectPooler.GetInstance();
        }

        void Update()
        {

        }

        public static HistoryController GetInstance()
        {
            return instance;
        }

        public void AddHistory(string tag,
                                List<PointInTime> pointsInTime,
                            float gravity,
                            float spawnDistanceY)
        {
            // The points list is kept by reference, so emptying that same list elsewhere, as
            // RecordHistory.Clear does, also empties this item's path.
            history.Add(new HistoryItem(tag,
                                       Time.time,
                                       pointsInTime,
                                       gravity,
                                       spawnDistanceY));
        }

        public int GetHistoryItemCount()
        {
            return history.Count;
        }

        public void StartRewind()
        {
            isRewinding = true;
            activeRewindCount = history.Count;
            // Stops any running replay before starting again, so only one loop spawns objects at a
            // time.
            StopCoroutine("Rewind");
            StartCoroutine("Rewind");
        }

        public System.Collections.IEnumerator Rewind()
        {
            isRewindLoopActive = true;

            List<GameObject> obs = new List<GameObject>();

            float dt = 0;

            for (int i = history.Count - 1; i >= 0; --i)
            {
                GameObject ob = pool.Get(history[i].tag);
                ObstacleController obController = ob.GetComponent<ObstacleController>();

                obController.MovingParticle.gameObject.SetActive(false);
                obController.StraightParticle.gameObject.SetActive(false);
                // Particles and the active flag are turned off before the object is shown for
                // playback.
                obController.isObActive = false;

                ob.SetActive(true);
                Rewind rewind = ob.GetComponent<Rewind>();
                rewind.pointsInTime = history[i].pointsInTime;
                // Subscribing here ties each replayed object to the counter. Rewind clears its own
                // event after firing, so a reused object doesn't call back twice.
                rewind.onComplete += OnCompleteHandler;
                rewind.StartRewind();



                if (i != 0)
                {
                    // The wait before the next older item is the time gap between the two.
                    dt = history[i].time - history[i - 1].time;
                    Debug.Log("dt: " + dt + "  && spdy" + history[i].spawnDistanceY);
                    // From the sixth-oldest item onward, a gap of one second or less is replaced
                    // when the item has a nonzero spawn distance. For example, gravity 7 gives 3.5
                    // / 7 = 0.5 s.
                    if (i > 4)
                    {
                        if (history[i].spawnDistanceY != 0 && dt <= 1)
                            dt = 3.5f / history[i].gravity;
                    }

                    Debug.Log("dt after :" + dt);

                    yield return new WaitForSeconds(dt);
                }

            }

            isRewindLoopActive = false;

        }

        public void OnCompleteHandler()
        {
            activeRewindCount--;
            // Counts down once per finished object, and the last one ends the rewind.
            if (activeRewindCount <= 0)
            {
                isRewinding = false;
                // Without a listener, time scale and history are left as they are.
                if (onHistoryPlaybackComplete != null)
                {
                    Time.timeScale = 1;
                    history.Clear();
                    onHistoryPlaybackComplete();
                }

            }
        }
    }
}
