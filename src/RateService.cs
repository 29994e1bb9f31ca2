/*
 * Decides when to ask for a rating and keeps the related flags in UserInfo through DataService. A
 * win on stage 5, 15 or 25 sets ShowRatePopup while rate clicks are fewer than two. While the flag
 * is set and the game is online, the popup is queued for the home screen, and the flag is cleared
 * when it opens. It also loads the Localize text resource into Localize.
 */
using System.Collections.Generic;
using UnityEngine;
using UI;

public class RateService : Service<RateService>
{
    const int MaxClickRate = 2;
    HashSet<int> _rateStages;

    public RateService()
    {
        _rateStages = new HashSet<int>();
        _rateStages.Add(5);
        _rateStages.Add(15);
        _rateStages.Add(25);
    }

    public void InitLocalize()
    {
        string textSrc = Resources.Load<TextAsset>("Localize").text;
        Service<Localize>.Instance.Init(textSrc);
    }

    public void OnWin(int stageId)
    {
        UserInfo info = GetUserInfo();
        if (_rateStages.Contains(stageId) && info.ClickRateCount < MaxClickRate)
        {
            PutUserInfo(_info => _info.ShowRatePopup = true);
        }

        if (info.ShowRatePopup && GameController.Instance.InternetConnected)
        {
            UIController.Instance.QueueAction<HomeScreen>(onSuccess =>
            {
                PutUserInfo(_info => _info.ShowRatePopup = false);
                UIController.Instance.ShowPopup<RatePopup>(onSuccess);
            });
        }
    }

    public UserInfo GetUserInfo()
    {
        return DataService<UserData>.Instance.GetOne<UserInfo>();
    }

    public void PutUserInfo(System.Action<UserInfo> onUpdate, System.Action onSuccess = null)
    {
        UserInfo info = GetUserInfo();
        // Reads the info, applies the change, then saves it; onSuccess is handed on to Put.
        onUpdate(info);
        DataService<UserData>.Instance.Put(info, onSuccess);
    }
}
