/*
 * Serializable save record of the player's selected aircraft, owned aircraft and their levels,
 * currency totals, special item counts, ship trials and VIP status.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerData
{
    public PlayerData()
    {

    }
    public int currentAircraft;
    public List<int> PlayerAircrafts;
    public List<int> PlayerAircraftLevels;
    public int TotalCoin;
    public int TotalDiamond;
    public int TotalStar;
    public int[] SpecialItems;
    public int[] SpecialItemsUsed;
    public int[] ShipID;
    public int[] NumberOfTryShip;
    public int VIP;
    public float vipPoint;
}
