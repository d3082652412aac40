using UnityEngine;

/// <summary>
/// A plain serializable pair, so that joint and weight lists can be edited in the Inspector.
/// </summary>
[System.Serializable]
/// <summary>
/// A class that defines the constraint on whether a joint is affected by the IK chain (0 is unaffected).
/// </summary>
public class NonAffectedJoints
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
