/*
 * Runs the callback assigned to OnClickAction when clicked; clicks with no callback set do
 * nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TestButton : MonoBehaviour
{
    public Text Text;
    public Action OnClickAction { get; set; }

    public void OnClick()
    {
        if (OnClickAction != null)
        {
            OnClickAction();
        }
    }
}
