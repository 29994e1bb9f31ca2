/*
 * Shows a message and runs the yes or no callback after closing; the show data must be the
 * message, the yes action and the no action, in that order.
 */
using System;
using UnityEngine.UI;
using UI;

public class ConfirmPopup : Popup
{
    public Text txtMessage;
    Action onYes;
    Action onNo;

    public override void OnShow(params object[] data)
    {
        txtMessage.text = (string)data[0];
        onYes = (Action)data[1];
        onNo = (Action)data[2];
    }

    public void OnYes()
    {
        Close(onYes);
    }

    public void OnNo()
    {
        Close(onNo);
    }
}
