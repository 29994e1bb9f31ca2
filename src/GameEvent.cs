/*
 * Holds the payload for the EndGame notification and defines the game's EventNotifier singleton.
 */
using Common;

public class EndGameData
{
    public int StageId;
    public bool IsWin;
}

public class GameEvent : EventNotifier<GameEvent>
{
}
