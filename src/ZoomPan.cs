/*
 * Moves an orbit camera from touch input: one finger turns it, two fingers moving apart or
 * together change its distance, and two fingers moving the same way shift its focus point. Each
 * Update adds touch motion to momentum fields, applies them scaled by Time.deltaTime, then shrinks
 * them so the motion eases out. The pan offset is projected onto the main camera's right and up
 * axes to move the focus point, and both are clamped. Setting the static cameraFlag or
 * cameraResetFlag makes the next Update call camReset.
 */
using System;
using UnityEngine;

public class ZoomPan : MonoBehaviour
{
	
	public	GameObject target;
	public GameObject chikuwa_target;
	public	bool viewer_or_ar;
	public static bool	moveRockFlag;
	private	const	float	touchTimeBuffer = 1.0f;
	public	static	bool	cameraFlag;
	
	private	float Distance;
	public	float	ScroolSpeed;
	private	float RotX, RotY, RotZ;
	
	/// <summary>
	/// point is the clamped pan offset and b_point is last frame's value; only their difference
	/// moves TPoint.
	/// </summary>
	private	Vector3	point = Vector3.zero;
	private	Vector3	b_point = Vector3.zero;
	public	Vector3	reset_point = Vector3.zero;
	public	float	reset_Distance;
	
	private	float	mx;
	private float	my;
	
	/// <summary>
	/// Static, so momentum is shared by every ZoomPan instance.
	/// </summary>
	private	static	float addmovex;
	private	static	float addmovey;
	
	private static float	adddiffx;
	private static float	adddiffy;
	
	private	Touch	touchBefore0;
	private Touch	touchBefore1;
	
	public static	bool	cameraResetFlag;
	
	public static	bool	IsEnabled;
	
	private	float	add_distance;
	private	float	add_pX;
	private	float	add_pY;
	
	/// <summary>
	/// TPoint is the world-space point the camera looks at and orbits, kept within ±20 on x and y.
	/// </summary>
	private	Vector3	TPoint = Vector3.zero;
	
	private	Vector3	vx = Vector3.zero;
	private	Vector3	vy = Vector3.zero;
	
	//	const
	private const float FLT_EPSILON = 1.19209290E-07F;
	
	void	Awake()
	{
		cameraFlag = false;
		moveRockFlag = false;
	}
	
	
	// Use this for initialization
	void Start ()
	{
		camReset();
	}
	
	
	// Update is called once per frame
	void Update ()
	{
		if(cameraFlag ||	cameraResetFlag)
		{
			camReset();
			cameraFlag = false;
			cameraResetFlag = false;
		}
		b_point = point;
		
		
		int	touch_count = Input.touchCount;
		
		Matrix4x4 m = Camera.mainCamera.transform.worldToLocalMatrix;
		// Rows 0 and 1 of worldToLocalMatrix give the camera's right and up directions in world
		// space.
		vx = (new Vector3(m.m00, m.m01, m.m02)).normalized;
		vy = (new Vector3(m.m10, m.m11, m.m12)).normalized;
		
		if ( touch_count == 1)
		// 移動・回転
		{
			var	t	= Input.GetTouch(0);
			
			Vector2		v	= t.deltaPosition;
			// Vertical drag feeds the X rotation (pitch) and horizontal drag feeds the Y rotation
			// (yaw).
			addmovex	+= v.y;
			addmovey	+= v.x;
		} else 
		if ( 2 <= touch_count )
		// ズーム
		{
			Touch	t0	= Input.GetTouch(0);
			Touch	t1	= Input.GetTouch(1);
			
			if (t0.phase == TouchPhase.Moved) {
				Vector2[] touchVec = new Vector2[2];
				
				touchVec[0].x = t0.position.x - touchBefore0.position.x;
				touchVec[0].y = t0.position.y - touchBefore0.position.y;
				touchVec[1].x = t1.position.x - touchBefore1.position.x;
				touchVec[1].y = t1.position.y - touchBefore1.position.y;
				touchVec[0].Normalize();
				touchVec[1].Normalize();

				float	dot	= Vector2.Dot(touchVec[0], touchVec[1]);
				// 二つの指が開いてるかどうか
				if (dot < -0.5f) {
					touchVec[0].x = touchBefore1.position.x - touchBefore0.position.x;
					touchVec[0].y = touchBefore1.position.y - touchBefore0.position.y;
					touchVec[1].x = t1.position.x - t0.position.x;
					touchVec[1].y = t1.position.y - t0.position.y;
					
					float mag0 = getSqrLengthVector2(touchVec[0]);
					float mag1 = getSqrLengthVector2(touchVec[1]);
					// getSqrLengthVector2 returns squared length, so this skips gaps under one pixel,
					// where a single-pixel change would swing the zoom sharply.
					if ((mag0 < 1.0f) || (mag1 < 1.0f)) {
					} else {
						// Example: fingers 100 px apart last frame (10000) and 110 px now (12100)
						// give df = -2100, so add_distance grows by 2100.
						float df = mag0 - mag1;
						add_distance -= df;
					}
				} else if (dot > 0.5f) {
					adddiffx	=	0;
					adddiffy	=	0;
					
					// Only the second finger's motion is used, and its sign is reversed when
					// viewer_or_ar is true.
					if (viewer_or_ar == false) {
						adddiffx += t1.position.x - touchBefore1.position.x;
						adddiffy += t1.position.y - touchBefore1.position.y;
					} else {
						adddiffx -= t1.position.x - touchBefore1.position.x;
						adddiffy -= t1.position.y - touchBefore1.position.y;
					}
					
					add_pX		+=	adddiffx;
					add_pY		+=	adddiffy;
				}
			}
		}
		
		// 古いタッチ情報を保存
		if (touch_count == 1) {
			// Saved after the gesture code so next frame's deltas are measured against this frame.
			touchBefore0 = Input.GetTouch(0);
		} else if (touch_count >= 2) {
			touchBefore0 = Input.GetTouch(0);
			touchBefore1 = Input.GetTouch(1);
		}
		
		
		RotX	-=	addmovex * Time.deltaTime * 6;
		RotY	+=	addmovey * Time.deltaTime * 6;
		// Momentum shrinks by 0.7 each frame, e.g. 10, 7, 4.9, until within ±0.1, where it is set
		// to zero.
		if (addmovex < - 0.1f || 0.1f < addmovex)
		{
			addmovex	*=	0.7f;
		} else {
			addmovex	=	0;
		}
		if (addmovey < - 0.1f || 0.1f < addmovey)
		{
			addmovey	*=	0.7f;
		} else {
			addmovey	=	0;
		}
		
		point.x	-=	add_pX * Time.deltaTime * 0.10f;
		point.y	-=	add_pY * Time.deltaTime * 0.10f;
		if (add_pX < - 0.1f || 0.1f < add_pX)
		{
			add_pX	*=	0.7f;
		} else {
			add_pX	=	0;
		}
		if (add_pY < - 0.1f || 0.1f < add_pY)
		{
			add_pY	*=	0.7f;
		} else {
			add_pY	=	0;
		}
		//cameraの移動範囲指定
		if (point.x < -10)
		{
			point.x = -10;
		} else if (10 < point.x)
		{
			point.x = 10;
		}
		if (point.y < -10)
		{
			point.y = -10;
		} else if (10 < point.y)
		{
			point.y = 10;
		}
		
		// At 60 fps, add_distance 2100 adds about 0.028, then decays by 0.6 per frame; Distance
		// stays between 5 and 40.
		Distance	+=	add_distance * Time.deltaTime * 0.00080f;
		if (add_distance < - 0.1f || 0.1f < add_distance)
		{
			add_distance	*=	0.6f;
		} else {
			add_distance	=	0;
		}
		if ( Distance < 5f )
		{
			Distance = 5f;
		} else if ( 40f < Distance )
		{
			Distance = 40f;
		}
		
		Vector3		vt	 = point - b_point;
		mx	=	vt.x;
		my	=	vt.y;
		TPoint	+=	mx * vx + my * vy;
		
		//cameraの移動範囲指定
		if (20 < TPoint.x)
		{
			point.x	+=	20 - TPoint.x;
			TPoint.x = 20;
		}
		if (TPoint.x < - 20)
		{
			point.x	+=	- 20 - TPoint.x;
			TPoint.x = - 20;
		}
		if (20 < TPoint.y)
		{
			point.y	+=	20 - TPoint.y;
			TPoint.y = 20;
		}
		if (TPoint.y < - 20)
		{
			point.y	+=	- 20 - TPoint.y;
			TPoint.y = - 20;
		}

		
		Quaternion	rot	= Quaternion.Euler( RotX, RotY, RotZ );
		// The camera sits Distance units behind TPoint along its rotated forward axis.
		transform.position	= 	TPoint - (rot * (Vector3.forward * Distance));
		transform.rotation	= 	rot;
	}
	
	/// <summary>
	/// Also resets TPoint and b_point, so the next Update computes no leftover pan delta.
	/// </summary>
	public	void	camReset()
	{
		RotX = 0;
		RotY = 0;
		RotZ = 0;
		Distance	=	reset_Distance;
		point		=	reset_point;
		TPoint		=	reset_point;
		b_point		=	reset_point;
		add_distance=	0;
		add_pX		=	0;
		add_pY		=	0;
	}
	
	
	//	２次元ベクトルの長さの二乗を求める
	public float getSqrLengthVector2(Vector2 v) {
		// 2次元ベクトルの長さの二乗を計算 切り捨て誤差に注意
		float lengthSQ = v.x * v.x + v.y * v.y;

		// Squared lengths at or below float epsilon are returned as zero.
		if (lengthSQ > FLT_EPSILON) {
			return lengthSQ;
		}
		return 0.0f;
	}
}
