/*
 * Shows a message and, after closing, runs the OK callback given second in the show data.
 */
using System;
using UnityEngine.UI;
using UI;

public class NotifyPopup : Popup
{
    public Text txtMessage;
    Action onOk;

    public override void OnShow(params object[] data)
    {
        txtMessage.text = (string)data[0];
        onOk = (Action)data[1];
    }

    public void OnOk()
    {
        Close(onOk);
    }
}
