/*
 * Helpers that set an object's active state and instantiate a prefab under a parent with local
 * position zero and scale one.
 */
using UnityEngine;

public class Utils
{
    public static void SetActive(GameObject go, bool state)
    {
        go.SetActive(state);
    }

    //在parent下生成prefab的实例，位置归零，缩放为1
    public static GameObject getInst(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        return go;
    }
}
