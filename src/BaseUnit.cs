/*
 * Base of every ship in a round: the enemies, the bosses and the player. SetUpData turns a wave
 * file's unit into data and calls SetUp, which also copies the unit's weapons from the loaded
 * bullet patterns. StartToMove flies the unit along its move pattern by its squad state and wakes
 * it up after its move delay. A free enemy starts firing once it is on screen; squads are told to
 * by UnitController. Hits lower HP; at zero an enemy scores, explodes, leaves the wave, may drop an
 * item and goes back to the pool.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BaseUnit : BaseEntity
{
    public BaseUnitData Data { get; set; }
    public Transform Target;
    public bool isEnemy = true;
    public bool IsAttackStarted { get; set; }
    /// <summary>
    /// Set once the player has been revived, so a second death ends the round.
    /// </summary>
    public bool isRelifed;
    /// <summary>
    /// True until ReLife clears it: the first death offers a revive instead of ending the round.
    /// </summary>
    public bool isShipResume = true;
    public float followDelay;
    public Vector2 SquadPos { get; set; }

    private List<BulletPattern> weapons = new List<BulletPattern>();

    public virtual void SetUp(BaseUnitData data)
    {
        Data = data;
        Data.CurrentHP = Data.HP;
        IsActive = false;
        IsAttackStarted = false;
        Target = UnitController.Instance.SamplePlayer.transform;

        foreach (BulletPattern weapon in weapons)
        {
            Destroy(weapon.gameObject);
        }
        weapons.Clear();
        for (int i = 0; i < Data.Weapons.Count; i++)
        {
            BulletPattern source;
            if (!BulletPatternsController.Instance.BulletPatterns.TryGetValue(Data.Weapons[i], out source))
            {
                continue;
            }
            GameObject o = new GameObject(Data.Weapons[i]);
            o.transform.SetParent(transform, false);
            BulletPattern weapon = o.AddComponent<BulletPattern>();
            Utility.CopyComponent(source, weapon);
            weapon.BulletID = Data.BulletID;
            weapon.BulletSpeed = Data.BulletSpeed;
            weapon.FireRate = Data.FireRate;
            weapon.Cooldown = Data.FireRate;
            weapons.Add(weapon);
        }
    }

    public void SetUpData(XMLUnit unit)
    {
        List<string> weaponNames = new List<string>();
        foreach (string w in unit.Weapons.Split(','))
        {
            if (!string.IsNullOrEmpty(w))
            {
                weaponNames.Add(w);
            }
        }

        SetUp(new BaseUnitData
        {
            SpawnName = unit.SpawnName,
            MovePattern = unit.MovePattern,
            BulletPattern = unit.BulletPattern,
            BulletID = unit.BulletID,
            FireRate = unit.FireRate,
            FireDelay = unit.FireDelay,
            BulletSpeed = unit.BulletSpeed,
            HP = unit.HP,
            Point = unit.Point,
            MoveDelay = unit.MoveDelay,
            MoveSpeed = unit.MoveSpeed,
            Weapons = weaponNames,
            SquadState = (SquadState)unit.SquadState,
            FollowType = unit.FollowType,
            MoveDuration = unit.MoveDuration
        });
    }

    protected virtual void Update()
    {
        if (isEnemy && IsActive && !IsAttackStarted && Data.SquadState == SquadState.Free && IsInStage())
        {
            Attack(0);
        }
    }

    public virtual void Attack(int index)
    {
        IsAttackStarted = true;
        foreach (BulletPattern weapon in GetComponentsInChildren<BulletPattern>())
        {
            weapon.Target = Target;
            weapon.Fire(Data.FireDelay);
        }
    }

    public virtual void OnHit(float damage, BaseUnit attacker = null)
    {
        UpdateHP(-damage);
    }

    public virtual void UpdateHP(float value)
    {
        Data.CurrentHP += value;
        if (Data.CurrentHP <= 0)
        {
            SelfDestroy();
        }
    }

    public virtual void SelfDestroy()
    {
        if (!IsActive)
        {
            return;
        }
        IsActive = false;
        transform.DOKill();
        CancelInvoke();

        GameController.Instance.UpdateScore(Data.Point);
        EffectController.Instance.ShowExplosionEffect(transform.position);
        if (!Global.Instance.isEditorMode)
        {
            SoundController.Instance.PlaySingle(UISfxController.Instance.SfxImpactSound);
        }
        LeaveWave(true);
    }

    /// <summary>
    /// Takes the unit out of the wave and back to the pool, its weapons silenced; a killed unit may drop an item.
    /// </summary>
    private void LeaveWave(bool isKilled)
    {
        foreach (BulletPattern weapon in GetComponentsInChildren<BulletPattern>())
        {
            weapon.StopFire();
        }
        UnitController.Instance.ListSquadUnits.Remove(this);
        UnitController.Instance.ListFreeUnits.Remove(this);
        UnitController.Instance.ListAllUnits.Remove(this);
        UnitController.Instance.UpdateObjectCount(-1);
        if (isKilled)
        {
            UnitController.Instance.CheckForDrop(transform);
        }
        this.Recycle();
        UnitController.Instance.CheckStageState();
    }

    public void WakeUp()
    {
        IsActive = true;
        SetSkinActive(true);
    }

    public bool IsInStage()
    {
        return Mathf.Abs(transform.position.x) <= UIController.ScreenSize.x / 2f && Mathf.Abs(transform.position.y) <= UIController.ScreenSize.y / 2f;
    }

    /// <summary>
    /// Flies the unit along its move pattern after its move delay: a squad member (In) ends at its
    /// place in the squad, an Out unit leaves the screen and the wave at the end of its path, a
    /// free unit flies its path and comes back to where it was spawned.
    /// </summary>
    public void StartToMove(DOTweenPath path, int wave, int index)
    {
        Invoke("WakeUp", Data.MoveDelay);
        Vector3[] ps = path.wps.ToArray();
        if (Data.SquadState == SquadState.In)
        {
            float difY = ps[ps.Length - 1].y - SquadPos.y;
            for (int i = 1; i < ps.Length; i++)
            {
                ps[i] = new Vector3(ps[i].x, ps[i].y - difY, 0);
            }
            ps[ps.Length - 1] = SquadPos;
            transform.localPosition = ps[0];
            transform.DOLocalPath(ps, path.duration, path.pathType)
                .SetEase(path.easeType)
                .SetRelative(path.relative)
                .SetLoops(path.loops)
                .SetDelay(Data.MoveDelay);
        }
        else if (Data.SquadState == SquadState.Out)
        {
            float duration = path.duration;
            PathType pathType = path.pathType;
            Ease ease = path.easeType;
            int loops = path.loops;
            bool isStay = Data.MovePattern.Equals("stay");
            if (isStay)
            {
                // Straight down and off the screen at one unit a second.
                ps = new[] { transform.position, new Vector3(transform.position.x, -UIController.ScreenSize.y / 2f - 1, 0) };
                duration = 1f;
                pathType = PathType.Linear;
                ease = Ease.Linear;
                loops = 0;
            }
            else if (!path.relative)
            {
                transform.position = ps[0];
            }
            transform.DOPath(ps, duration, pathType)
                .SetEase(ease)
                .SetRelative(path.relative)
                .SetSpeedBased(isStay)
                .SetLoops(loops)
                .SetDelay(Data.MoveDelay)
                .OnComplete(() =>
                {
                    if (IsActive && !IsInStage())
                    {
                        IsActive = false;
                        LeaveWave(false);
                    }
                });
        }
        else
        {
            Vector3 spawnPos = transform.position;
            transform.DOPath(ps, path.duration, path.pathType)
                .SetEase(path.easeType)
                .SetRelative(path.relative)
                .SetLoops(path.loops)
                .SetDelay(Data.MoveDelay)
                .OnComplete(() => { transform.DOMove(spawnPos, Data.MoveSpeed).SetSpeedBased(); });
        }
    }
}
