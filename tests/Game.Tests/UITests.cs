using UnityEngine;
using System.Linq;
using UI;
using Screen = UI.Screen;
using Xunit;

public class UITests
{
    static View[] Shown<T>() where T : View
    {
        return UIController.Instance.GetComponentsInChildren<T>().Where(v => v.gameObject.activeSelf).ToArray<View>();
    }

    [Fact]
    public void SwitchingScreensShowsOneAtATimeWithItsParams()
    {
        Start.Game();
        UIController.Instance.SwitchScreen<StageScreen>();
        Assert.IsType<HomeScreen>(UIController.Instance.GetCurrentScreen());
        Start.Until(() => UIController.Instance.GetCurrentScreen() is StageScreen);
        Assert.Equal(new View[] { UIController.Instance.GetScreen<StageScreen>() }, Shown<Screen>());

        UIController.Instance.SwitchScreenImmediate<EndGameScreen>(3, 7);
        Engine.Run(1);
        Assert.Single(Shown<Screen>());
        Assert.Equal("3/7", UIController.Instance.GetScreen<EndGameScreen>().txtScore.text);
    }

    [Fact]
    public void APopupsOnCloseRunsAfterItCloses()
    {
        Start.Game();
        bool? openAtClose = null;
        UIController.Instance.Notify("Hello", () => openAtClose = Shown<NotifyPopup>().Any());
        var popup = (NotifyPopup)Shown<NotifyPopup>().Single();
        Assert.Null(openAtClose);
        popup.OnOk();
        Assert.False(openAtClose);
    }

    [Fact]
    public void ConfirmRunsOnYesForYesAndNothingForNoWithoutOnNo()
    {
        Start.Game();
        int yes = 0;
        UIController.Instance.Confirm("Sure?", () => yes++);
        ((ConfirmPopup)Shown<ConfirmPopup>().Single()).OnYes();
        Assert.Equal(1, yes);

        UIController.Instance.Confirm("Sure?", () => yes++);
        ((ConfirmPopup)Shown<ConfirmPopup>().Single()).OnNo();
        Assert.Equal(1, yes);
        Assert.Empty(Shown<Popup>());
    }

    [Fact]
    public void ActionsQueuedForHomeRunWhenItIsShownOneAfterTheOther()
    {
        Start.Game();
        UIController.Instance.SwitchScreenImmediate<StageScreen>();
        System.Action firstDone = null;
        bool second = false;
        UIController.Instance.QueueAction<HomeScreen>(done => firstDone = done);
        UIController.Instance.QueueAction<HomeScreen>(done => second = true);
        Assert.Null(firstDone);

        UIController.Instance.SwitchScreenImmediate<HomeScreen>();
        Assert.NotNull(firstDone);
        Assert.False(second);
        firstDone();
        Assert.True(second);
    }
}
