/*
 * Hides the system cursor and moves this object's GUITexture with the mouse; a click locks the
 * cursor.
 */
using UnityEngine;

public class Cursor : MonoBehaviour
{
    private void DidLockCursor()
    {
        Debug.Log("Locking cursor");
        guiTexture.enabled = true;
        Screen.showCursor = false;
    }

    private void DidUnlockCursor()
    {
        Debug.Log("Unlocking cursor");
        guiTexture.enabled = false;
        Screen.showCursor = true;
    }

    private void OnMouseDown()
    {
        Debug.Log("On Mouse Down");
        guiTexture.enabled = true;
        Screen.showCursor = false;
        Screen.lockCursor = true;
    }

    private void Awake()
    {
        Screen.showCursor = false;
        guiTexture.enabled = true;
    }

    private void Update()
    {
        Vector3 MousePosition = Input.mousePosition;

        Rect Position = guiTexture.pixelInset;

        // The inset is relative to the object's position, so with the object at screen centre the
        // image's top-left corner sits on the mouse.
        Position.x = MousePosition.x - (Screen.width / 2);
        Position.y = MousePosition.y - (Screen.height / 2) - Position.height;

        guiTexture.pixelInset = Position;
    }
}
