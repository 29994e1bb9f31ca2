/*
 * An on/off button: each press flips IsOn and hands the new state to OnSwitch.
 */
using System;
using UnityEngine;

public class SwitchButton : MonoBehaviour
{
    public bool IsOn { get; set; }

    public Action<bool> OnSwitch { get; set; }

    public void Switch()
    {
        IsOn = !IsOn;
        if (OnSwitch != null)
        {
            OnSwitch(IsOn);
        }
    }
}
