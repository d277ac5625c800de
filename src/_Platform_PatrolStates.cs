/* 
 * ///////////// <summary>
/// PLATFORMS STATES
/// </summary>
 */
using UnityEngine;

/// <summary>
/// Bit flags: JustCreated is 1 and MarkedForDestruction 2, so both set is 3.
/// </summary>
public enum SpFlag
{
	None              = 0,
	JustCreated       = 1 << 0,
	MarkedForDestruction = 1 << 1
}
public enum BossSpikePlatformDirection
{
    None,
    Left,
    Right,
    Up,
    Down
}

/// <summary>
/// Same five values as BossSpikePlatformDirection, with None first as the default.
/// </summary>
public enum PlatfromMoveDirection
{
    None,
    Left,
    Right,
    Up,
    Down
}
