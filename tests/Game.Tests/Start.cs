/*
 * Boots the game from a data folder and waits until HomeScreen is current before a test acts. By
 * default the folder is a fresh temporary one, so each call begins with no saved data. Tests run
 * one at a time because they share the game's single instances, such as UIController.Instance.
 */
using System;
using System.IO;
using UI;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the Player does, from a data folder, and waits for HomeScreen.</summary>
static class Start
{
    public static string Game(string dataPath = null)
    {
        dataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
        Player.Setup(dataPath);
        Assert.True(Engine.RunUntil(() => UIController.Instance != null && UIController.Instance.GetCurrentScreen() is HomeScreen));
        Engine.Run(0.5f);
        return dataPath;
    }

    public static void Until(Func<bool> condition)
    {
        // Fails the test if the condition does not hold within the limit of 60.
        Assert.True(Engine.RunUntil(condition, 60));
    }
}

public class StartTests
{
    [Fact]
    public void FromAnEmptyFolderThePlayerReachesHomeWithTheStartingCoins()
    {
        Start.Game();
        var screen = Player.Show();
        Assert.Contains("screen HomeScreen", screen);
        Assert.Contains("element CoinElement: 500", screen);
    }
}
