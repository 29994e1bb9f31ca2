/*
 * Records a rate click, then opens the app's store page by its identifier after the popup closes.
 */
using UnityEngine;
using UI;

public class RatePopup : Popup
{
    public void Rate()
    {
        Service<RateService>.Instance.PutUserInfo(info =>
        {
            info.ClickRateCount++;
        });

        Close(() =>
        {
            Application.OpenURL(string.Format("market://details?id={0}", Application.identifier));
        });
    }
}
