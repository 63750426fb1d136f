using UnityEngine;
using UnityEngine.UI;


public class ImagePro : Image
{
    bool flag;
    /// <summary>
    /// The hit is re-tested only on the frame the left button goes down; other frames return the
    /// last result, false at first. It counts only if there is a 2D collider under the mouse and it
    /// belongs to this object.
    /// </summary>
    public override bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
        if (Input.GetMouseButtonDown(0))
        {
            var hit = Physics2D.Raycast(eventCamera.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit.collider != null)
            {
                if (hit.transform.gameObject.GetInstanceID() == gameObject.GetInstanceID())
                {
                    flag = true;
                }
                else
                {
                    flag = false;
                }
            }
            else
            {
                flag = false;
            }
        }
        return flag;
    }
}
