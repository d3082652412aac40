/*
 * Like CursorHit: feeds this object's position to headLookT's HeadLookController while head look
 * is enabled.
 */
using UnityEngine;

public class CursorHit2 : MonoBehaviour
{
    public GameObject headLookT;

    void LateUpdate()
    {
        if (HeadLookController.IsEnabled)
        {
            headLookT.GetComponent<HeadLookController>().setHeadLookTarget(transform.position);
        }
    }
}
