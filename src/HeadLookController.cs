using UnityEngine;

/// <summary>
/// Bends the character's neck and head toward target each LateUpdate: every segment turns from its
/// reference direction as far as its BendingSegment settings allow, spread over the segment's bones.
/// </summary>
public class HeadLookController : MonoBehaviour
{
	public Transform rootNode;
	public BendingSegment[] segments;
	public NonAffectedJoints[] nonAffectedJoints;
	public EyeAffectedJoints[] eyeAffectedJoints;
	public Vector3 headLookVector = Vector3.forward;
	public Vector3 headUpVector = Vector3.up;
	public Vector3 target = Vector3.zero;
	public float effect = 1;

	// On from the start; DeviceMenu turns it back on with the camera icon.
	public static bool IsEnabled = true;

	void Start()
	{
		foreach (BendingSegment segment in segments)
		{
			// The bones from lastTransform up to firstTransform, both included; index 0 is the last.
			segment.chainLength = 1;
			for (Transform t = segment.lastTransform; t != segment.firstTransform; t = t.parent)
			{
				segment.chainLength++;
			}
			segment.origRotations = new Quaternion[segment.chainLength];
			Transform bone = segment.lastTransform;
			for (int i = 0; i < segment.chainLength; i++, bone = bone.parent)
			{
				segment.origRotations[i] = bone.localRotation;
			}

			// The reference directions live in the space of firstTransform's parent.
			Quaternion parentRotInv = Quaternion.Inverse(segment.firstTransform.parent.rotation);
			segment.referenceLookDir = parentRotInv * rootNode.rotation * headLookVector.normalized;
			segment.referenceUpDir = parentRotInv * rootNode.rotation * headUpVector.normalized;
			segment.dirUp = segment.referenceUpDir;
		}
	}

	void LateUpdate()
	{
		// A paused frame, or head look switched off, leaves the bones as they are.
		if (Time.deltaTime == 0.0f || !IsEnabled) return;

		// The non-affected joints' rotations from before the bend.
		Quaternion[] jointRotations = new Quaternion[nonAffectedJoints.Length];
		for (int i = 0; i < nonAffectedJoints.Length; i++)
		{
			jointRotations[i] = nonAffectedJoints[i].joint.rotation;
		}

		foreach (BendingSegment segment in segments)
		{
			// Each frame starts from the rest pose, so the bend does not accumulate.
			Transform bone = segment.lastTransform;
			for (int i = 0; i < segment.chainLength; i++, bone = bone.parent)
			{
				bone.localRotation = segment.origRotations[i];
			}

			Quaternion parentRot = segment.firstTransform.parent.rotation;
			Vector3 lookDirGoal = Quaternion.Inverse(parentRot) * (target - segment.lastTransform.position).normalized;

			float hAngle = game_lookAt2.AngleAroundAxis(segment.referenceLookDir, lookDirGoal, segment.referenceUpDir);
			Vector3 rightOfTarget = Vector3.Cross(segment.referenceUpDir, lookDirGoal);
			Vector3 lookDirGoalInHPlane = lookDirGoal - Vector3.Project(lookDirGoal, segment.referenceUpDir);
			float vAngle = game_lookAt2.AngleAroundAxis(lookDirGoalInHPlane, lookDirGoal, rightOfTarget);

			// Past thresholdAngleDifference an angle counts by bendingMultiplier, but the head is left
			// no more than maxAngleDifference off the target; the bend stops at maxBendingAngle.
			float hAngleThr = Mathf.Max(0.0f, Mathf.Abs(hAngle) - segment.thresholdAngleDifference);
			float vAngleThr = Mathf.Max(0.0f, Mathf.Abs(vAngle) - segment.thresholdAngleDifference);
			hAngle = Mathf.Max(hAngleThr * segment.bendingMultiplier, Mathf.Abs(hAngle) - segment.maxAngleDifference) * Mathf.Sign(hAngle);
			vAngle = Mathf.Max(vAngleThr * segment.bendingMultiplier, Mathf.Abs(vAngle) - segment.maxAngleDifference) * Mathf.Sign(vAngle);
			hAngle = Mathf.Clamp(hAngle, -segment.maxBendingAngle, segment.maxBendingAngle);
			vAngle = Mathf.Clamp(vAngle, -segment.maxBendingAngle, segment.maxBendingAngle);

			segment.angleH = Mathf.Lerp(segment.angleH, hAngle, Time.deltaTime * segment.responsiveness);
			segment.angleV = Mathf.Lerp(segment.angleV, vAngle, Time.deltaTime * segment.responsiveness);

			Vector3 referenceRightDir = Vector3.Cross(segment.referenceUpDir, segment.referenceLookDir);
			lookDirGoal = Quaternion.AngleAxis(segment.angleH, segment.referenceUpDir)
				* Quaternion.AngleAxis(segment.angleV, referenceRightDir)
				* segment.referenceLookDir;
			Vector3 upDirGoal = segment.referenceUpDir;
			Vector3.OrthoNormalize(ref lookDirGoal, ref upDirGoal);

			// The up vector is eased to avoid a sudden roll, then made perpendicular again.
			Vector3 lookDir = lookDirGoal;
			segment.dirUp = Vector3.Slerp(segment.dirUp, upDirGoal, Time.deltaTime * 5.0f);
			Vector3.OrthoNormalize(ref lookDir, ref segment.dirUp);

			// The turn from the reference, in the parent's space, shared equally by the bones.
			Quaternion relRot = Quaternion.LookRotation(lookDir, segment.dirUp)
				* Quaternion.Inverse(Quaternion.LookRotation(segment.referenceLookDir, segment.referenceUpDir));
			Quaternion share = parentRot * Quaternion.Slerp(Quaternion.identity, relRot, effect / segment.chainLength) * Quaternion.Inverse(parentRot);
			bone = segment.lastTransform;
			for (int i = 0; i < segment.chainLength; i++, bone = bone.parent)
			{
				bone.rotation = share * bone.rotation;
			}
		}

		for (int i = 0; i < nonAffectedJoints.Length; i++)
		{
			Transform joint = nonAffectedJoints[i].joint;
			joint.rotation = Quaternion.Slerp(jointRotations[i], joint.rotation, nonAffectedJoints[i].effect);
		}

		// Eyes turn toward the target as far as their effect says.
		foreach (EyeAffectedJoints eye in eyeAffectedJoints)
		{
			Quaternion eyeGoal = Quaternion.LookRotation(target - eye.joint.position, rootNode.rotation * headUpVector);
			eye.joint.rotation = Quaternion.Slerp(eye.joint.rotation, eyeGoal, eye.effect);
		}
	}

	public void setHeadLookTarget(Vector3 t)
	{
		target = t;
	}
}
