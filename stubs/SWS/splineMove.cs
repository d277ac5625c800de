// Stand-in for Simple Waypoint System (SWS) splineMove, written for this build: moves its object
// in straight lines through the waypoints of pathContainer at `speed` units per second, in Update,
// and stops at the last one. With moveToPath it first travels from where it is to the first
// waypoint; without it, it starts on the first waypoint. It sends no events: callers wait fixed times.
using UnityEngine;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public PathManager pathContainer;
        public bool moveToPath;
        public float speed = 5f;

        Transform[] points;
        int nextPoint;
        bool moving;

        public void StartMove()
        {
            points = pathContainer.waypoints;
            nextPoint = 0;
            if (!moveToPath)
            {
                transform.position = points[0].position;
                nextPoint = 1;
            }
            moving = nextPoint < points.Length;
        }

        public void Stop()
        {
            moving = false;
        }

        void Update()
        {
            if (!moving)
                return;

            float step = speed * Time.deltaTime;
            while (moving && step > 0f)
            {
                Vector3 target = points[nextPoint].position;
                float distance = Vector3.Distance(transform.position, target);
                if (distance <= step)
                {
                    transform.position = target;
                    step -= distance;
                    nextPoint++;
                    if (nextPoint >= points.Length)
                        moving = false;
                }
                else
                {
                    transform.position = Vector3.MoveTowards(transform.position, target, step);
                    step = 0f;
                }
            }
        }
    }
}
