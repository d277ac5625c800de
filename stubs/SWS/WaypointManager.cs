// Stand-in for Simple Waypoint System (SWS) WaypointManager, written for this build: the scene's
// paths by name, filled by each PathManager as it wakes.
using System.Collections.Generic;

namespace SWS
{
    public static class WaypointManager
    {
        public static readonly Dictionary<string, PathManager> Paths = new Dictionary<string, PathManager>();
    }
}
