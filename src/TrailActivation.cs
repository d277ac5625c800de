/*
 * Enums choosing when a trail switches on and off, how long its elements last and what spawns a
 * new element.
 */
using UnityEngine;

public enum TrailActivationCondition {
    AlwaysEnabled,
    Manual,
    VelocityMagnitude
}

public enum TrailDisactivationCondition {
    Manual,
    VelocityMagnitude,
    Time
}

public enum TrailElementDurationCondition {
    Time,
    ElementCount
}

public enum TrailElementSpawnCondition {
    Time,
    FrameCount,
    Distance
}
