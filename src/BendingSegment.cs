using UnityEngine;
using System;

/// <summary>
/// A class that defines the bending properties of a chain of rig segments.
/// </summary>
[Serializable]
public class BendingSegment
{
    /// <summary>
    /// The constraint on how much this chain can bend when a chain is bent to far.
    /// </summary>
    public float bendingMultiplier = 0.6f;

    /// <summary>
    /// The constraint on how much this chain can be angled to its referenced bones.
    /// </summary>
    public float maxAngleDifference = 30.0f;

    /// <summary>
    /// The constraint on how much this chain can be bent when the IK chain is pulled too far.
    /// </summary>
    public float maxBendingAngle = 80.0f;

    /// <summary>
    /// the responsiveness of the chain bending - smaller numbers give more lag behind.
    /// </summary>
    public float responsiveness = 5.0f;

    /// <summary>
    /// The first bone in the chain.
    /// </summary>
    public Transform firstTransform;

    /// <summary>
    /// The last bone in the chain.
    /// </summary>
    public Transform lastTransform;

    /// <summary>
    /// the maximum angle that the rig segments can bend to before the IK chain gets influenced (so the IK works a little more precisely).
    /// smaller angles give a greater responsiveness at the cost of accuracy.
    /// </summary>
    public float thresholdAngleDifference;

    /// <summary>
    /// The angle of the base of the chain in the horizontal plane as it rotates around.
    /// </summary>
    internal float angleH = 0.0f;

    /// <summary>
    /// The angle of the base of the chain in the vertical plane as it rotates up and down.
    /// </summary>
    internal float angleV = 0.0f;

    /// <summary>
    /// The direction of up from the last frame.
    /// </summary>
    internal Vector3 dirUp;

    /// <summary>
    /// The reference direction that the chain looks to from the last frame.
    /// </summary>
    internal Vector3 referenceLookDir;

    /// <summary>
    /// The reference direction of up from the last frame.
    /// </summary>
    internal Vector3 referenceUpDir;

    /// <summary>
    /// The number of rig segments in this chain.
    /// </summary>
    internal int chainLength;

    /// <summary>
    /// the original rotations of the rig segments.
    /// </summary>
    internal Quaternion[] origRotations;
}
