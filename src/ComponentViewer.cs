/*
 * Base for screens: it holds a scene id and the screen that contains this one.
 */
using UnityEngine;

//界面的基类
public class ComponentViewer : MonoBehaviour
{
    protected int sceneId;

    //包含本界面的界面
    public ComponentViewer ParentViewer { get; set; }

    public int SceneId
    {
        get { return sceneId; }
        set { sceneId = value; }
    }
}
