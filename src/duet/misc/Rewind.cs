/*
 * Plays an obstacle back through a list of recorded points, one point per physics step, while its
 * recorder is paused. When the list comes from RecordHistory, index 0 is the newest sample, so the
 * motion runs backward in time. At the end it frees the obstacle, resumes recording and fires
 * onComplete once.
 */
using System.Collections;
using System.Collections.Generic;
using duet.core.obstacle;
using UnityEngine;

namespace duet.misc
{
    [RequireComponent(typeof(RecordHistory))]
    [RequireComponent(typeof(ObstacleController))]
    public class Rewind : MonoBehaviour
    {

        public List<HistoryController.PointInTime> pointsInTime;

        public delegate void OnComplete();
        public event OnComplete onComplete;

        private int currentIndex;

        private IEnumerator coroutine;
        private RecordHistory recorder;

        ObstacleController controller;
        // Start is called before the first frame update
        void Start()
        {
            controller = GetComponent<ObstacleController>();
            recorder = GetComponent<RecordHistory>();
        }

        public void StartRewind()
        {
            currentIndex = 0;
            // Fetched directly because this can run right after the object is activated, before
            // Start has cached the recorder.
            GetComponent<RecordHistory>().isRecord = false;
            StartCoroutine("ActionRewind");
        }

        IEnumerator ActionRewind()
        {

            transform.SetPositionAndRotation(pointsInTime[0].position, pointsInTime[0].rotation);
            controller = GetComponent<ObstacleController>();

            while (currentIndex < pointsInTime.Count)
            {
                controller.MoveTo(pointsInTime[currentIndex].position);
                transform.rotation = pointsInTime[currentIndex].rotation;
                currentIndex++;
                yield return new WaitForFixedUpdate();
            }

            // Without a subscriber, the obstacle is neither freed nor set to record again.
            if (onComplete != null)
            {
                controller.Free();
                recorder.isRecord = true;
                onComplete();
                onComplete = null;
            }

        }
    }
}
