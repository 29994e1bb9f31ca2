/*
 * Checks the screen and popup layer: switching screens, the stage list's states and locks, the
 * home video reward, popup callbacks, and actions queued for a screen. Shown collects the active
 * views of one type under UIController, which lets a test assert that exactly one screen or popup
 * is open.
 */
using UnityEngine;
using System.Linq;
using UI;
using Screen = UI.Screen;
using Xunit;

public class UITests
{
    static View[] Shown<T>() where T : View
    {
        // ToArray<View> lets the result be compared element by element with expected View arrays.
        return UIController.Instance.GetComponentsInChildren<T>().Where(v => v.gameObject.activeSelf).ToArray<View>();
    }

    [Fact]
    public void SwitchingScreensShowsOneAtATimeWithItsParams()
    {
        Start.Game();
        UIController.Instance.SwitchScreen<StageScreen>();
        // SwitchScreen does not switch at once: HomeScreen is still current right after the call,
        // unlike with SwitchScreenImmediate.
        Assert.IsType<HomeScreen>(UIController.Instance.GetCurrentScreen());
        Start.Until(() => UIController.Instance.GetCurrentScreen() is StageScreen);
        Assert.Equal(new View[] { UIController.Instance.GetScreen<StageScreen>() }, Shown<Screen>());

        UIController.Instance.SwitchScreenImmediate<EndGameScreen>(3, 7);
        Engine.Run(1);
        Assert.Single(Shown<Screen>());
        // The two parameters passed on switching appear as the score text 3/7.
        Assert.Equal("3/7", UIController.Instance.GetScreen<EndGameScreen>().txtScore.text);
    }

    [Fact]
    public void TheStageListShowsWonNextAndLockedStagesAndOpensOnlyTheFirstTwo()
    {
        Start.Game();
        bool won = false;
        // Ending stage 1 with 5 marks it completed, so stage 2 becomes the next stage and stage 3
        // stays locked.
        UserDataService.Instance.ProcessEndGame(StageService.Instance.GetStage(1), 5, data => won = true);
        Start.Until(() => won);
        var icons = UIController.Instance.GetScreen<StageScreen>().listIcon.Elements.Take(3).Cast<StageIcon>().ToArray();
        // The placeholder icons' switchers get the three states a real icon prefab holds.
        foreach (var icon in icons)
        {
            foreach (var state in new[] { "Completed", "Next", "Lock" })
            {
                new GameObject(state).transform.SetParent(icon.switcher.transform);
            }
        }
        Player.Do("HomeScreen.Play");
        Start.Until(() => UIController.Instance.GetCurrentScreen() is StageScreen);
        // Exactly one child of each switcher is active, and the locked icon shows no number, hence
        // the trailing space.
        Assert.Equal(new[] { "Completed 1", "Next 2", "Lock " }, icons.Select(icon =>
            icon.switcher.transform.Cast<Transform>().Single(child => child.gameObject.activeSelf).name + " " + icon.txtNumber.text));

        // Clicking locked stage 3 leaves the list open, while stage 2 opens PlayScreen with its
        // target of six coins.
        Player.Do("StageIcon.OnClick 3");
        Engine.Run(1);
        Assert.IsType<StageScreen>(UIController.Instance.GetCurrentScreen());
        Player.Do("StageIcon.OnClick 2");
        Start.Until(() => UIController.Instance.GetCurrentScreen() is PlayScreen);
        Assert.Equal("0/6", UIController.Instance.GetScreen<PlayScreen>().scoreText.text);
    }

    [Fact]
    public void TheHomeVideoGivesFourHundredCoinsAndShowsThem()
    {
        Start.Game();
        Player.Do("VideoIconElement.PlayVideo");
        Player.Do("VideoRewardPopup.WatchVideo");
        Player.Do("wait 1");
        var screen = Player.Show();
        // The starting 500 plus the 400 reward.
        Assert.Contains("element CoinElement: 900", screen);
        Assert.Contains("popup IncreaseCoinPopup: + 400", screen);
    }

    [Fact]
    public void APopupsOnCloseRunsAfterItCloses()
    {
        Start.Game();
        bool? openAtClose = null;
        UIController.Instance.Notify("Hello", () => openAtClose = Shown<NotifyPopup>().Any());
        var popup = (NotifyPopup)Shown<NotifyPopup>().Single();
        // Null means the callback has not run while the popup is open; false after OnOk shows that
        // it ran once the popup was already hidden.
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
        // Confirm got no onNo callback, so OnNo closes the popup and runs nothing, which leaves
        // yes at 1.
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
        // Queued actions wait while another screen is current.
        Assert.Null(firstDone);

        UIController.Instance.SwitchScreenImmediate<HomeScreen>();
        Assert.NotNull(firstDone);
        // The second action waits until the first calls its done callback.
        Assert.False(second);
        firstDone();
        Assert.True(second);
    }
}
