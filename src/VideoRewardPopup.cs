/*
 * Offers a 400-coin video reward: the label is set once in Start, and WatchVideo starts a new
 * WatchVideo action.
 */
using UnityEngine;
using UnityEngine.UI;
using UI;

public class VideoRewardPopup : Popup
{
    public Text txtCount;

    void Start()
    {
        txtCount.text = string.Format("+ {0}", Formatter.FormatNumber(400));
    }

    public override void OnShow(params object[] param)
    {
    }

    public void WatchVideo()
    {
        new WatchVideo().Execute();
    }
}
