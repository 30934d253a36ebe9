/*
 * Simulates a rival's run for multiplayer without real combat. It walks through the enemy data of
 * each wave, waits a time derived from fire rate, damage and enemy HP, and then counts the kill.
 * It can also take hits, with a chance that depends on the real player's HP. SetUp must run before
 * Activate, which starts a loop in which CoAct and CoAttack each restart CoAct. The score and wave
 * fed in through the Reflect methods steer whether the rival holds back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class PlayerAI : MonoBehaviour
{
    public int Score
    {
        get;
        set;
    }
    public int UnitsDestroyed
    {
        get;
        set;
    }
    public int Wave
    {
        get;
        set;
    }
    [SerializeField]
    private Text txtScore, txtWave;
    private int upgrades
    {
        get;
        set;
    }
    private float attackCooldown
    {
        get;
        set;
    }
    private float baseFireRate
    {
        get;
        set;
    }
    private float baseDamage
    {
        get;
        set;
    }
    private float damage
    {
        get;
        set;
    }
    private int livesCount
    {
        get;
        set;
    }
    public XMLUnit[] ListTargets
    {
        get;
        set;
    }
    private int mainPlayerScore
    {
        get;
        set;
    }
    private int mainPlayerWave
    {
        get;
        set;
    }

    [SerializeField]
    private Image[] lives;
    /// <summary>
    /// The mode is set by SetUp; CoAct handles only 0 and 1, and any other value ends the loop on
    /// its first pass.
    /// </summary>
    private int result
    {
        get;
        set;
    }
    public void SetUp(int result, PlayerAircraftData aircraftData)
    {
        this.result = result;
        // Mode 0 waits 0.5 to 1 second before firing and mode 1 waits 0 to 0.5 seconds.
        attackCooldown = Random.Range(0.5f, 1f) - this.result * 0.5f;

        baseFireRate = aircraftData.BaseFireRate;

        damage = baseDamage = aircraftData.BaseBulletDamage[0];
        upgrades = 1;

        Score = 0;
        Wave = 1;
        UpdateScore(0);
        UpdateWave();
        GetWaveData();

        livesCount = 3;
    }

    public void Activate()
    {
        StartCoroutine("CoAct");
    }

    #region Utils
    public void UpdateScore(int addedAmount)
    {
        Score += addedAmount;
        // A zero amount writes the text directly, which SetUp uses to reset the label. Otherwise
        // the label counts up over 0.4 s, so 120 plus 30 shows 120 rising to 150.
        if (addedAmount == 0)
            txtScore.text = Score.ToString();
        else
        {
            var animatedValue = Score - addedAmount;
            DOTween.Complete(animatedValue, true);
            DOTween.To(() => animatedValue, x => animatedValue = x, Score, 0.4f).OnUpdate(() =>
            {
                txtScore.text = animatedValue.ToString();
            });
        }
    }

    private int currentTargetIndex
    {
        get;
        set;
    }
    [SerializeField]
    private CanvasGroup group;
    private void UpdateWave()
    {
        txtWave.text = Wave.ToString();
    }

    public void ReflectPlayerScore(int value)
    {
        // Score accumulates increments, while ReflectPlayerWave replaces the wave.
        mainPlayerScore += value;
    }

    public void ReflectPlayerWave(int value)
    {
        mainPlayerWave = value;
    }
    #endregion

    #region Coroutines
    private IEnumerator CoAttack()
    {
        // Each pass exits once the game leaves Playing, so the loop ends with the round and only
        // Activate restarts it.
        if (GameController.Instance.State != GameState.IsPlaying)
            yield break;

        yield return new WaitForSeconds(Random.Range(attackCooldown * 0.5f, attackCooldown));
        // The kill time is the fire rate times target HP divided by damage. The integer
        // Random.Range excludes its upper bound, so the divisor is damage × upgrades. With rate
        // 0.2, HP 10, damage 0.5 and one upgrade, the kill takes 4 s.
        yield return new WaitForSeconds(baseFireRate * ListTargets[currentTargetIndex].HP / (damage * Random.Range(upgrades, upgrades + 1)));

        SimulateDestroyEnemy();
        StartCoroutine("CoAct");
    }

    private IEnumerator CoAct()
    {
        if (GameController.Instance.State != GameState.IsPlaying)
            yield break;

        switch(result)
        {
            case 0:
                // The hit chance in percent grows with the wave and the player's lost HP: wave 2
                // with player HP 1 gives 2·5·3 = 30.
                if (Random.Range(0, 100) < Wave * 5 * (4- UnitController.Instance.SamplePlayer.Data.CurrentHP))
                {
                    GetHit();
                    yield break;
                }
                // While leading on score or lives, the rival waits 1 s (the integer range 1 to 2),
                // rolls for a hit again and loops instead of attacking.
                if ( Score >= mainPlayerScore || livesCount > UnitController.Instance.SamplePlayer.Data.CurrentHP)
                {
                    yield return new WaitForSeconds(Random.Range(1, 2));
                    if (Random.Range(0, 100) < Wave * 5 * (4 - UnitController.Instance.SamplePlayer.Data.CurrentHP))
                    {
                        GetHit();
                        yield break;
                    }
                   
                    StartCoroutine("CoAct");
                }
                else
                {
                    StartCoroutine("CoAttack");
                }
                break;
            case 1:
                // Mode 1 pauses only when it is 10 to 20 percent ahead on score or 1 to 3 waves
                // ahead. It never calls GetHit.
                if (Score >= Random.Range(1.1f, 1.2f) * mainPlayerScore || Wave >= mainPlayerWave + Random.Range(1,4))
                {
                    yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));
                    StartCoroutine("CoAct");
                }
                else
                {
                    StartCoroutine("CoAttack");
                }
                break;
        }
    }
    #endregion

    private void SimulateDestroyEnemy()
    {
        UpdateScore(ListTargets[currentTargetIndex].Point);
        UnitsDestroyed++;

        if (0.05f > Random.Range(0f, 1f))
            Invoke("SimulateUpgrade", Random.Range(2f, 4f));

        currentTargetIndex++;
        if (currentTargetIndex >= ListTargets.Length)
        {
            currentTargetIndex = 0;
            Wave++;
            UpdateWave();
            GetWaveData();
        }
    }

    private void SimulateUpgrade()
    {
        upgrades++;
        // With a base of 0.5, the first upgrade gives 0.6 and the second 1.1.
        damage = baseDamage * (upgrades - 1) + 0.1f;
    }

    private void GetHit()
    {
        livesCount--;
        // Three images at 2 lives show lives[0] and lives[1] and hide lives[2].
        if (livesCount > -1)
        {
            for (int i = 0; i < livesCount; i++)
            {
                lives[i].gameObject.SetActive(true);
            }
            for (int i = lives.Length; i > livesCount; i--)
            {
                lives[i - 1].gameObject.SetActive(false);
            }
        }

        // At zero lives the panel dims and the rival is eliminated. Stopping invokes and
        // coroutines also drops any pending upgrade.
        if (livesCount <= 0)
        {
            group.alpha = 0.5f;
            MultiplayController.Instance.EliminatePlayer();
            CancelInvoke();
            StopAllCoroutines();
        }
        else
        {
            StartCoroutine("CoAct");
        }
    }

    private void GetWaveData()
    {
        ListTargets = GameController.Instance.GetEnemyData(Wave);
    }
}
