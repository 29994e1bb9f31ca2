/// <summary>
/// Plays a rewarded video through AdManager. On success it grants 400 coins, shows
/// IncreaseCoinPopup with that amount and unlocks the UI. On failure it shows a message for
/// unavailable or skipped videos, and an empty message for any other error value.
/// </summary>
public class WatchVideo : UserAction
{
    protected override void OnExecute()
    {
        AdManager.Instance.PlayVideo(() =>
        {
            const int reward = 400;
            Service<UserDataService>.Instance.IncreaseCoin(reward);
            UIController.Instance.ShowPopup<IncreaseCoinPopup>(null, reward);
            Success();
        }, (VideoErrorType error) =>
        {
            var message = string.Empty;
            switch (error)
            {
                case VideoErrorType.NotAvailable:
                    message = "Video not available\nPlease try it later";
                    break;
                case VideoErrorType.NotSuccess:
                    message = "Video was skipped";
                    break;
            }
            Error(message);
        });
    }
}
