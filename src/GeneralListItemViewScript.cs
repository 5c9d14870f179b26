using UnityEngine;

/// <summary>
/// 武将列表项
/// </summary>
public class GeneralListItemViewScript : DraggableItem
{
    public GeneralsListScript generalList;

    public GameObject EventReceiver { get; set; }
    public string FunctionName { get; set; }
    public bool IsBag { get; set; }
    public bool IsActivateLv { get; set; }
    public bool ShowSpecialty { get; set; }
    public bool IsInBuZhenScene { get; set; }

    private com.think.messages.GeneralResponse response;
    public com.think.messages.GeneralResponse Response
    {
        get { return response; }
        set
        {
            response = value;
            // Named after the general's id at a fixed width, so that name order is a stable order.
            if (response != null)
            {
                gameObject.name = response.General_id.ToString("D10");
            }
        }
    }

    //选中时通知EventReceiver
    void OnActivate(bool isChecked)
    {
        if (isChecked && EventReceiver != null)
        {
            EventReceiver.SendMessage(FunctionName, this, SendMessageOptions.DontRequireReceiver);
        }
    }
}
