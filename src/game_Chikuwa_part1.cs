/*
 * Moves this object along its own up axis every frame while game_MeshMorpher.gamePlayMode is 1,
 * and leaves it still in any other mode. The helpers below turn a vector into an elevation angle
 * or a fraction of a turn, and place a point from two angles.
 */
using UnityEngine;

public class game_Chikuwa_part1 : MonoBehaviour {
	private static float	addmovex;		//	移動量


	private	Touch	touchBefore0;
	private	Touch	touchBefore1;
	private	Touch	touch0;
	private	Touch	touch1;
	
	//ラジアン角とオイラー角を変換するための変数
    private float _DEG_TO_RAD = 0.017453f;
    private float _RAD_TO_DEG = 57.29577f;


	void LateUpdate () {
		// タッチしている指の本数を取得
		int numTouches = Input.touchCount;


		switch( game_MeshMorpher.gamePlayMode ){
		case 0:
		case 2:
			break;

		case 1:
			if ( DeviceMenu.iconHover == false && DeviceMenu.iconHover2 == false )
				{	//	シングルタッチ

				if( numTouches==1 )
				{

						touch0 = Input.GetTouch(0);                   
					if( touch0.phase == TouchPhase.Began ) {
					
					}
				
				
					//スワイプの移動量 
					addmovex = touch0.deltaPosition.y;
					
				}
			}
					
				// Cleared on every mode-1 frame, so the step below is 0.1 per frame while the left
				// mouse button is held, and 0 otherwise.
				addmovex = 0;
				if ( Input.GetMouseButton ( 0 ) ) {
					//	クリック中
					addmovex = 0.1f;
				}
					
					
				Matrix4x4 _wmat = transform.worldToLocalMatrix;
				// For a rotation with uniform scale, row 1 of the world-to-local matrix is the
				// local Y axis in world space; normalizing removes the scale.
				Vector3 _localY = new Vector3 ( _wmat.m10, _wmat.m11, _wmat.m12 ).normalized;
				transform.position += _localY * addmovex;
				
			break;
		}
	}

	// Use this for initialization
	void Start () {

		}



	// 2Dベクトルから原点にある星が2Dベクトルを向く回転角を求める
	// デフォルトが y=0 なので +z に向けて角度を取れる
	float GetAngleX(Vector3 _v)
	{
	    float dx = Mathf.Sqrt(_v.x * _v.x);
	    float dy = Mathf.Sqrt(_v.y * _v.y);
	    float dz = Mathf.Sqrt(_v.z * _v.z);

		return Mathf.Asin(_v.z / Mathf.Sqrt(dx * dx + dy * dy + dz * dz)) * _RAD_TO_DEG;
	}

	float GetAngleZ(Vector3 _v)
	{
	    float dx = Mathf.Sqrt(_v.x * _v.x);
	    float dy = Mathf.Sqrt(_v.y * _v.y);

		// (1,1,0) gives 45 degrees, which RoundAngle turns into 0.125; (-1,1,0) gives -45, which
		// becomes 315 and then 0.875.
		float ret = Mathf.Asin(_v.x / Mathf.Sqrt(dx * dx + dy * dy)) * _RAD_TO_DEG;
		ret = RoundAngle(ret);
		return ret;
	}

	// 角度を0～1に丸める
	float RoundAngle(float _a)
	{
        if ( _a < 0 ) _a = 360 + _a;
        _a /= 360;
		return _a;
	}

	// x:x-z平面がビュー前面から真後ろを向くy軸回転角
	// y:+yから-yを向くz軸回転角
	void Rotate3D(Vector3 _v1, float _ax, float _az, float _d, ref Vector3 _v2)
	{
		// With both angles 0 the point sits _d below _v1 on y; with _az 90 it sits _d along +x
		// instead.
		float cosa = Mathf.Cos(_ax * _DEG_TO_RAD);
		_v2.x = _v1.x + (_d * cosa * Mathf.Sin(_az * _DEG_TO_RAD));
		_v2.y = _v1.y - (_d * cosa * Mathf.Cos(_az * _DEG_TO_RAD));
		_v2.z = _v1.z + (_d * Mathf.Sin(_ax * _DEG_TO_RAD));
		
	}




}
