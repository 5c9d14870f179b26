/*
 * Hides the new-feature hint once the feature is used and removes this component from its object.
 */
using UnityEngine;

//新功能提示
public class FunctionNotify : MonoBehaviour
{
    public GameObject hint;

    //功能已使用：隐藏提示，不再提示
    public void CallbackNotify()
    {
        Utils.SetActive(hint, false);
        Destroy(this);
    }
}
