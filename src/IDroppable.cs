/*
 * Anything that accepts an object dropped on it through OnDrop.
 */
using UnityEngine;

//可以接收拖放的物体
public interface IDroppable
{
    void OnDrop(GameObject go);
}
