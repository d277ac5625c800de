// Stand-in for the SpriteTrail asset, written for this build: it records whether the trail is on
// (TrailEnabled) so a test can read it; no trail is drawn.
using UnityEngine;

public class SpriteTrail : MonoBehaviour
{
    public bool TrailEnabled { get; private set; }

    public void EnableTrail()
    {
        TrailEnabled = true;
    }

    public void DisableTrail()
    {
        TrailEnabled = false;
    }
}
