/*
 * Drives an orbit camera from two-finger touch and runs a two-phase sequence with a look target
 * and the chikuwa objects. LateUpdate turns touches into static yaw and zoom steps that decay
 * every frame, wraps the angles, clamps the distance and the pivot TPoint, and then places the
 * camera behind that pivot. The static mainCase picks the phase. Cases 0 and 2 pin look_target to
 * the camera and arm pakuFlag. Case 1 drops look_target until it falls below y -30, then lets a
 * one-finger drag steer it and set chikuwaMoveValue. Start seeds the pose from the reset fields
 * and begins directly in the drag phase.
 */
using UnityEngine;

//------------------
//	外部カメラ移動
//------------------

public class ChikuwaCamera : MonoBehaviour
{
	public bool viewer_or_ar;	//モード切替用（0 = viewer ; 1 = ar）

    /// <summary>
    /// Shared by every instance; LateUpdate only reads it. Values 0 and 2 mean follow-the-camera,
    /// and 1 means drop-then-drag; Start sets it to 1.
    /// </summary>
    public static int mainCase;	//状態管理用

    /// <summary>
    /// Written each frame of the drag phase: zero without a drag, otherwise a negative step no
    /// lower than -0.1.
    /// </summary>
    public static float chikuwaMoveValue;	//竹輪の移動距離

    public GameObject look_target;	//ルックターゲット(視線情報)

    public GameObject chikuwa_target;	//竹輪	

    public GameObject chikuwa2;

    public GameObject chikuwa_atari;

    public GameObject chikuwa3;

    public GameObject chikuwa3_atari;

    //回転のモード
    public enum RotationAxes
    {
        MouseXAndY = 0,
        MouseX = 1,
        MouseY = 2,
    };

    //回転角度
    float _DEG_TO_RAD = 0.017453f;
    float _RAD_TO_DEG = 57.29577f;

    //カメラの向き
    public RotationAxes axes = RotationAxes.MouseXAndY;

    /// <summary>
    /// Orbit radius; overwritten by reset_Distance in Start and kept between 5 and 20 in
    /// LateUpdate.
    /// </summary>
    float Distance = 14f;   //カメラの位置z軸

    //回転のスピード
    public float SensitivityX = 15F;
    public float SensitivityY = 15F;

    //ズームのスピード
    public float ScroolSpeed = 5F;

    float RotX;
    float RotY;
    float RotZ;

    /// <summary>
    /// Pivot the camera orbits and faces; its x and y are clamped to plus or minus 20.
    /// </summary>
    Vector3 TPoint = Vector3.zero;
    Vector3 vx = Vector3.zero;
    Vector3 vy = Vector3.zero;

    Vector3 point;  //移動情報
    /// <summary>
    /// Copy of point taken at the start of each frame, so point - b_point is the pan made this
    /// frame.
    /// </summary>
    Vector3 b_point;
    public Vector3 reset_point; //移動リセット情報

    Vector3 targetPos = new Vector3(0, 0, 0);

    public Quaternion reset_rot;  //回転リセット情報

    public float reset_Distance;    //カメラ距離リセット

    float mx;
    float my;

    /// <summary>
    /// Consumed by the next LateUpdate, which clears it and restores the reset pose.
    /// </summary>
    public static bool cameraResetFlag;

    /// <summary>
    /// Per-frame rotation steps, static and so shared by all instances; each one decays by 0.7 per
    /// frame.
    /// </summary>
    static float addmovex;
    static float addmovey;

    /// <summary>
    /// Per-frame zoom step subtracted from Distance, so positive values bring the camera closer.
    /// </summary>
    static float adddistance;

    //パク関連
    Vector3 lastPos;
    /// <summary>
    /// 1 while look_target is falling, 2 once it has dropped and can be dragged.
    /// </summary>
    int pakuFlag;
    Vector3 pakuGoalPos;
    Vector3 pakuStartPos;

    Quaternion chikuwa2Rot;
    Vector3 chikuwa2Pos = Vector3.zero;

    Vector3 reset_targetPos = new Vector3(0, 0, 0);

    static float adddiffx;
    static float adddiffy;

    //タッチ回転・移動対応
    Touch touchBefore0;
    /// <summary>
    /// Baselines for the two-finger gesture, taken when a finger begins and again at the end of
    /// every two-finger frame.
    /// </summary>
    Touch touchBefore1;
    Touch touch0;
    Touch touch1;
	//********************

    void LateUpdate()
    {
        //移動が必要な情報
        Vector2 deltaPosition = Vector2.zero;

        b_point = point;

        int ts = Input.touchCount;  //タッチ検知数

        //カメラ位置リセットフラグ
        if (cameraResetFlag)
        {
            cameraResetFlag = false;
            //パラメータを復帰
            RotX = reset_rot.eulerAngles.x;
            RotY = reset_rot.eulerAngles.y;
            RotZ = reset_rot.eulerAngles.z;

            Distance = reset_Distance;
            point = reset_point;

            TPoint = reset_point;
            // Setting b_point as well makes this frame's pan zero, so the reset pose is not
            // shifted.
            b_point = reset_point;
        }

        //キャラクターの上下左右取得------
        Matrix4x4 CameraMatrix = Camera.mainCamera.transform.worldToLocalMatrix;
        vx = new Vector3(CameraMatrix.m00, CameraMatrix.m01, CameraMatrix.m02).normalized;
        vy = new Vector3(CameraMatrix.m10, CameraMatrix.m11, CameraMatrix.m12).normalized;
        //----------------------------

        //タッチ処理---------------------
        if (!DeviceMenu.iconHover && !DeviceMenu.iconHover2){
			if (ts >= 2)
			{  //2本指以上タッチ検知のときに処理
				touch0 = Input.GetTouch(0);
				touch1 = Input.GetTouch(1);

				if(touch0.phase == TouchPhase.Began){
					touchBefore0 = Input.GetTouch(0);
				}

				if(touch1.phase == TouchPhase.Began){
					touchBefore1 = Input.GetTouch(1);
				}

				if (touch0.phase == TouchPhase.Moved)
				{   //1本目のタッチポイントが移動
					Vector2[] touchVec = new Vector2[2];
					touchVec[0].x = touch0.position.x - touchBefore0.position.x;
					touchVec[0].y = touch0.position.y - touchBefore0.position.y;

					touchVec[1].x = touch1.position.x - touchBefore1.position.x;
					touchVec[1].y = touch1.position.y - touchBefore1.position.y;

					// A finger that has not moved normalizes to the zero vector, which gives a dot
					// of 0 and no change.
					touchVec[0].Normalize();
					touchVec[1].Normalize();

					// Above 0.5 the two strokes point within 60 degrees of each other, so this is
					// a parallel two-finger swipe rather than a pinch.
					float dot = Vector2.Dot(touchVec[0], touchVec[1]);

					if(dot > 0.5)
					{//両方のタッチポイントが移動
						//移動情報にタッチの移動先を追加
						moveObject.chikuwaT = 1f;
						adddiffx = 0;
						adddiffy = 0;
						// Only finger 1's motion is used: horizontal motion becomes yaw and
						// vertical motion becomes zoom. Example: 10 px right at deltaTime 0.016
						// adds 10 × 0.016 × 1.4 = 0.224 degrees to addmovey.
						adddiffx += (touch1.position.x - touchBefore1.position.x) * Time.deltaTime * 1.4f;
						adddiffy += (touch1.position.y - touchBefore1.position.y) * Time.deltaTime * 0.8f;

						//姿勢に回転	
						addmovey += adddiffx;
						//カメラの距離を回転とは別で更新する
						adddistance += adddiffy;
					}
				}

				// Baselines are refreshed every frame of two or more fingers, so each delta covers
				// one frame only.
				if (ts >= 2)
				{//二本めの前処理
					touchBefore0 = Input.GetTouch(0);
			        touchBefore1 = Input.GetTouch(1);
				}
	
	
			}else if(ts == 1){

				// A one-finger drag is read only in the drag phase; otherwise deltaPosition stays
				// zero.
				if (pakuFlag == 2)
				{
					touch0 = Input.GetTouch(0);
					//1本目のタッチポイントの移動量
					deltaPosition = touch0.deltaPosition;
				}

			}

		}
        //------------------------------

        RotY += addmovey;

        // Single-step wrap into [0, 360): 359.8 + 0.5 = 360.3 becomes 0.3. Only overshoots of less
        // than one turn are fully corrected.
        if (RotX >= 360)
        {
            RotX -= 360;
        }
        else if (RotX < 0 ){
            RotX += 360;
        }

        if (RotY >= 360)
        {
            RotY -= 360;
        }
        else if (RotY < 0 ){
            RotY += 360;
        }

        //減衰による慣性-----------

        if (addmovex < -0.01f || addmovex > 0.01f)
        {
            // Inertia: each frame keeps 70% of the step. A step of 1.0 falls below 0.01 after 13
            // frames (0.7^13 ≈ 0.0097) and is then set to zero.
            addmovex *= 0.7f;
        }
        else
        {
            addmovex = 0f;
        }

        if (addmovey < -0.01f || addmovey > 0.01f)
        {
            addmovey *= 0.7f;
        }
        else
        {
            addmovey = 0f;
        }

        // Swiping up lowers Distance, and the result is held between 5 and 20.
        Distance -=  adddistance;
        if (Distance <= 5)
        {
            Distance = 5;
        }
        else if (Distance > 20)
        {
            Distance = 20;
        }

        if (adddistance < -0.01f || adddistance > 0.01f)
        {
            adddistance *= 0.7f;
        }
        else { 
            adddistance = 0f;
        }


        //------------------------


        //移動量を求める
        Vector3 velocity3 = point - b_point;
        // Only the x and y of the pan are used; they are projected onto the camera's right and up
        // axes and added to the pivot.
        mx = velocity3.x;
        my = velocity3.y;

        //移動に減衰を追加
        TPoint += (mx * vx + my * vy);



        //z座標を指定します（移動制限もかけるならここ）
        if ( TPoint.x > 20 )
        {
            // The step is negative here, so point moves back by the overshoot and the next frame's
            // delta does not carry it past the limit again.
            point.x += 20 - TPoint.x;

            TPoint.x = 20;
        }
        if (TPoint.x < -20)
        {
            point.x += -20.0f - TPoint.x;

            TPoint.x = -20;
        }

        if (TPoint.y > 20)
        {
            point.y += 20 - TPoint.y;

            TPoint.y = 20;
        }

        if (TPoint.y < -20)
        {
            point.y += -20 - TPoint.y;

            TPoint.y = -20;
        }

        //カメラ位置調整
        Quaternion AfterRotation = Quaternion.Euler(RotX, RotY, RotZ);

        // Puts the camera Distance units back along its own view direction from TPoint, so it
        // always faces the pivot. Example: identity rotation, TPoint at the origin and Distance 14
        // give (0, 0, -14).
        transform.position = TPoint - AfterRotation * (Vector3.forward * Distance);

        transform.rotation = AfterRotation;

        switch (mainCase)
        {
            // Follow phase: look_target copies the camera pose, and both the camera position and
            // chikuwa2's pose are saved for the next case-1 pass.
            case 2:
            case 0:
                look_target.transform.position = transform.position;
                look_target.transform.rotation = transform.rotation;
                //チク友移動用・パク用
                reset_targetPos = look_target.transform.position;

                lastPos = transform.position;

                chikuwa2Pos = chikuwa2.transform.position;
                chikuwa2Rot = chikuwa2.transform.rotation;

                // Arms the drop, so the next case-1 frame starts by lowering look_target.
                pakuFlag = 1;
                chikuwa2.active = true;

                break;
            case 1:
                //パク処理
                if (pakuFlag == 1)
                {
                    //カンムリの向いた方角へ移動
                    targetPos = new Vector3(0, -200 * Time.deltaTime, 0);
                    // Drops look_target at 200 units per second, while chikuwa2 is pinned to its
                    // saved pose.
                    look_target.transform.position += targetPos;

                    chikuwa2.transform.position = chikuwa2Pos;
                    chikuwa2.transform.rotation = chikuwa2Rot;
                    //その先座標が-30になった時にしていが切り替わる
                    if (look_target.transform.position.y < -30)
                    {
                        // Below y -30 the drop ends, and the drag phase begins on the next frame.
                        pakuFlag = 2;
                    }
                }
                else if (pakuFlag == 2)
                {
                    chikuwa2.active = false;
                    chikuwa3.active = true;
                    chikuwa3_atari.active = true;

                    chikuwa2Pos = chikuwa2.transform.position;
                    chikuwa2Rot = chikuwa2.transform.rotation;

                    //移動先選択処理============================================================================
                    //真正面からの集約処理--------------------------------------------------------------------

                    //キャラクターの上下左右取得------
                    Matrix4x4 ChikuwaMatrix = chikuwa3.transform.worldToLocalMatrix;
                    // Rows 0 to 2 of chikuwa3's worldToLocalMatrix are its local axes in world
                    // space.
                    Vector3 localX = new Vector3(ChikuwaMatrix.m00, ChikuwaMatrix.m01, ChikuwaMatrix.m02).normalized;
                    Vector3 localY = new Vector3(ChikuwaMatrix.m10, ChikuwaMatrix.m11, ChikuwaMatrix.m12).normalized;
                    Vector3 localZ = new Vector3(ChikuwaMatrix.m20, ChikuwaMatrix.m21, ChikuwaMatrix.m22).normalized;
                    //------------------------------

                    chikuwa2.transform.position = (localX * 1.00f) + (localY * 1.00f) + (localZ * 1.00f);
                    // chikuwa2 takes chikuwa3's rotation. The line above puts it at the sum of
                    // chikuwa3's three unit axes, a world point within about 1.73 units of the
                    // origin.
                    chikuwa2.transform.rotation = chikuwa3.transform.rotation;

                    // Cleared every frame, so chikuwaMoveValue is non-zero only in frames with a
                    // drag.
                    chikuwaMoveValue = 0f;

                    //ルックターゲット操作処理
                    look_target.transform.position = reset_targetPos;

                    if (deltaPosition.x != 0 || deltaPosition.y != 0)
                    {
                        // After the first case-1 frame, targetPos starts as lastPos, which is set
                        // at the end of each case-1 frame. look_target therefore lands at lastPos
                        // plus this frame's drag × deltaTime × 400, raised by 1 on y, and the
                        // offset does not build up across frames.
                        targetPos += new Vector3((deltaPosition.x * Time.deltaTime) * 400, ((deltaPosition.y * Time.deltaTime) * 400) + 1, 0);
                        look_target.transform.position = targetPos;

                        // Drag speed sets a negative step with a floor of -0.1. Example: |dx| +
                        // |dy| = 40 at deltaTime 0.02 gives -0.04, while 200 would give -0.2 and
                        // is clamped to -0.1.
                        chikuwaMoveValue = -0.05f * Time.deltaTime * (Mathf.Abs(deltaPosition.x) + Mathf.Abs(deltaPosition.y));
                        if (chikuwaMoveValue < -0.1f)
                        {
                            chikuwaMoveValue = -0.1f;
                        }
                    }
                }

                //チク友用座標
                targetPos = lastPos;

                break;
            default:
                break;
        }
    }

    void Start()
    {
        // Freezes physics rotation if a Rigidbody is attached, so only this script turns the
        // camera.
        if (rigidbody)
        {
            rigidbody.freezeRotation = true;
        }

        point = reset_point;

        RotX = reset_rot.eulerAngles.x;
        RotY = reset_rot.eulerAngles.y;
        RotZ = reset_rot.eulerAngles.z;

        Distance = reset_Distance;

        TPoint = point;

        chikuwa3.active = false;
        chikuwa3_atari.active = false;

        // Starts in case 1 with pakuFlag 2, which is the drag phase, with chikuwa2 hidden.
        mainCase = 1;
        pakuFlag = 2;
        chikuwa2.active = false;

        // Fixed start point for look_target; it also becomes reset_targetPos and lastPos.
        look_target.transform.position = new Vector3(0, 6.445545f, -14.30775f);
        look_target.transform.rotation = Quaternion.identity;

        reset_targetPos = look_target.transform.position;

        lastPos = reset_targetPos;

        chikuwa2Pos = chikuwa2.transform.position;
        chikuwa2Rot = chikuwa2.transform.rotation;
    }

    //呼び出されるとZ軸回転＋Y軸回転を行った後のXベクトルを取ってくる
    float GetAngleX(Vector3 _v)
    {
        // The square root of a square is the absolute value, so the denominator is the vector's
        // length. The result is the elevation from the XY plane in degrees, from -90 to 90; a zero
        // vector gives NaN.
        float absX = Mathf.Sqrt(_v.x * _v.x);
        float absY = Mathf.Sqrt(_v.y * _v.y);
        float absZ = Mathf.Sqrt(_v.z * _v.z);
        return Mathf.Asin(_v.z / Mathf.Sqrt(absX * absX + absY * absY + absZ * absZ)) * _RAD_TO_DEG;
    }

    //呼び出されるとY軸回転を行った後のXベクトルを取ってくる
    float GetAngleZ(Vector3 _v)
    {
        float absX = Mathf.Sqrt(_v.x * _v.x);
        float absY = Mathf.Sqrt(_v.y * _v.y);
        // Angle of the XY projection from the y axis, in -90 to 90, then wrapped. For example,
        // (-1, 1, 0) gives -45, which is returned as 315.
        float az = Mathf.Asin(_v.x / Mathf.Sqrt(absX * absX + absY * absY)) * _RAD_TO_DEG;
        az = RoundAngle(az);

        return az;

    }
    //回転彼を丸めて0-360度で表現するようにする
    float RoundAngle(float _a)
    {
        // Negative values are mapped up first: -30 becomes 330 and -400 becomes 320. The final
        // modulo turns 370 into 10 and 360 into 0.
        if (_a < 0) {
            _a = 360.0f + (_a % 360.0f);
        }
        _a %= 360.0f;
        return _a;
    }

    //呼び出されるとベクトルを回転し戻る
    void Rotate3D(Vector3 _v1, float _ax, float _az, float _d, ref Vector3 _v2)
    {
        // Writes into _v2 the point _d away from _v1 at elevation _ax and azimuth _az, both in
        // degrees, with azimuth 0 pointing along -y. Example: _ax 0, _az 0 and _d 1 give _v1 + (0,
        // -1, 0).
        float cosAX = Mathf.Cos(_ax * _DEG_TO_RAD);
        _v2.x = _v1.x + (_d * cosAX * Mathf.Sin(_az * _DEG_TO_RAD));//x座標
        _v2.y = _v1.y - (_d * cosAX * Mathf.Cos(_az * _DEG_TO_RAD));//y座標
        _v2.z = _v1.z + (_d * Mathf.Sin(_ax * _DEG_TO_RAD));		//z座標
    }



}
