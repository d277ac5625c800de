// Scene pieces for the player's hazards.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>A row of spikes that kills the player on touch while it is on screen.</summary>
    public static GameObject Spikes(Vector3 position, float width)
    {
        var go = Make("Spikes", position);
        go.Box(width, 0.5f, true);
        go.Draw("Spikes", width, 0.5f);
        go.AddComponent<SpikeHazzard>();
        return go;
    }
}
