/*
 * A click posts an OnCollect event with MessageSend as its data, unless IsSendMissionMessage is
 * off.
 */
using UnityEngine;

public class ItemTouch : MonoBehaviour
{
    [Header("Mouse Touch")]
    public bool IsSendMissionMessage = true;
    public string MessageSend = "11.0";

    protected void OnMouseDown()
    {
        if (IsSendMissionMessage)
        {
            EventDispatcher.Instance.PostEvent(EventID.OnCollect, MessageSend);
        }
    }
}
