/*
 * Player record: coins, current car id, counters for ads, plays and rate clicks, and a rate-popup
 * flag.
 */
using UnityEngine;

public class UserInfo : Model
{
    public int Coin { get; set; }
    public string CurCar { get; set; }

    public int InterstitialCounter { get; set; }
    public int PlayCount { get; set; }
    public int ClickRateCount { get; set; }

    public bool ShowRatePopup { get; set; }
}
