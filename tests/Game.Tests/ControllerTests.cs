/*
 * Checks the game controllers end to end against the stubbed engine. Each test boots the game with
 * Start.Game, or only Engine.Reset, then sends events, service calls or scripted Player commands.
 * It lets them run with Engine.Run, Start.Until or a "wait" command before asserting on the
 * singletons' state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ControllerTests
{
    [Fact]
    public void LoadSceneCallsBackOnceTheNewSceneHasStarted()
    {
        Start.Game();
        var oldCar = CarControl.Instance;
        float? curve = null;
        // The callback reads CurvedControl from the new scene, so a nonzero x shows it ran after
        // that scene started.
        GameController.Instance.LoadScene("Play", () => curve = CurvedControl.Instance.curVect.x);
        Start.Until(() => curve != null);
        Assert.NotEqual(0, curve);
        Assert.NotSame(oldCar, CarControl.Instance);
        // Unity-style objects compare equal to null once destroyed, so this passes when the scene
        // change destroyed the old car.
        Assert.True(oldCar == null);
    }

    [Fact]
    public void AWonEndGameQueuesTheRatePopupAndALostOneDoesNot()
    {
        Start.Game();
        // A lost game comes first, so the later check shows the popup comes from winning and not
        // from any end game.
        GameEvent.Instance.Notify("EndGame", new EndGameData { IsWin = false, StageId = 5 });
        Engine.Run(0.5f);
        Assert.Null(UIController.Instance.GetComponentInChildren<RatePopup>());

        GameEvent.Instance.Notify("EndGame", new EndGameData { IsWin = true, StageId = 5 });
        Engine.Run(0.5f);
        Assert.NotNull(UIController.Instance.GetComponentInChildren<RatePopup>());
    }

    [Fact]
    public void TheTestPanelsWinGoesHomeAndDropsTheStage()
    {
        Start.Game();
        foreach (var command in new[] { "HomeScreen.Play", "StageIcon.OnClick 1", "TestPanelElement.OnOff", "TestButton.OnClick 1", "wait 2" })
        {
            Player.Do(command);
        }
        Assert.Contains("popup RatePopup", Player.Show());
        Player.Do("wait 8");
        Assert.IsType<UI.HomeScreen>(UIController.Instance.GetCurrentScreen());
    }

    [Fact]
    public void PlayVideoSucceedsWhenTheVideoFinishesAndIsNotAvailableBeforeTheSdkStarts()
    {
        // Only Engine.Reset, without Start.Game, so PlayVideo must report NotAvailable at once;
        // calling the success callback fails the test.
        Engine.Reset();
        VideoErrorType? error = null;
        AdManager.Instance.PlayVideo(() => Assert.Fail("no video yet"), e => error = e);
        Assert.Equal(VideoErrorType.NotAvailable, error);

        Start.Game();
        bool success = false;
        AdManager.Instance.PlayVideo(() => success = true, e => Assert.Fail(e.ToString()));
        // Checked right after the call, so success must be reported within PlayVideo itself.
        Assert.True(success);
    }

    [Fact]
    public void SoundOffKeepsPlaySoundSilent()
    {
        Start.Game();
        var sources = ((AudioManager)AudioManager.Instance).GetComponentsInChildren<AudioSource>();
        AudioManager.Instance.SoundOff = true;
        AudioManager.Instance.PlaySound(SoundDefine.Win);
        // With sound off, every one-shot source that plays must be at volume 0; looping sources
        // are left out of the check.
        Assert.All(sources.Where(s => s.isPlaying && !s.loop), s => Assert.Equal(0, s.volume));

        AudioManager.Instance.SoundOff = false;
        AudioManager.Instance.PlaySound(SoundDefine.Win);
        Assert.Contains(sources, s => s.isPlaying && s.volume == 1);
    }
}
