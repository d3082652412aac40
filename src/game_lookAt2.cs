/*
 * Turns this transform in each LateUpdate so that its look direction eases toward target within
 * angle limits. Each frame starts from the rotation saved in Start and measures the target's
 * horizontal and vertical angles against the reference directions with AngleAroundAxis. It then
 * shrinks and clamps those angles, smooths them over time, and applies the result relative to the
 * saved pose.
 */
using UnityEngine;

public class game_lookAt2 : MonoBehaviour
{
	public Vector3 headLookVector = Vector3.forward;
	public Vector3 headUpVector = Vector3.up;
	public Transform target;
	public float responsiveness = 5.0f;
	public float angleHLimit = 10.0f;
    public float angleHLimit_p = 6;
	public float angleVLimit = 5.0f;
    public float angleVLimit_p = 2;
	public Vector3 dirUp;
	public Vector3 referenceLookDir;
	public Vector3 referenceUpDir;
	private float angleH;
	private float angleV;
	private Quaternion origRotations;

	void Start()
	{
		Quaternion localRotation = transform.localRotation;
		Quaternion inverseLocRot = Quaternion.Inverse(localRotation);
		referenceLookDir = inverseLocRot * headLookVector.normalized;
		referenceUpDir = inverseLocRot * headUpVector.normalized;
        dirUp = referenceUpDir;
        angleH = 0f;
		angleV = 0f;
		origRotations = transform.localRotation;
	}

	void LateUpdate()
	{
		// Nothing changes while Time.deltaTime is 0.
		if (Time.deltaTime == 0.0f) return;

		// Restoring the saved rotation first keeps each frame's turn from adding onto the previous
		// one.
		transform.localRotation = origRotations;


		Quaternion localRotation = transform.localRotation;
		Quaternion inverseLocRot = Quaternion.Inverse(localRotation);

		Vector3 targetDir = (target.position - transform.position).normalized;
        targetDir.x = targetDir.x * -1;
        targetDir.z = targetDir.z * -1;
		Vector3 newDirT = inverseLocRot * targetDir;
		float newAngleH = AngleAroundAxis(referenceLookDir, newDirT, referenceUpDir);

		Vector3 rotHAxis = Vector3.Cross(referenceUpDir, newDirT);
		Vector3 newProjDir = newDirT - Vector3.Project(newDirT, referenceUpDir);
		float newAngleV = AngleAroundAxis(newProjDir, newDirT, rotHAxis);

		// Only the part beyond the limit counts, scaled by 0.1: with angleHLimit 10, an angle of
		// 30 gives excess 20 and a result of 2, and any angle within ±10 gives 0; the |angle| - 90
		// term wins only for very large angles.
		float newAngleHExcess = Mathf.Max(0.0f, Mathf.Abs(newAngleH) - angleHLimit) * Mathf.Sign(newAngleH);
		float newAngleVExcess = Mathf.Max(0.0f, Mathf.Abs(newAngleV) - angleVLimit) * Mathf.Sign(newAngleV);
        newAngleH = Mathf.Max(Mathf.Abs(newAngleHExcess) * 0.1f, Mathf.Abs(newAngleH) - 90) * Mathf.Sign(newAngleH);
        newAngleV = Mathf.Max(Mathf.Abs(newAngleVExcess) * 0.1f, Mathf.Abs(newAngleV) - 90) * Mathf.Sign(newAngleV);

		// The final ranges are -angleHLimit to angleHLimit_p horizontally and -5 to 30 vertically.
		newAngleH = Mathf.Clamp(newAngleH, -angleHLimit, angleHLimit_p);
		newAngleV = Mathf.Clamp(newAngleV, -5.0f, 30.0f);

		Vector3 rotVAxis = Vector3.Cross(referenceUpDir, referenceLookDir);
		
		// With responsiveness 5 and deltaTime 0.02, each frame covers 10% of the remaining angle.
		angleH = Mathf.Lerp(angleH, newAngleH, Time.deltaTime * responsiveness);
		angleV = Mathf.Lerp(angleV, newAngleV, Time.deltaTime * responsiveness);


		newDirT = Quaternion.AngleAxis(angleH, referenceUpDir) * Quaternion.AngleAxis(angleV, rotVAxis) * referenceLookDir;

		Vector3 newUpDir = referenceUpDir;
		Vector3.OrthoNormalize(ref newDirT, ref newUpDir);
		Vector3 orthoNewDir = newDirT;
		dirUp = Vector3.Slerp(dirUp, newUpDir, Time.deltaTime * 10.0f);
		Vector3.OrthoNormalize(ref orthoNewDir, ref dirUp);

		// relRot maps the reference look frame onto the new one, and it is applied on top of the
		// saved pose.
		Quaternion relRot = localRotation *
								Quaternion.LookRotation(orthoNewDir, dirUp)
                              *
								Quaternion.Inverse(localRotation *
													Quaternion.LookRotation(referenceLookDir, referenceUpDir));
		transform.localRotation = relRot * localRotation;
	}

	/// <summary>
	/// Returns the signed angle from dirA to dirB after both are projected onto the plane normal to
	/// axis, with the sign following the right-hand rule; for example, forward to right about up
	/// gives +90.
	/// </summary>
	public static float AngleAroundAxis(Vector3 dirA, Vector3 dirB, Vector3 axis)
	{
		dirA = dirA - Vector3.Project(dirA, axis);
		dirB = dirB - Vector3.Project(dirB, axis);

		float angle = Vector3.Angle(dirA, dirB);

		return angle * (Vector3.Dot(axis, Vector3.Cross(dirA, dirB)) < 0 ? -1 : 1);
	}


    public void ChangeTarget(Transform t)
    {
        target = t;
    }
}
