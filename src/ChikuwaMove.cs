/*
 * Returns this object to its start pose after defFlag is set to 1. Otherwise, while the right
 * button is held and ikLimb is enabled, it turns toward a mirrored mouse point.
 */
using UnityEngine;

public class ChikuwaMove : MonoBehaviour
{
    public static int defFlag;

    public float speed = 10, smooth = 2, tiltAngle = 10;

    Vector3 defPos = new Vector3(0f, 0f, 0f);
    Quaternion defRot = new Quaternion(0f, 0f, 0f, 0f);

    Vector3 nowPos = new Vector3(0f, 0f, 0f);
    Quaternion nowRot = new Quaternion(0f, 0f, 0f, 0f);

    Vector3 attackPos = new Vector3(0f, 0f, 0f);

    float mcount;

    void Start()
    {
        defPos = transform.position;
        defRot = transform.rotation;
    }

    void Update()
    {
        //初期位置復帰用
        if (defFlag == 1)
        {
            nowPos = transform.position;
            nowRot = transform.rotation;

            mcount = 0f;
            defFlag = 2;
        }

        if (defFlag == 2)
        {
            // At 2.5 per second the return takes 0.4 s, and Lerp clamps mcount values past 1.
            mcount += 2.5f * Time.deltaTime;

            transform.position = Vector3.Lerp(nowPos ,defPos, mcount);
            transform.rotation = Quaternion.Lerp(nowRot, defRot, mcount);

            if (mcount >= 1)
            {
                defFlag = 0;
            }
        }

        if (defFlag == 0 && ikLimb.IsEnabled && Input.GetMouseButton(1))
        {
            attackPos = Input.mousePosition;
            attackPos.z = 100.0f;
            attackPos = Camera.main.ScreenToWorldPoint(attackPos);
            // Negating x and y mirrors the point through the z axis.
            attackPos.x *= -1;
            attackPos.y *= -1;

            transform.LookAt(attackPos);
        }
    }
}
