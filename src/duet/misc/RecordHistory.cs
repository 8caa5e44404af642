/*
 * While isRecord is on, samples the object's position (with z set to 0) and rotation on every
 * physics step. The newest sample is kept at index 0.
 */
using System.Collections.Generic;

using UnityEngine;

namespace duet.misc
{
    public class RecordHistory : MonoBehaviour
    {
        public bool isRecord;
        public int max;

        public List<HistoryController.PointInTime> pointsInTime;
        // Start is called before the first frame update
        void Start()
        {
            pointsInTime = new List<HistoryController.PointInTime>();
        }

        void FixedUpdate()
        {
            if (isRecord)
            {
                Vector3 pos = transform.position;
                pos.z = 0;
                Record(new HistoryController.PointInTime(pos, transform.rotation));
            }
        }

        private void Record(HistoryController.PointInTime pointInTime)
        {

            // The oldest sample is dropped only when the count already exceeds max, so the list
            // settles at max + 1 entries, for example 4 with max 3.
            if (pointsInTime.Count > max)
            {
                pointsInTime.RemoveAt(pointsInTime.Count - 1);
            }

            pointsInTime.Insert(0, pointInTime);

        }

        public void Free()
        {
            // Starts a new list instead of emptying the old one, so a list already handed out
            // elsewhere keeps its points. Clear, by contrast, empties that shared list.
            pointsInTime = new List<HistoryController.PointInTime>();
        }

        public void Clear()
        {
            pointsInTime.Clear();
        }

        public List<HistoryController.PointInTime> GetPointsInTime()
        {
            return pointsInTime;
        }
    }
}
