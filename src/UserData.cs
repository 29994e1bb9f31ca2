/*
 * Data service for player data, opened after MasterData during startup.
 */
using UnityEngine;

public class UserData : DataService<UserData>
{
    public UserData() { }
}
