/*
 * Shows the coin reward passed as the first show parameter, counting up linearly from 0 over 0.8
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UI;

public class IncreaseCoinPopup : Popup
{
    public Text txtCount;

    public override void OnShow(params object[] param)
    {
        // The cast throws unless the parameter is a boxed int.
        int coin = (int)param[0];
        SetCoin(coin);

        TweenUtil.Value(0f, coin, 0.8f, LeanTweenType.linear, v =>
        {
            SetCoin((int)v);
        });
    }

    void SetCoin(int coin)
    {
        txtCount.text = string.Format("+ {0}", Formatter.FormatNumber(coin));
    }
}
