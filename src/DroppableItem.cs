/*
 * Takes OnDrop messages and passes to subclasses only dropped objects that carry a DraggableItem;
 * other objects are ignored.
 */
using UnityEngine;

//接收拖放的基类
public abstract class DroppableItem : MonoBehaviour, IDroppable
{
    public void OnDrop(GameObject go)
    {
        DraggableItem dragItem = go.GetComponent<DraggableItem>();
        if (dragItem != null)
        {
            doDrop(dragItem);
        }
    }

    protected abstract void doDrop(DraggableItem dragItem);
}
