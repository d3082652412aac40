/*
 * Removes its own GameObject once it leaves a box: y outside -5 to 30, x outside -30 to 30, or z
 * outside -30 to 60.
 */
using UnityEngine;

public class chikuwa_moveObject : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	
	
	// Update is called once per frame
	void Update () {
		if (transform.position.y < - 5)
		{
			// Destroy takes effect after this frame's Update has finished.
			Object.Destroy(gameObject);
		} else if (transform.position.y > 30)
		{
			Object.Destroy(gameObject);
		} else if (transform.position.x > 30)
		{
			Object.Destroy(gameObject);
		} else if (transform.position.x < -30)
		{
			Object.Destroy(gameObject);
		} else if (transform.position.z > 60)
		{
			Object.Destroy(gameObject);
		} else if (transform.position.z < -30)
		{
			Object.Destroy(gameObject);
		}
	}
	public void	SetLookTarget(HeadLookController hl)
	{
	}
}
