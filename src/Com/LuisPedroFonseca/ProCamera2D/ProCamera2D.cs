/*
 * Declares the shared data types and extension contracts of this camera namespace. Enums cover
 * update timing, followed axes, movement planes, auto-scaling and easing. Plain structs hold
 * per-corner collision flags, optional numeric boundaries and four raycast corners, and there is a
 * serializable shake layer. Six interfaces each pair one hook that receives the frame's deltaTime
 * with a settable int order property. Two hooks only act before or after a move; the other four
 * take an original position, position delta, size or size delta and return the value to use
 * instead.
 */
using UnityEngine;
using System;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public enum UpdateType
    {
        LateUpdate,
        FixedUpdate,
        ManualUpdate
    }

    /// <summary>
    /// A vertical and a horizontal flag for each of the four corners; the default value has all
    /// eight false.
    /// </summary>
    public struct CameraCollisionState
    {
        public bool VTopLeft;
        public bool HTopLeft;
        public bool VTopRight;
        public bool HTopRight;
        public bool VBottomLeft;
        public bool HBottomLeft;
        public bool VBottomRight;
        public bool HBottomRight;
    }

    /// <summary>
    /// Each boundary counts only together with its Use flag; the default struct has every flag
    /// false and every boundary 0.
    /// </summary>
    public struct NumericBoundariesSettings
    {
        public bool UseNumericBoundaries;
        public bool UseTopBoundary;
        public float TopBoundary;
        public bool UseBottomBoundary;
        public float BottomBoundary;
        public bool UseLeftBoundary;
        public float LeftBoundary;
        public bool UseRightBoundary;
        public float RightBoundary;
    }

    public enum FollowMode
    {
        BothAxis, HorizontalAxis, VerticalAxis
    }

    public enum MovementAxis
    {
        XY,
        XZ,
        YZ
    }

    public struct RaycastOrigins
    {
        public Vector3 TopRight, TopLeft, BottomRight, BottomLeft;
    }

    public enum AutoScaleMode
    {
        None,
        Floor,
        Ceil,
        Round
    }

    public enum EaseType
    {
        EaseInOut,
        EaseOut,
        EaseIn,
        Linear
    }

    /// <summary>
    /// Serializable so the engine can store it in inspector-edited data; the Range limits of 0 to
    /// 100 apply in the inspector only, not to values set from code.
    /// </summary>
    [Serializable]
    public struct ConstantShakeLayer
    {
        [MinMaxSlider(0.001f, 10f)]
        public Vector2 Frequency;
        [Range(0f, 100f)]
        public float AmplitudeHorizontal;
        [Range(0f, 100f)]
        public float AmplitudeVertical;
        [Range(0f, 100f)]
        public float AmplitudeDepth;
    }

    public interface IPreMover
    {
        void PreMove(float deltaTime);
        int PrMOrder { get; set; }
    }

    public interface IPositionDeltaChanger
    {
        Vector3 AdjustDelta(float deltaTime, Vector3 originalDelta);
        int PDCOrder { get; set; }
    }

    public interface IPositionOverrider
    {
        Vector3 OverridePosition(float deltaTime, Vector3 originalPosition);
        int POOrder { get; set; }
    }

    public interface ISizeDeltaChanger
    {
        float AdjustSize(float deltaTime, float originalDelta);
        int SDCOrder { get; set; }
    }

    public interface ISizeOverrider
    {
        float OverrideSize(float deltaTime, float originalSize);
        int SOOrder { get; set; }
    }

    public interface IPostMover
    {
        void PostMove(float deltaTime);
        int PMOrder { get; set; }
    }
}
