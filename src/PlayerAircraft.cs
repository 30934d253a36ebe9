/*
 * Runs the player's ship. It picks its starting level, copies the selected ship's stats and damage
 * tables, lays out the muzzles for that ship and fires. Contact damages enemies and applies
 * pickups. Each hit costs one HP unless the ship is invincible. Upgrade recomputes the layout and
 * damage for the current UpgradeCount. On first death it pauses and offers a revive through a
 * video ad. ReLife then restores one HP and resumes firing, and the static isRelife flag triggers
 * the resume prompt.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

/// <summary>
/// player aircraft.
/// </summary>
public class PlayerAircraft : BaseUnit
{
    public int ShipID;
    /// <summary>
    /// Because it is static, all ships share it; Update shows the resume prompt once and clears it.
    /// </summary>
    public static bool isRelife = false;
    public BulletPattern Weapon;
    public float BaseBulletDamage = 0.5f;
    public float BaseFireRate = 0.2f;

    public string BulletID = "B3";

    public float BulletSpeed = 10f;

    public float UpgradeBulletDamage = 0.1f;
    public PlayerAircraftData Aircraft
    {
        get;
        set;
    }

    [SerializeField]
    private SpriteRenderer shield;
    [SerializeField]
    private SpriteRenderer powerMaxAura;

    public int UpgradeCount { get; set; }
    public float BaseFireRocketRate;

    public int MaxUpgrade;

    public GameObject[] lsLightShip;

    private void Awake()
    {
        if (!Global.Instance.isEditorMode)
        {
            if (Global.Instance.Type == GameType.Boss)
            {
                // Boss runs start at the saved level of the chosen ship, and other runs start at
                // the VIP level. Damage tables are read at UpgradeCount - 1, so the count must be
                // at least 1.
                UpgradeCount = Global.Instance.LevelShip[Global.Instance.ShipIDToUse];
            }
            else
            {
                UpgradeCount = VipReward.startWithBulletlevel;
            }
        }
        else
        {
            UpgradeCount = VipReward.startWithBulletlevel;
        }
        SetSkinActive(false);

        isEnemy = false;
    }

    protected override void Update()
    {
        base.Update();

        if (PlayerAircraft.isRelife)
        {
            GameController.Instance.gameUI.popup.Hide();
            GameController.Instance.gameUI.popup.ShowUp("Resume game ! ", false, true);
            GameController.Instance.gameUI.popup.AddOnButtonOK(ReLife);
            PlayerAircraft.isRelife = false;
        }
    }

    public void Activate(PlayerAircraftData aircraft)
    {
        // The data is rebuilt from the serialized fields, and UpgradeShip then swaps in the damage
        // table for the chosen ship.
        Aircraft = new PlayerAircraftData()
        {
            BaseBulletDamage = new float[15] { BaseBulletDamage, BaseBulletDamage, BaseBulletDamage, BaseBulletDamage, BaseBulletDamage, BaseBulletDamage, BaseBulletDamage, BaseBulletDamage, BaseBulletDamage, BaseBulletDamage, BaseBulletDamage, BaseBulletDamage, BaseBulletDamage, BaseBulletDamage, BaseBulletDamage },
            BaseFireRate = BaseFireRate,
            BulletID = BulletID,
            BulletSpeed = BulletSpeed,
            UpgradeBulletDamage = UpgradeBulletDamage,
            MaxUpgrade = 17,
        };
        // The order matters. UpgradeShip writes into Aircraft and sets ShipID, ChangeShip reads
        // ShipID and UpgradeCount, and Attack reads the installed table.
        UpgradeShip(Global.Instance.ShipIDToUse);
        ChangeShip();
        WakeUp();
        Attack(0);
    }

    public override void Attack(int index)
    {
        IsAttackStarted = true;

        Weapon.BulletScale = new Vector2(1, 1);
        Weapon.IsEnemy = false;
        Weapon.BulletSpeed = Aircraft.BulletSpeed;
        Weapon.BulletDamage = Aircraft.BaseBulletDamage[UpgradeCount - 1];
    }

    public override void OnHit(float damage, BaseUnit attacker = null)
    {
        // While invincible, the hit is absorbed and the shield snaps to white, then fades out over
        // 0.5 s after 0.2 s. Killing the old tween lets repeated hits restart the flash.
        if (IsInvincible)
        {
            shield.DOKill();
            shield.color = Color.white;
            shield.DOFade(0f, 0.5f).SetDelay(0.2f);
            return;
        }

        // Every hit costs exactly one HP, whatever damage was passed in.
        base.OnHit(1, attacker);
        GameController.Instance.UpdateLives((int)Data.CurrentHP);
    }

    public override void SelfDestroy()
    {
        // Runs once per death and only during play. ReLife moves the ship back to the "PlayerUnit"
        // layer.
        if (IsActive && GameController.Instance.State == GameState.IsPlaying)
        {
            IsActive = false;
            gameObject.layer = LayerMask.NameToLayer("Gameplay");
            if (Avatar != null)
            {
                SetSkinActive(false);
            }

            Weapon.StopFire();

            if (!GameController.Instance.isRating && !isShipResume)
                GameController.Instance.End(GameState.Lose);
        }
    }

    public override void UpdateHP(float value)
    {
        base.UpdateHP(value);
        // The offer appears only once, because ReLife sets isRelifed. The invoke runs on scaled
        // time and fires before ShowPopup freezes time.
        if (!isRelifed && Data.CurrentHP <= 0)
        {
            Invoke(nameof(ShowPopup), 1f);
        }
    }

    void ShowPopup()
    {
        // Gameplay stays frozen until OnButtonYes or ReLife restores the time scale. The No button
        // is relabelled to offer a video ad, and Yes ends the round as lost.
        Time.timeScale = 0;
        GameController.Instance.gameUI.popup.ShowUp("Do you want to resurrect your Spaceship?", true, false);
        GameController.Instance.gameUI.popup.SetOnButtonNo(OnButtonNo);
        GameController.Instance.gameUI.popup.txtBtnNo.text = "Video ads";
        GameController.Instance.gameUI.popup.AddOnButtonYes(OnButtonYes);
    }

    private void OnButtonYes()
    {
        Time.timeScale = 1;
        GameController.Instance.End(GameState.Lose);
    }

    void OnButtonNo()
    {
        Global.Instance.WatchVideoAdsIndex = 4;
        UnityMainThreadDispatcher.Instance().Enqueue(UnitySingletonPersistent<AdManager>.Instance.Show);
    }

    public void SetActivePlayer()
    {
        IsActive = true;
    }

    void ReLife()
    {
        AdManager.firebase.logEvent("level_finish_state", "{level_finish_state_user_do:" + 4 + "}");
        // Collision handling needs IsActive, which returns only after 2 s, so for that time enemy
        // contact does no damage.
        isRelifed = true;
        Time.timeScale = 1;
        Data.CurrentHP = 1;
        GameController.Instance.UpdateLives((int)Data.CurrentHP);
        gameObject.layer = LayerMask.NameToLayer("PlayerUnit");
        Invoke("SetActivePlayer", 2);
        isShipResume = false;
        SetSkinActive(true);
        Weapon.Fire(0);
    }

    /// <summary>
    /// on trigger
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        switch (collision.tag)
        {
            case "Unit":
                BaseUnit enemy = collision.GetComponent<BaseUnit>();
                // Both sides must be active and alive, so a dying unit cannot trade a second hit.
                if (IsActive && Data.CurrentHP > 0f && enemy.IsActive && enemy.Data.CurrentHP > 0)
                {
                    OnHit(1f);

                    EffectController.Instance.ShowExplosionEffect(transform.position);
                    enemy.SelfDestroy();
                }
                break;

            case "ItemUpgrade":
                ItemUpgrade item = collision.GetComponent<ItemUpgrade>();
                if (IsActive && Data.CurrentHP > 0)
                {
                    // The pickup is recycled before its effect applies, and the sound is skipped
                    // in editor mode.
                    item.SelfDestroy();
                    PowerUpController.Instance.ActivateItem(item.Type, item.Value, this);
                    if (!Global.Instance.isEditorMode)SoundController.Instance.PlaySingle(UISfxController.Instance.SfxItemSound);
                }
                break;
            case "ItemShip":
                ItemShip itemShip = collision.GetComponent<ItemShip>();
                if (IsActive && Data.CurrentHP > 0)
                {
                    itemShip.SelfDestroy();
                    PowerUpController.Instance.ActivateItem(PowerUp.Ship, itemShip.Value, this);
                    if (!Global.Instance.isEditorMode)SoundController.Instance.PlaySingle(UISfxController.Instance.SfxItemSound);
                }
                break;
        }
    }

    public void ChangeShip()
    {
        // Ships 0 and 1 fire UpgradeCount bullets from one muzzle with angle gaps of 1 and 2.5,
        // ship 3 fires 3 once UpgradeCount is above 1, and ship 4 fires one.
        switch (ShipID)
        {
            case 0:
                Weapon.MuzzlePositions = new Vector2[1] { new Vector2(0f, 0f) };
                Weapon.AngleGap = 1f;
                Weapon.NumSimultaneousBullets = Weapon.TotalBullets = UpgradeCount;
                break;
            case 1:
                Weapon.MuzzlePositions = new Vector2[1] { new Vector2(0, 0f) };
                Weapon.AngleGap = 2.5f;
                Weapon.NumSimultaneousBullets = Weapon.TotalBullets = UpgradeCount;
                break;
            case 2:
                // Ship 2 mirrors its muzzles about the centre, each pair 0.15 further out and 0.05
                // lower. With 5 muzzles, index 0 sits at (0,0), 1 and 4 at (±0.15,-0.1), and 2 and
                // 3 at (±0.3,-0.15); with 4, 0 and 3 sit at (±0.075,-0.05), 1 and 2 at (±0.225,-0.1).
                Weapon.MuzzlePositions = new Vector2[UpgradeCount];
                for(int i = 0; i < (UpgradeCount + 1) / 2; i++)
                {
                    if(UpgradeCount % 2 != 0)
                    {
                        if (i == 0)
                            Weapon.MuzzlePositions[i] = new Vector2(0, 0f);
                        else
                        {
                            Weapon.MuzzlePositions[i] = new Vector2(i * Mathf.Abs(0.15f), -0.05f - i * 0.05f);
                            Weapon.MuzzlePositions[UpgradeCount - i] = new Vector2(-i * Mathf.Abs(0.15f), -0.05f - i * 0.05f);
                        }
                    }
                    else
                    {
                        Weapon.MuzzlePositions[i] = new Vector2((i + 0.5f) * Mathf.Abs(0.15f), -0.05f - i * 0.05f);
                        Weapon.MuzzlePositions[UpgradeCount - i - 1] = new Vector2(-(i + 0.5f) * Mathf.Abs(0.15f), -0.05f - i * 0.05f);
                    }
                }
                Weapon.NumSimultaneousBullets = Weapon.TotalBullets = 1;
                break;
            case 3:
                Weapon.MuzzlePositions = new Vector2[1] { new Vector2(0, 0f) };
                if (UpgradeCount > 1)
                {
                    Weapon.NumSimultaneousBullets = Weapon.TotalBullets = 3;
                }
                break;
            case 4:
                Weapon.MuzzlePositions = new Vector2[1] { new Vector2(0, 0f) };
                Weapon.NumSimultaneousBullets = Weapon.TotalBullets = 1;
                break;
        }
    }

    public void Upgrade()
    {
        ChangeShip();
        // The level is UpgradeCount capped at PowerShip[ShipID]. Ships below 3 add the bonus for
        // each level above 1: a table value of 0.4 with a bonus of 0.1 gives 0.6 at level 3, and
        // 0.8 at level 8 with a cap of 5. Ships 3 and 4 use only the table (its last entry past
        // its end).
        if(ShipID < 3)
        {
            if(UpgradeCount <= Global.Instance.PowerShip[ShipID])
            {
                Weapon.BulletDamage = Aircraft.BaseBulletDamage[UpgradeCount - 1] + Aircraft.UpgradeBulletDamage * (UpgradeCount - 1);
            }
            else
            {
                Weapon.BulletDamage = Aircraft.BaseBulletDamage[Global.Instance.PowerShip[ShipID] - 1] + Aircraft.UpgradeBulletDamage * (Global.Instance.PowerShip[ShipID] - 1);
            }
        }
        else
        {
            if (UpgradeCount <= Global.Instance.PowerShip[ShipID])
            {
                Weapon.BulletDamage = Aircraft.BaseBulletDamage[Mathf.Min(UpgradeCount, Aircraft.BaseBulletDamage.Length) - 1];
            }
            else
            {
                Weapon.BulletDamage = Aircraft.BaseBulletDamage[Mathf.Min(Global.Instance.PowerShip[ShipID], Aircraft.BaseBulletDamage.Length) - 1];
            }
        }

        // At level 17 the aura turns on. Below that, a visible aura blinks out and is hidden, and
        // its alpha is reset to 0.5 for the next time it shows.
        if (UpgradeCount == Aircraft.MaxUpgrade)
        {
            powerMaxAura.gameObject.SetActive(true);
            return;
        }

        if (!powerMaxAura.gameObject.activeSelf)
            return;

        powerMaxAura.DOFade(0f, 0.1f).SetLoops(2, LoopType.Yoyo).OnComplete(() => {
            powerMaxAura.gameObject.SetActive(false);
            powerMaxAura.color = new Color(1, 1, 1, 0.5f);
        });
    }

    public void UpgradeShip(int value)
    {
        // Copies the prefab's look and stats and records it as the ship in use. MaxUpgrade takes
        // the saved level, while Aircraft.MaxUpgrade stays at 17.
        Avatar = AircraftAssetController.Instance.PlayerAircrafts[value].Avatar;
        BulletID = AircraftAssetController.Instance.PlayerAircrafts[value].BulletID;
        ShipID = AircraftAssetController.Instance.PlayerAircrafts[value].ShipID;
        BulletSpeed = Aircraft.BulletSpeed = AircraftAssetController.Instance.PlayerAircrafts[value].BulletSpeed;
        UpgradeBulletDamage = Aircraft.UpgradeBulletDamage = AircraftAssetController.Instance.PlayerAircrafts[value].UpgradeBulletDamage;

        Aircraft.MaxUpgrade = 17;
        SetSkinActive(true);
        transform.localScale = AircraftAssetController.Instance.PlayerAircrafts[value].transform.localScale;
        Global.Instance.ShipIDToUse = value;

        MaxUpgrade = Global.Instance.LevelShip[value];

        // Each case sets the lights, the damage table and the rates, then calls StopFire and Fire
        // so the new bullet and rate take effect. Ships 3 and 4 have 15 missile rates: levels 16
        // and 17 use the last.
        switch (value)
        {
            case 0:
                SetLight(0);
                Weapon.BulletID = BulletID;
                Aircraft.BaseBulletDamage = new float[17] { 0.4f, 0.4f, 0.4f, 0.4f, 0.4f, 0.4f, 0.4f, 0.4f, 0.4f, 0.4f, 0.4f, 0.4f, 0.4f, 0.4f, 0.4f, 0.4f, 0.4f };
                Weapon.BulletSpeed = Aircraft.BulletSpeed;
                Aircraft.BaseFireRate = 0.2f;
                Weapon.FireRate = 0.2f;
                Weapon.StopFire();
                Weapon.Fire(0f);
                break;
            case 1:
                SetLight(1);
                Weapon.BulletID = BulletID;
                Aircraft.BaseBulletDamage = new float[17] { 0.3f, 0.3f, 0.3f, 0.3f, 0.3f, 0.3f, 0.3f, 0.3f, 0.3f, 0.3f, 0.3f, 0.3f, 0.3f, 0.3f, 0.3f, 0.3f, 0.3f };
                Weapon.BulletSpeed = Aircraft.BulletSpeed;
                Aircraft.BaseFireRate = 0.2f;
                Weapon.FireRate = 0.2f;
                Weapon.StopFire();
                Weapon.Fire(0f);
                break;
            case 2:
                SetLight(2);
                Weapon.BulletID = BulletID;
                Aircraft.BaseBulletDamage = new float[17] { 0.6f, 0.6f, 0.6f, 0.6f, 0.6f, 0.6f, 0.6f, 0.6f, 0.6f, 0.6f, 0.6f, 0.6f, 0.6f, 0.6f, 0.6f, 0.6f, 0.6f };
                Weapon.BulletSpeed = Aircraft.BulletSpeed;
                Aircraft.BaseFireRate = 0.2f;
                Weapon.FireRate = 0.2f;
                Weapon.StopFire();
                Weapon.Fire(0f);
                break;
            case 3:
                SetLight(3);
                Weapon.BulletID = BulletID;
                Aircraft.BaseBulletDamage = new float[15] { 2f, 2.2f, 2.4f, 2.6f, 2.8f, 3f, 3.2f, 3.4f, 3.6f, 3.8f, 4f, 4.5f, 5f, 5.5f, 6f };
                Aircraft.BaseMissileFireRate = new float[15] { 3f, 2.5f, 2f, 1.8f, 1.8f, 1.4f, 1.4f, 1.2f, 1.2f, 1f, 0.9f, 0.7f, 0.5f, 0.5f, 0.5f };
                Aircraft.UpgradeBulletDamage = 0.1f;
                Weapon.BulletSpeed = Aircraft.BulletSpeed;
                Weapon.FireRate = 1f;
                Weapon.MissileFireRate = Aircraft.BaseMissileFireRate[Mathf.Min(UpgradeCount, 15) - 1];
                Weapon.StopFire();
                Weapon.Fire(0f);
                break;
            case 4:
                SetLight(4);
                Weapon.BulletID = BulletID;
                Aircraft.BaseBulletDamage = new float[17] { 1f, 1f, 1f, 1.5f, 2f, 2f, 2.5f, 2.5f, 3f, 3f, 3f, 3f, 3f, 3.5f, 4f, 4f, 4f };
                Aircraft.BaseMissileFireRate = new float[15] { 0.8f, 0.75f, 0.65f, 0.55f, 0.45f, 0.45f, 0.45f, 0.45f, 0.45f, 0.4f, 0.35f, 0.3f, 0.25f, 0.25f, 0.25f };
                Weapon.BulletSpeed = Aircraft.BulletSpeed;
                Weapon.FireRate = 1f;
                // The table overwrites the rate of 1, so level 1 fires every 0.8 s and level 13
                // and up every 0.25 s.
                Weapon.FireRate = Aircraft.BaseMissileFireRate[Mathf.Min(UpgradeCount, 15) - 1];
                Weapon.StopFire();
                Weapon.Fire(0f);
                break;
            default:    break;
        }
    }

    void SetLight(int index)
    {
        for (int i = 0; i < lsLightShip.Length; i++)
        {
            lsLightShip[i].SetActive(false);
        }
        lsLightShip[index].SetActive(true);
    }
}
