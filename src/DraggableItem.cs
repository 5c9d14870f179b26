/*
 * Remembers an item's parent and local position when it is pressed, moves it by each drag delta
 * unless SkipDragSelf is set, and Back puts it back in the remembered place.
 */
using UnityEngine;

/// <summary>
/// 可拖动的物体：按下时记住位置，拖放没有接收时放回原处
/// </summary>
public class DraggableItem : MonoBehaviour
{
    private Transform mParent;
    private Vector3 mPosition;

    //不拖动自己
    public bool SkipDragSelf { get; set; }

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            mParent = transform.parent;
            mPosition = transform.localPosition;
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (!SkipDragSelf)
        {
            transform.localPosition += new Vector3(delta.x, delta.y, 0f);
        }
    }

    //放回原处
    public void Back()
    {
        if (mParent != null)
        {
            transform.parent = mParent;
            transform.localPosition = mPosition;
            // Cleared so that Back does nothing until the next press.
            mParent = null;
        }
    }

    void CheckParent()
    {
        Back();
    }
}
