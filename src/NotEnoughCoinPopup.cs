/*
 * Tells the player they lack coins and offers a rewarded video; each press starts a new WatchVideo
 * action.
 */
using UnityEngine.UI;
using UI;

public class NotEnoughCoinPopup : Popup
{
    public Text Message;

    public override void OnShow(params object[] param)
    {
        Message.text = string.Format("Not enough coin\nWatch video to get\n{0} free coin", Formatter.FormatNumber(400));
    }

    public void WatchVideo()
    {
        new WatchVideo().Execute();
    }
}
