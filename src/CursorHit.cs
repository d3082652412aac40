/*
 * In each LateUpdate, while head look is enabled, points headLookT's HeadLookController at this
 * object.
 */
using UnityEngine;

//首の向き

public class CursorHit : MonoBehaviour
{
    //呼び出したい奴を入れる
    public GameObject headLookT;

    void LateUpdate()
    {
        if (HeadLookController.IsEnabled)
        {
            headLookT.GetComponent<HeadLookController>().setHeadLookTarget(transform.position);
        }
    }
}
