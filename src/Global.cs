/*
 * Scene-wide singleton holding the current session's level, wave, mode, boss flag, bet amounts and
 * ship selection; Awake registers the instance and sets defaults, so reads through Instance before
 * any Awake return null.
 */
using UnityEngine;
public class Global : MonoBehaviour
{
    public bool isEditorMode = false;
    public bool IsClosedOnEsc;

    private static Global _instance;
    public static Global Instance
    {
        get
        {
            return _instance;
        }
        set
        {
            _instance = value;
        }
    }
    public bool isBoss = false;
    public int BossNumber;

    public int Level { get; set; }
    public int Wave { get; set; }
    public GameMode Mode { get; set; }
    public GameType Type { get; set; }
    public int NumPvpPlayers { get; set; }

    public int MultiplayBetCoin { get; set; }
    public int MultiplayBetGems { get; set; }
    public int WatchVideoAdsIndex = 0;
    public int ShipIDToUse = 0;
    public int clickAds = 0;
    public int[] LevelShip;
    public int[] PowerShip;

    public bool isTouchCentre;
    public bool isPause;


    private void Awake()
    {
        // The last Global to wake becomes Instance.
        _instance = this;
        Level = Wave = 1;

        ShipIDToUse = 0;
        LevelShip = new int[5];
        PowerShip = new int[5];
        // Five ship slots, each starting at level 10 and power 10.
        for (int i = 0; i < 5; i++)
        {
            LevelShip[i] = 10;
            PowerShip[i] = 10;
        }
    }

}
