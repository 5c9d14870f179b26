/*
 * On press, reads the id and ownership flag from the first GeneralsAttributeScript under objl and
 * queues a RequestFactory-built operation request through QueueCache. A release, or no attribute
 * script, sends nothing.
 */
using UnityEngine;

public class GeneralsOperationScript : MonoBehaviour {

    public GameObject objl;

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            GeneralsAttributeScript att = objl.GetComponentInChildren<GeneralsAttributeScript>();
            if (att != null)
            {
                //调用武将暴气槽操作
                this.SendGeneralsOperation(att.Id, att.HasOwnership);
            }
        }
    }

    //调用武将操作
    private void SendGeneralsOperation(int id, bool hasOwnership)
    {
        com.think.io.RequestWrapper rw;
        RequestFactory.GetGeneralsOperation(out rw, id, hasOwnership);
        com.think.io.QueueCache.instance.sendRequest(rw);
    }
}
