/*
 * Boots the game. OnStart sets up rating and ads, then builds the UI behind a loading screen and
 * loads the Play scene. It also wires a click sound for every button and a win listener. Data
 * setup copies the packaged master database to persistent storage, registers models, and then
 * chains master data, user data and first-user setup in that order. Only once all of these finish
 * does InitSuccess load the car, show the home screen, show the banner and log the start event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UI;
using System.IO;

public class GameController : GameControllerBase<GameController>
{
    Queue<System.Action> actionQueue = new Queue<System.Action>();

    protected override void OnStart()
    {
        RateService.Instance.InitLocalize();
        AdManager.Instance.Init();
        InitUi();

        // Shared hook: every button click plays the click sound.
        ButtonExt.OnClickAction = (type) =>
        {
            AudioManager.Instance.PlaySound(SoundDefine.Click);
        };

        GameEvent.Instance.Listen<EndGameData>("EndGame", data =>
        {
            if (data.IsWin)
            {
                RateService.Instance.OnWin(data.StageId);
            }
        });
    }

    private void InitUi()
    {
        // Shown immediately so it covers the screen and popup loading, the scene load and the data
        // setup that follow.
        UIController.Instance.SwitchScreenImmediate<LoadingScreen>();

        UIController.Instance.LoadScreen<StageScreen>();
        UIController.Instance.LoadPopup<SettingPopup>();
        UIController.Instance.LoadPopup<RatePopup>();

        LoadScene("Play");

        InitData();
    }

    private void InitData()
    {
        var name = typeof(MasterData).Name;
        // Source and destination use the same name, the MasterData type name. The copy runs before
        // models are registered and MasterData.Init is called.
        CopyDb(name, name);

        MasterData.Instance.RegistModel<MasterStage>(DataCacheType.All);
        MasterData.Instance.RegistModel<MasterCar>(DataCacheType.All);

        UserData.Instance.RegistModel<UserInfo>(DataCacheType.All);
        UserData.Instance.RegistModel<UserStage>(DataCacheType.All);
        UserData.Instance.RegistModel<UserCar>(DataCacheType.All);

        // Each step starts only in the previous step's completion callback, ending in InitSuccess.
        MasterData.Instance.Init(typeof(MasterData).Name, () =>
        {
            UserData.Instance.Init(typeof(UserData).Name, () =>
            {
                UserDataService.Instance.InitFirstUserData(InitSuccess);
            });
        });

        // Both database connections are closed when this controller is destroyed.
        this.QueueOnDestroy(() =>
        {
            MasterData.Instance.CloseConnection();
            UserData.Instance.CloseConnection();
        });
    }

    private void CopyDb(string fromName, string toName)
    {
        var toPath = Path.Combine(Application.persistentDataPath, toName);
        // Reads the file from the assets folder inside the application package through a jar:file
        // URL. The loop busy-waits until the read finishes, then overwrites any existing copy.
        using var www = new WWW("jar:file://" + Application.dataPath + "!/assets/" + fromName);

        while (!www.isDone)
        {
        }

        File.WriteAllBytes(toPath, www.bytes);
    }

    private void InitSuccess()
    {
        CarControl.Instance.LoadCar();

        // Only the home-screen switch is delayed, by half a second; the banner and the start event
        // fire right away.
        this.After(0.5f, () =>
        {
            UIController.Instance.SwitchScreen<HomeScreen>();
        });
        AdManager.Instance.ShowBanner();

        Analytics.Instance.LogEvent(CommonEventLog.Start);
    }
}
