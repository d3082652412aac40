using UnityEngine;

/// <summary>
/// Same fields as NonAffectedJoints, but a separate type, so serialized fields of one cannot hold
/// the other.
/// </summary>
[System.Serializable]
/// <summary>
/// A class that defines the constraint on whether a joint is affected by the IK chain (0 is unaffected).
/// </summary>
public class EyeAffectedJoints
{
    /// <summary>
    /// the transform that is affected by the IK chain
    /// </summary>
    public Transform joint;

    /// <summary>
    /// the amount it is affected by the IK chain
    /// </summary>
    public float effect;
}
