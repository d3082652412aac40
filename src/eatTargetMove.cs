/*
 * While game_MeshMorpher.gamePlayMode is 1, slides the object along its local x axis with
 * horizontal mouse motion, at 60 units per unit of axis input per second.
 */
using UnityEngine;

public class eatTargetMove : MonoBehaviour
{
	float	moveX;
	// Use this for initialization
	void Start ()
	{
	}
	
	
	// Update is called once per frame
	void Update ()
	{
		if (game_MeshMorpher.gamePlayMode == 1)
		{
			moveX = 0;
			// While game_MeshMorpher.damegeFlag is true, moveX stays zero and the object does not
			// move.
			if (game_MeshMorpher.damegeFlag == false)
			{
				moveX = 60 * Input.GetAxis("Mouse X") * Time.deltaTime;
			}
			Matrix4x4	m = transform.worldToLocalMatrix;
			Vector3		vx = (new Vector3(m.m00, m.m01, m.m02)).normalized;
			Vector3		currentPos;
			currentPos	=	transform.position;
			currentPos	-=	moveX * vx;
			// A step that ends past world x ±5 is undone, so the position stays as it was.
			if (5 < currentPos.x)
			{
				currentPos	+=	moveX * vx;
			} else if (currentPos.x < - 5)
			{
				currentPos	+=	moveX * vx;
			}
			transform.position	=	currentPos;
		}
	}
}
