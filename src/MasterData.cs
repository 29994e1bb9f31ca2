/*
 * Data service for master tables, opened during GameController's startup.
 */
using UnityEngine;

public class MasterData : DataService<MasterData>
{
    public MasterData()
    {
    }
}
