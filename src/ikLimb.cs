using UnityEngine;

/// <summary>
/// The character's IK arm. While one is enabled in the scene, ChikuwaMove may aim the launcher
/// with the right mouse button.
/// </summary>
public class ikLimb : MonoBehaviour
{
	public static bool IsEnabled;

	void OnEnable()
	{
		IsEnabled = true;
	}

	void OnDisable()
	{
		IsEnabled = false;
	}
}
