using UnityEngine;

/// <summary>
/// Bends the neck and head chains toward target each frame, spreading the turn over the bones of
/// each segment and smoothing it by the segment's responsiveness.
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

	// On from the start; DeviceMenu turns it back on when the camera icon is pressed.
	public static bool IsEnabled = true;

	// Rest local rotations of the joints outside the chains, so their correction does not
	// accumulate either.
	private Quaternion[] nonAffectedRest;
	private Quaternion[] eyeRest;

	void Start()
	{
		if (rootNode == null) rootNode = transform;

		if (segments != null)
		{
			foreach (BendingSegment segment in segments)
			{
				if (segment == null || segment.firstTransform == null || segment.lastTransform == null) continue;

				// Count the bones from lastTransform up to firstTransform, both included.
				segment.chainLength = 1;
				Transform t = segment.lastTransform;
				while (t != segment.firstTransform && t.parent != null)
				{
					t = t.parent;
					segment.chainLength++;
				}

				// Index 0 is lastTransform, the last index is firstTransform.
				segment.origRotations = new Quaternion[segment.chainLength];
				t = segment.lastTransform;
				for (int i = 0; i < segment.chainLength; i++)
				{
					segment.origRotations[i] = t.localRotation;
					t = t.parent;
				}

				// The reference directions live in the space of the chain's parent.
				Quaternion parentRot = segment.firstTransform.parent != null ? segment.firstTransform.parent.rotation : Quaternion.identity;
				Quaternion parentRotInv = Quaternion.Inverse(parentRot);
				segment.referenceLookDir = parentRotInv * rootNode.rotation * headLookVector.normalized;
				segment.referenceUpDir = parentRotInv * rootNode.rotation * headUpVector.normalized;
				segment.dirUp = segment.referenceUpDir;
				segment.angleH = 0.0f;
				segment.angleV = 0.0f;
			}
		}

		if (nonAffectedJoints != null)
		{
			nonAffectedRest = new Quaternion[nonAffectedJoints.Length];
			for (int i = 0; i < nonAffectedJoints.Length; i++)
			{
				if (nonAffectedJoints[i] == null || nonAffectedJoints[i].joint == null) continue;
				nonAffectedRest[i] = nonAffectedJoints[i].joint.localRotation;
			}
		}

		if (eyeAffectedJoints != null)
		{
			eyeRest = new Quaternion[eyeAffectedJoints.Length];
			for (int i = 0; i < eyeAffectedJoints.Length; i++)
			{
				if (eyeAffectedJoints[i] == null || eyeAffectedJoints[i].joint == null) continue;
				eyeRest[i] = eyeAffectedJoints[i].joint.localRotation;
			}
		}
	}

	void LateUpdate()
	{
		// A paused frame, or head look switched off, leaves the bones as they are.
		if (Time.deltaTime == 0.0f) return;
		if (!IsEnabled) return;

		// Each frame starts from the rest pose so the bend does not accumulate.
		if (segments != null)
		{
			foreach (BendingSegment segment in segments)
			{
				if (segment == null || segment.origRotations == null || segment.firstTransform == null || segment.lastTransform == null) continue;
				Transform t = segment.lastTransform;
				for (int i = 0; i < segment.chainLength; i++)
				{
					t.localRotation = segment.origRotations[i];
					t = t.parent;
				}
			}
		}
		if (nonAffectedJoints != null && nonAffectedRest != null)
		{
			for (int i = 0; i < nonAffectedJoints.Length && i < nonAffectedRest.Length; i++)
			{
				if (nonAffectedJoints[i] == null || nonAffectedJoints[i].joint == null) continue;
				nonAffectedJoints[i].joint.localRotation = nonAffectedRest[i];
			}
		}
		if (eyeAffectedJoints != null && eyeRest != null)
		{
			for (int i = 0; i < eyeAffectedJoints.Length && i < eyeRest.Length; i++)
			{
				if (eyeAffectedJoints[i] == null || eyeAffectedJoints[i].joint == null) continue;
				eyeAffectedJoints[i].joint.localRotation = eyeRest[i];
			}
		}

		// World rotations of the non-affected joints before the bend.
		Quaternion[] jointRotations = null;
		if (nonAffectedJoints != null)
		{
			jointRotations = new Quaternion[nonAffectedJoints.Length];
			for (int i = 0; i < nonAffectedJoints.Length; i++)
			{
				if (nonAffectedJoints[i] == null || nonAffectedJoints[i].joint == null) continue;
				jointRotations[i] = nonAffectedJoints[i].joint.rotation;
			}
		}

		// Rest offset of each eye from a frame looking along the character's forward.
		Quaternion[] eyeOffsets = null;
		Vector3 rootLookDir = rootNode.rotation * headLookVector.normalized;
		Vector3 rootUpDir = rootNode.rotation * headUpVector.normalized;
		if (eyeAffectedJoints != null)
		{
			eyeOffsets = new Quaternion[eyeAffectedJoints.Length];
			Quaternion restLookInv = Quaternion.Inverse(Quaternion.LookRotation(rootLookDir, rootUpDir));
			for (int i = 0; i < eyeAffectedJoints.Length; i++)
			{
				if (eyeAffectedJoints[i] == null || eyeAffectedJoints[i].joint == null) continue;
				eyeOffsets[i] = restLookInv * eyeAffectedJoints[i].joint.rotation;
			}
		}

		if (segments != null)
		{
			foreach (BendingSegment segment in segments)
			{
				if (segment == null || segment.origRotations == null || segment.firstTransform == null || segment.lastTransform == null) continue;

				Quaternion parentRot = segment.firstTransform.parent != null ? segment.firstTransform.parent.rotation : Quaternion.identity;
				Quaternion parentRotInv = Quaternion.Inverse(parentRot);

				// Target direction in the space of the chain's parent.
				Vector3 lookDirWorld = target - segment.lastTransform.position;
				if (lookDirWorld == Vector3.zero) continue;
				Vector3 lookDirGoal = parentRotInv * lookDirWorld.normalized;

				float hAngle = game_lookAt2.AngleAroundAxis(segment.referenceLookDir, lookDirGoal, segment.referenceUpDir);

				Vector3 rightOfTarget = Vector3.Cross(segment.referenceUpDir, lookDirGoal);
				Vector3 lookDirGoalInHPlane = lookDirGoal - Vector3.Project(lookDirGoal, segment.referenceUpDir);
				float vAngle = game_lookAt2.AngleAroundAxis(lookDirGoalInHPlane, lookDirGoal, rightOfTarget);

				// Only the part beyond the threshold counts, scaled by bendingMultiplier, but the chain
				// bends at least enough to keep the head within maxAngleDifference of the target.
				float hAngleThr = Mathf.Max(0.0f, Mathf.Abs(hAngle) - segment.thresholdAngleDifference) * Mathf.Sign(hAngle);
				float vAngleThr = Mathf.Max(0.0f, Mathf.Abs(vAngle) - segment.thresholdAngleDifference) * Mathf.Sign(vAngle);
				hAngle = Mathf.Max(Mathf.Abs(hAngleThr) * Mathf.Abs(segment.bendingMultiplier), Mathf.Abs(hAngle) - segment.maxAngleDifference) * Mathf.Sign(hAngle) * Mathf.Sign(segment.bendingMultiplier);
				vAngle = Mathf.Max(Mathf.Abs(vAngleThr) * Mathf.Abs(segment.bendingMultiplier), Mathf.Abs(vAngle) - segment.maxAngleDifference) * Mathf.Sign(vAngle) * Mathf.Sign(segment.bendingMultiplier);

				hAngle = Mathf.Clamp(hAngle, -segment.maxBendingAngle, segment.maxBendingAngle);
				vAngle = Mathf.Clamp(vAngle, -segment.maxBendingAngle, segment.maxBendingAngle);

				Vector3 referenceRightDir = Vector3.Cross(segment.referenceUpDir, segment.referenceLookDir);

				segment.angleH = Mathf.Lerp(segment.angleH, hAngle, Time.deltaTime * segment.responsiveness);
				segment.angleV = Mathf.Lerp(segment.angleV, vAngle, Time.deltaTime * segment.responsiveness);

				lookDirGoal = Quaternion.AngleAxis(segment.angleH, segment.referenceUpDir)
					* Quaternion.AngleAxis(segment.angleV, referenceRightDir)
					* segment.referenceLookDir;

				Vector3 upDirGoal = segment.referenceUpDir;
				Vector3.OrthoNormalize(ref lookDirGoal, ref upDirGoal);

				// The up vector is eased to avoid a sudden roll, then made perpendicular again for
				// LookRotation.
				Vector3 lookDir = lookDirGoal;
				segment.dirUp = Vector3.Slerp(segment.dirUp, upDirGoal, Time.deltaTime * 5.0f);
				Vector3.OrthoNormalize(ref lookDir, ref segment.dirUp);

				// Turn from the reference frame to the new one, in the parent's space.
				Quaternion relRot = Quaternion.LookRotation(lookDir, segment.dirUp)
					* Quaternion.Inverse(Quaternion.LookRotation(segment.referenceLookDir, segment.referenceUpDir));

				// Each bone takes an equal share; applied from firstTransform down, the shares add up
				// to effect at lastTransform.
				Quaternion partial = Quaternion.Slerp(Quaternion.identity, relRot, effect / segment.chainLength);
				Quaternion partialWorld = parentRot * partial * parentRotInv;

				Transform[] bones = new Transform[segment.chainLength];
				Transform t = segment.lastTransform;
				for (int i = 0; i < segment.chainLength; i++)
				{
					bones[i] = t;
					t = t.parent;
				}
				for (int i = segment.chainLength - 1; i >= 0; i--)
				{
					bones[i].rotation = partialWorld * bones[i].rotation;
				}
			}
		}

		// Non-affected joints keep their rotation from before the bend, by (1 - effect).
		if (nonAffectedJoints != null)
		{
			for (int i = 0; i < nonAffectedJoints.Length; i++)
			{
				if (nonAffectedJoints[i] == null || nonAffectedJoints[i].joint == null) continue;
				Transform joint = nonAffectedJoints[i].joint;
				joint.rotation = Quaternion.Slerp(jointRotations[i], joint.rotation, nonAffectedJoints[i].effect);
			}
		}

		// Eyes turn the rest of the way toward target by their effect.
		if (eyeAffectedJoints != null)
		{
			for (int i = 0; i < eyeAffectedJoints.Length; i++)
			{
				if (eyeAffectedJoints[i] == null || eyeAffectedJoints[i].joint == null) continue;
				Transform joint = eyeAffectedJoints[i].joint;
				Vector3 eyeDir = target - joint.position;
				if (eyeDir == Vector3.zero) continue;
				Quaternion eyeGoal = Quaternion.LookRotation(eyeDir, rootUpDir) * eyeOffsets[i];
				joint.rotation = Quaternion.Slerp(joint.rotation, eyeGoal, eyeAffectedJoints[i].effect);
			}
		}
	}

	public void setHeadLookTarget(Vector3 t)
	{
		target = t;
	}
}
