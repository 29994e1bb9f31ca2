/*
 * Checks the user and master data services against the stubbed engine. Each test boots with
 * Start.Game, which returns the data folder, calls a service, waits with Start.Until for its
 * callback, a popup or a logged error, and then asserts on the stored values. Passing that folder
 * back to Start.Game restarts the game over the saved data, which is how persistence and the
 * all-or-nothing batch are checked.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DataTests
{
    [Fact]
    public void FirstRunCreatesTheUserDataAndARestartReadsItBack()
    {
        var dataPath = Start.Game();
        var info = UserDataService.Instance.GetUserInfo();
        // These are the first-run values; the restart below expects 500 + 70 = 570.
        Assert.Equal(500, info.Coin);
        Assert.Equal("1", info.CurCar);

        bool saved = false;
        UserDataService.Instance.IncreaseCoin(70, () => saved = true);
        Start.Until(() => saved);

        Start.Game(dataPath);
        Assert.Equal(570, UserDataService.Instance.GetUserInfo().Coin);
    }

    [Fact]
    public void ADataBatchWritesAllOrNothing()
    {
        var dataPath = Start.Game();
        var batch = UserData.Instance.NewDataBatch();
        batch.Put(new UserCar { Id = "3" });
        // A MasterCar in a user data batch must fail the whole batch, so the UserCar put before it
        // must not be stored either.
        batch.Put(new MasterCar { Id = "3" });
        bool done = false;
        int errors = Debug.Errors.Count;
        batch.Execute(() => done = true);
        // Waits for a logged error rather than for the callback, which must never run.
        Start.Until(() => Debug.Errors.Count > errors);
        Assert.False(done);

        Start.Game(dataPath);
        Assert.Null(UserData.Instance.Get<UserCar>("3"));
    }

    [Fact]
    public void BuyingACarTakesItsCostAndOwnsIt()
    {
        Start.Game();
        var car = CarService.Instance.GetCar("2");
        bool failed = false;
        // Car 2 costs 1000 and a new user has 500, so the purchase fails and shows a NotifyPopup,
        // which the test closes with OnOk before checking failed.
        CarService.Instance.BuyCar(car, () => { }, () => failed = true);
        Start.Until(() => UIController.Instance.GetComponentInChildren<NotifyPopup>() != null);
        UIController.Instance.GetComponentInChildren<NotifyPopup>().OnOk();
        Assert.True(failed);
        Assert.False(CarService.Instance.IsUnlock("2"));

        bool bought = false;
        UserDataService.Instance.IncreaseCoin(1000);
        CarService.Instance.BuyCar(car, () => bought = true, () => { });
        Start.Until(() => bought);
        // 500 + 1000 - 1000 leaves 500; a bought car also becomes the current car.
        Assert.Equal(500, UserDataService.Instance.GetUserInfo().Coin);
        Assert.True(CarService.Instance.IsUnlock("2"));
        Assert.True(CarService.Instance.IsCurrentCar("2"));
    }

    [Fact]
    public void ProcessEndGameRecordsAStageOnceAndOnlyWhenWon()
    {
        Start.Game();
        var stage = StageService.Instance.GetStage(2);
        ProcessEndGameData lost = null, won = null, again = null;
        // TargetScore - 1 is the highest losing score and TargetScore the lowest winning one; the
        // third, higher score is not reported as completed again, since the stage already is.
        UserDataService.Instance.ProcessEndGame(stage, stage.TargetScore - 1, data => lost = data);
        Start.Until(() => lost != null);
        Assert.False(StageService.Instance.IsCompleted(2));

        UserDataService.Instance.ProcessEndGame(stage, stage.TargetScore, data => won = data);
        Start.Until(() => won != null);
        UserDataService.Instance.ProcessEndGame(stage, stage.TargetScore + 3, data => again = data);
        Start.Until(() => again != null);
        Assert.False(lost.IsCompleted);
        Assert.True(won.IsCompleted);
        Assert.Equal("2", won.StageId);
        Assert.False(again.IsCompleted);
        Assert.True(StageService.Instance.IsCompleted(2));
    }

    [Fact]
    public void TheShippedMasterDataHoldsFiveCarsInOrderAndAHundredStages()
    {
        Start.Game();
        var cars = CarService.Instance.GetAllCar();
        Assert.Equal(new[] { "1", "2", "3", "4", "5" }, cars.Select(c => c.Id));
        Assert.Equal(new[] { 0, 1000, 2000, 3000, 4000 }, cars.Select(c => c.Cost));
        Assert.Equal(104, StageService.Instance.GetStage(100).TargetScore);
    }
}
