/*
 * Drives a real stage through the engine and checks what the player sees: coin scoring, road
 * pieces, speed-up and winning, crashing, steering, and coins that pass out of reach. Each test
 * starts a fresh game through Start.Game and opens a stage whose own waves are switched off. It
 * then places pooled coins or enemies on the road by hand and runs the engine until the expected
 * screen or value appears.
 */
using System.Linq;
using System.Reflection;
using UI;
using UnityEngine;
using Xunit;

public class GameplayTests
{
    /// <summary>Plays a stage with no waves of its own, so each test lays out what the car meets.</summary>
    static PlayScreen PlayStage(int id = 1)
    {
        Start.Game();
        UIController.Instance.SwitchScreenImmediate<PlayScreen>(StageService.Instance.GetStage(id));
        WaveControl.Instance.playing = false;
        return UIController.Instance.GetScreen<PlayScreen>();
    }

    static T Pooled<T>() where T : ObjectPool
    {
        // Takes the first pooled object of this type that is not visible, so it is free to reuse;
        // First throws if every one is in use.
        return Engine.All<T>().First(o => !o.IsVisible);
    }

    [Fact]
    public void DrivingIntoACoinAddsOneToTheScoreOnce()
    {
        var screen = PlayStage();
        var coin = Pooled<CoinControl>();
        coin.StartWave(new Vector3(0, 0, 5));
        Start.Until(() => !coin.IsVisible);
        // The percent text is read shortly after the hit and again a second later, so the test
        // sees 10% before the final 20%.
        Engine.Run(0.3f);
        Assert.Equal("10%", screen.percentBar.txtPercent.text);
        Engine.Run(1);
        Assert.Equal("1/5", screen.scoreText.text);
        Assert.Equal("20%", screen.percentBar.txtPercent.text);
    }

    [Fact]
    public void TheRoadPiecesStayOnePatternLengthApart()
    {
        PlayStage();
        var loop = PatternLoop.Instance;
        Engine.Run(3);
        // patternArray is private, so it is read by reflection; renaming that field breaks this
        // test.
        var pieces = (GameObject[])typeof(PatternLoop).GetField("patternArray", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(loop);
        for (int i = 1; i < pieces.Length; i++)
        {
            // Compared to two decimal places.
            Assert.Equal(loop.patternLength, pieces[i].transform.position.z - pieces[i - 1].transform.position.z, 2);
        }
    }

    [Fact]
    public void TheFifthCoinSpeedsUpAndReachingTheTargetWinsTheStage()
    {
        var screen = PlayStage(2);
        for (int i = 1; i <= 5; i++)
        {
            Pooled<CoinControl>().StartWave(new Vector3(0, 0, 5 * i));
        }
        Start.Until(() => screen.speedUp.text == "SPEED UP");
        // Waits for both the label and the speed of 25 before adding a sixth coin, which meets
        // stage 2's target of six.
        Start.Until(() => CarControl.Instance.Speed == 25);

        Pooled<CoinControl>().StartWave(new Vector3(0, 0, 5));
        Start.Until(() => UIController.Instance.GetCurrentScreen() is EndGameScreen);
        Engine.Run(1);
        Assert.Equal("6/6", UIController.Instance.GetScreen<EndGameScreen>().txtScore.text);
        // 506 is the 500 starting coins checked in StartTests plus 6.
        Assert.Equal(506, UserDataService.Instance.GetUserInfo().Coin);
        Assert.True(StageService.Instance.IsCompleted(2));
    }

    [Fact]
    public void DrivingIntoAnEnemyEndsTheGameLost()
    {
        PlayStage();
        var enemy = Pooled<EnemyControl>();
        enemy.StartWave(new Vector3(0, 0, 10));
        Start.Until(() => UIController.Instance.GetCurrentScreen() is EndGameScreen);
        Assert.True(enemy.IsExplosion);
        Assert.Equal(PlayState.End, PlayController.Instance.playState);
        Engine.Run(1);
        Assert.Equal("0/5", UIController.Instance.GetScreen<EndGameScreen>().txtScore.text);
    }

    [Fact]
    public void SteeringMovesBetweenTheLanesAndStopsAtTheEdge()
    {
        PlayStage();
        var car = CarControl.Instance.transform;
        Player.Do("drag 300");
        Engine.Run(0.5f);
        Assert.Equal(2.55f, car.position.x, 2);
        Player.Do("drag 300");
        Engine.Run(0.5f);
        // A second drag from the right lane leaves x at 2.55, so steering stops at the edge
        // instead of moving further.
        Assert.Equal(2.55f, car.position.x, 2);
        Player.Do("drag -300");
        Engine.Run(0.5f);
        Assert.Equal(0, car.position.x, 2);
    }

    [Fact]
    public void CoinsPastTheStopPositionAreHidden()
    {
        PlayStage();
        var coin = Pooled<CoinControl>();
        // The coin sits in the lane at x 2.55 while the car stays at x 0, so it passes uncollected
        // and must be hidden without scoring.
        coin.StartWave(new Vector3(2.55f, 0, GameConst.STOP_POSITION_Z + 2));
        Engine.Step();
        Assert.True(coin.IsVisible);
        Start.Until(() => !coin.IsVisible);
        Assert.Equal("0/5", UIController.Instance.GetScreen<PlayScreen>().scoreText.text);
    }
}
