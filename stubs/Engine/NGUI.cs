// Replaces the NGUI widgets that the scripts use: only the members that they call, worked out from
// those callers.
using System;
using System.Collections.Generic;
using UnityEngine;

// Lays the active children of its object out in rows, in name order.
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine = 5;

    public static int SortByName(Transform a, Transform b)
    {
        return string.Compare(a.name, b.name);
    }

    public void Reposition()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeSelf)
            {
                list.Add(transform.GetChild(i));
            }
        }
        list.Sort(SortByName);
        for (int i = 0; i < list.Count; i++)
        {
            list[i].localPosition = new Vector3(cellWidth * (i % maxPerLine), -cellHeight * (i / maxPerLine), 0f);
        }
    }
}

// Checking one unchecks the others under radioButtonRoot; each change of state is sent to
// eventReceiver as functionName.
public class UICheckbox : MonoBehaviour
{
    public GameObject eventReceiver;
    public string functionName = "OnActivate";
    public Transform radioButtonRoot;
    private bool mChecked;

    public bool isChecked
    {
        get { return mChecked; }
        set
        {
            if (mChecked == value)
            {
                return;
            }
            if (value && radioButtonRoot != null)
            {
                foreach (UICheckbox c in radioButtonRoot.GetComponentsInChildren<UICheckbox>())
                {
                    if (c != this)
                    {
                        c.isChecked = false;
                    }
                }
            }
            mChecked = value;
            if (eventReceiver != null)
            {
                eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    void OnClick()
    {
        if (enabled)
        {
            isChecked = true;
        }
    }
}

public class UILabel : MonoBehaviour
{
    public string text;
}

public class UISprite : MonoBehaviour
{
}

public class UIDraggablePanel : MonoBehaviour
{
}

// Runs frame by frame from its start over duration, eased by method.
public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseInOut
    }

    public Method method = Method.Linear;
    public float duration = 1f;
    private float elapsed;

    void Update()
    {
        elapsed += Engine.deltaTime;
        float t = Math.Min(1f, elapsed / duration);
        if (method == Method.EaseInOut)
        {
            t = t * t * (3f - 2f * t);
        }
        Sample(t);
        if (elapsed >= duration)
        {
            enabled = false;
        }
    }

    protected abstract void Sample(float factor);
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Sample(float factor)
    {
        transform.localScale = from + (to - from) * factor;
    }
}
