// Stand-in for Simple Waypoint System (SWS) PathManager, written for this build: a path is its
// waypoints, in order. It registers itself in WaypointManager.Paths under its game object's name.
using UnityEngine;

namespace SWS
{
    public class PathManager : MonoBehaviour
    {
        public Transform[] waypoints;

        void Awake()
        {
            WaypointManager.Paths[gameObject.name] = this;
        }

        void OnDestroy()
        {
            PathManager registered;
            if (WaypointManager.Paths.TryGetValue(gameObject.name, out registered) && ReferenceEquals(registered, this))
                WaypointManager.Paths.Remove(gameObject.name);
        }
    }
}
