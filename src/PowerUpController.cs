/*
 * Applies power-ups to a player aircraft, both those queued in ListItemsToUse before a run and
 * those picked up during it, and times the temporary ones with coroutines on this object. The
 * object survives scene loads, so the queue is still there when a reloaded Game scene starts.
 * GameController calls SetUI before applying queued items, because Life, PowerMax and Shield
 * update the UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PowerUpController : MonoBehaviour
{
    public List<PowerUp> ListItemsToUse = new List<PowerUp>();
    /// <summary>
    /// The upgrade level saved before PowerMax raised it, restored when the boost ends.
    /// </summary>
    private int lastUpgradeCount { get; set; }
    /// <summary>
    /// The running shield countdown, kept so that a new shield can cancel it and restart the full
    /// duration.
    /// </summary>
    private Coroutine shieldTimer;

    #region Unity Events



    public static PowerUpController Instance { get; set; }

    private GameUI gameUI { get; set; }

    #endregion

    #region Protected method

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this);
    }

    #endregion

    #region Public methods

    public void SetUI(GameUI ui)
    {
        gameUI = ui;
    }

    public void ActivateItem(PowerUp id, float value, PlayerAircraft player)
    {
        Debug.Log("     " + id.ToString());
        switch (id)
        {
            case PowerUp.BulletUpgrade:
                // Bullet upgrades stop at the player's MaxUpgrade, so a pickup at the cap does
                // nothing.
                if (player.UpgradeCount < player.MaxUpgrade)
                {
                    player.UpgradeCount++;
                    player.Upgrade();

                }
                break;

            case PowerUp.Life:

                // Lives grow by one up to VipReward.reLifeTimeMax; the display is refreshed even
                // at the cap.
                if (player.Data.CurrentHP < VipReward.reLifeTimeMax)
                {
                    player.Data.CurrentHP++;
                }
                gameUI.UpdateLives((int)player.Data.CurrentHP);
                break;

            case PowerUp.PowerMax:

                // Already at maximum, including while a PowerMax is active. Returning early keeps
                // lastUpgradeCount from being overwritten with the boosted value.
                if (player.UpgradeCount == player.Aircraft.MaxUpgrade)
                {
                    return;
                }

                lastUpgradeCount = player.UpgradeCount;
                Debug.Log("Aura : " + player.Aircraft.MaxUpgrade);
                player.UpgradeCount = player.Aircraft.MaxUpgrade;
                player.Upgrade();

                gameUI.ShowPowerMaxAura(10);
                StartCoroutine(CoRemovePowerMax(player, 10));
                break;

            // Shield gives 20 s of invincibility; picking up another shield restarts the 20 s
            // instead of stacking.
            case PowerUp.Shield:

                player.IsInvincible = true;
                if (shieldTimer != null) StopCoroutine(shieldTimer);
                shieldTimer = StartCoroutine(CoRemoveShield(player, 20));

                gameUI.ShowShieldIcon(20);
                break;

            // Adds one diamond to the stored player data and saves at once.
            case PowerUp.GoldMagnet:

                DataController.Instance.Player.TotalDiamond++;
                DataController.Instance.SaveLocal();

                break;

            case PowerUp.Ship:

                player.UpgradeShip((int)value);
                player.Upgrade();

                break;
        }
    }

    /// <summary>
    /// After the boost, drops back to the level saved when PowerMax started.
    /// </summary>
    IEnumerator CoRemovePowerMax(PlayerAircraft player, float duration)
    {
        yield return new WaitForSeconds(duration);

        player.UpgradeCount = lastUpgradeCount;
        player.Upgrade();
    }


    IEnumerator CoRemoveShield(PlayerAircraft player, float duration)
    {
        yield return new WaitForSeconds(duration);

        player.IsInvincible = false;
    }
    #endregion
}
