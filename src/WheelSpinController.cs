/*
 * Runs a lucky-wheel popup whose slices sit 25.7° apart, so 14 fill a turn. Free spins are counted
 * in PlayerPrefs and reset each new day. Each is gated by a countdown stored as minutes since
 * midnight, while an ad-rewarded spin skips both checks. Spine draws a weighted slice and sets up
 * a decelerating spin that lands near it. StartSpin turns the wheel each frame, snaps it to the
 * slice, shows the win panel and passes both rewards to HomeUI. clickButton stays false from a
 * spin until the win panel closes, which blocks new spins.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using DG.Tweening;
using System;

public class WheelSpinController : SimplePopup
{
    public static WheelSpinController Instance;
    
    [SerializeField] private Text txtNumberLoop;
    [SerializeField] private GameObject loop;
    [SerializeField] private GameObject BtnWatch;
    [SerializeField] private Text ClaimTxt;
    [SerializeField] private List<WheelSliceItem> lsReward;
    [SerializeField] private List<Image> dot;
    [SerializeField] private Text winPrizeTxt;
    [SerializeField] private GameObject winPanel;
    [SerializeField] private Sprite[] lsDotSprite;
    [SerializeField] private Text txtBtnSpinebyGold;
    [SerializeField] private CoinConfirmPopup coinPopup;
    /// <summary>
    /// isSpin is true while StartSpin drives the rotation. clickButton is false from the start of a
    /// spin until CoWinPanel finishes.
    /// </summary>
    private bool isSpin, clickButton;
    private bool isSpinFree = true;
    private int number;
    private float angleDistance;
    private float curAngle;
    private float curSpeed;
    private float duration;
    private int curIndex;
    private float acceleration;
    private bool isPrepareStop;
    private float playtime = 5;
    public bool isCownDown = false;
    const float SPEED = 2000f;//toc do quay cua cai vong quay
    const float TIME_ROTATE = 5f;// thoi gian quay cua cai vong quay

    [SerializeField] private GameObject noti;
    [SerializeField] private Text notiTxt;
    private List<int> lsRate;
    public TextAsset meta;
    public MissonPrizeDataList data;
    private int notiCount;

    /// <summary>
    /// Free spins left, saved under "NumberLoop" so the count survives restarts.
    /// </summary>
    private int numberLoop
    {
        get { return PlayerPrefs.GetInt("NumberLoop"); }
        set { PlayerPrefs.SetInt("NumberLoop", value); }
    }

    private void Start()
    {
        Instance = this;
        // The list has exactly 100 entries, one per value of Random.Range(0, 100), so each count
        // is a percentage. Slices 1 and 2 get 20 each, 3 gets 9, 4 gets 13, 5 gets 10, 6 gets 6
        // and 7 gets 4. Slices 8 to 12 get 3 each, 13 gets 2 and 14 gets 1.
        lsRate = new List<int>() { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1,1,1,1,
                                   2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2,2,2,2 ,2,2,2,
                                   3, 3, 3, 3, 3, 3, 3,3,3,
                                   4, 4, 4, 4, 4, 4, 4, 4, 4, 4,4,4,4,
                                   5, 5, 5, 5, 5, 5, 5, 5, 5,5,
                                   6, 6, 6, 6, 6, 6,
                                   7, 7, 7, 7,
                                   8, 8, 8,
                                   9, 9, 9,
                                   10, 10, 10,
                                   11, 11, 11,
                                   12, 12, 12,
                                   13, 13,
                                   14
        };
        data = JsonUtility.FromJson<MissonPrizeDataList>(meta.text);
        // Prize i drives slice i, so lsReward needs at least as many items as the JSON has prizes.
        // A prize whose second reward is None shows the first reward's amount as text; the others
        // show the slice image.
        for (int i = 0; i < data.MissionPrizes.Count; i++)
        {
            MissonPrize missionData = data.MissionPrizes[i];

            if (missionData.reward2.name == ObraNor.RewardType.None.ToString())
            {
                lsReward[i].coinTxt.text = missionData.reward1.number.ToString();
                lsReward[i].coinTxt.gameObject.SetActive(true);
                lsReward[i].imgItem.gameObject.SetActive(false);
            }
            else
            {
                lsReward[i].coinTxt.gameObject.SetActive(false);
                lsReward[i].imgItem.gameObject.SetActive(true);
            }
        }
        SetGifLoop();
        StartCoroutine(CoDotAnimate());
        VipController.instance.ListPrize(DataController.Instance.Player.VIP);
    }

    private void OnEnable()
    {
        // Coroutines stop when the object is disabled. Re-enabling therefore restarts the
        // countdown and the dot animation and resumes an interrupted spin. Before Start has set
        // Instance, Start launches these itself.
        clickButton = true;
        if (Instance == this)
        {
            StartCoroutine(TimeCownDownToNextSpin());
            StartCoroutine(CoDotAnimate());
        }
        if (isSpin)
        {
            StartCoroutine(StartSpin());
        }
    }

    private void OnDisable()
    {
        // Resets the wheel so the next opening starts from 0°.
        loop.transform.localRotation = Quaternion.EulerRotation(0, 0, 0);
    }

    public void SetNoti()
    {
        // The badge shows only when notiCount is positive. The countdown sets it to 0 while
        // counting and to 1 once a spin is ready.
        if (notiCount > 0)
        {
            noti.SetActive(true);
            notiTxt.text = notiCount.ToString();
        }
        else
        {
            noti.SetActive(false);
            notiTxt.text = notiCount.ToString();
        }
    }

    /// <summary>
    /// A public flag that StartSpinToWatch polls. The spin starts once it becomes true, and the
    /// flag is then cleared.
    /// </summary>
    public bool isSpineWatch;
    public void Watch()
    {
        StartCoroutine(StartSpinToWatch());
    }

    IEnumerator StartSpinToWatch()
    {
        Global.Instance.WatchVideoAdsIndex = 1;
        UnityMainThreadDispatcher.Instance().Enqueue(UnitySingletonPersistent<AdManager>.Instance.Show);

        // clickAds is logged before it is incremented. The all-time count is logged as the stored
        // value plus one and then saved.
        string s =
       "{" +
                   "watch_vid_ev_cur_diamond:" + DataController.Instance.Player.TotalDiamond +
                   ",watch_vid_ev_count_click:" + (Global.Instance.clickAds++) + "," +
                   "watch_vid_ev_count_click_all_time:" +
                       (PlayerPrefs.GetInt("AllAdsClick") + 1) + "," +
                   "watch_vid_ev_button_click_state:" + 1
                   + "," +
                   "watch_vid_ev_button:" + 1

                   + "}";
        AdManager.firebase.logEvent("watch_video_event", s);
        PlayerPrefs.SetInt("AllAdsClick", PlayerPrefs.GetInt("AllAdsClick") + 1);
        while (!isSpineWatch)
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }

        BtnWatch.SetActive(false);
        // Cost 100 is non-zero, so Spine skips the free-spin checks and does not use up
        // numberLoop.
        Spine(100);
        isSpineWatch = false;
    }

    private IEnumerator StartSpin()
    {
        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxButtonSound);

        while (isSpin)
        {
            duration += Time.deltaTime;
            // Speed falls linearly from SPEED by the negative acceleration Spine computed,
            // reaching zero about when angleDistance has been covered.
            curSpeed = SPEED + (acceleration * duration);
            loop.transform.Rotate(Vector3.forward, (curSpeed * Time.deltaTime));

            // The spin stops 60° short of the planned distance, or after 6 s at the latest. It
            // then tweens with a bounce to the slice angle 25.7 × (number − 1), so the free
            // spinning before it is only visual.
            if (curAngle >= (angleDistance - 60) || duration >= (TIME_ROTATE + 1))
            {
                isSpin = false;
                loop.transform.DOLocalRotate(new Vector3(0, 0, 25.7f * (number - 1)), 1.2f).SetEase(Ease.OutBounce).OnComplete(() =>
                {
                    StartCoroutine(CoWinPanel());
                    MissonPrize dataWin = data.MissionPrizes[number - 1];

                    winImg.sprite = lsReward[number - 1].imgItem.sprite;
                    winImg.SetNativeSize();
                    // If both rewards are set, or only the second, reward2 is named. If only
                    // reward1 is set, it is named. With both None, the text keeps its previous
                    // value. Both rewards go to CheckRewardType in every case.
                    if (dataWin.reward1.name != ObraNor.RewardType.None.ToString()
                        && dataWin.reward2.name != ObraNor.RewardType.None.ToString())
                    {
                        winPrizeTxt.text = string.Format("You have got this!  {0} {1} ", dataWin.reward2.number, dataWin.reward2.name);
                    }
                    else if (dataWin.reward1.name != ObraNor.RewardType.None.ToString()
                        && dataWin.reward2.name == ObraNor.RewardType.None.ToString())
                    {
                        winPrizeTxt.text = string.Format("You have got this!  {0} {1} ", dataWin.reward1.number, dataWin.reward1.name);
                    }
                    else if (dataWin.reward1.name == ObraNor.RewardType.None.ToString()
                        && dataWin.reward2.name != ObraNor.RewardType.None.ToString())
                    {
                        winPrizeTxt.text = string.Format("You have got this!  {0} {1} ", dataWin.reward2.number, dataWin.reward2.name);
                    }

                    HomeUI.Instance.CheckRewardType(dataWin.reward1);
                    HomeUI.Instance.CheckRewardType(dataWin.reward2);
                });
            }

            // curAngle sums the degrees turned so far, which the stop check above compares with
            // the planned distance.
            curAngle += curSpeed * Time.deltaTime;
            yield return new WaitForSeconds(Time.deltaTime);
        }
    }

    private void SetGifLoop()
    {
        if (HomeUI.Instance.isNewDay)
        {
            // A new day grants 5 free spins plus the VIP bonus and clears the stored unlock time.
            numberLoop = 5 + VipReward.recvLuckySpin;
            PlayerPrefs.SetInt("TimeStartCownDown", 0);
        }
        StartCoroutine(TimeCownDownToNextSpin());
        txtNumberLoop.text = numberLoop.ToString();
    }

    public void Spine(int cost)
    {
        if (cost == 0)
        {
            // A free spin (cost 0) needs a spin left and no countdown running.
            if (numberLoop <= 0 || isCownDown)
            {
                Debug.Log("Het luot quay roi." + numberLoop);
                return;
            }
        }

        if (!isSpin && clickButton)
        {
            // Draws 0..99 and reads lsRate, which gives the weighted slice number 1..14.
            int numberRan = UnityEngine.Random.Range(0, 100);
            number = lsRate[numberRan];
            Debug.Log("Number: " + number);
            loop.transform.localRotation = Quaternion.EulerRotation(0, 0, 0);
            curAngle = 0;
            isPrepareStop = false;
            duration = 0;
            // The distance is ten full turns plus the slice angle: slice 3 gives 3600 + 66.4 =
            // 3666.4°. The acceleration is −SPEED²/(2·distance) = −4,000,000/7332.8 ≈ −545.5 °/s².
            // Under that constant deceleration, speed reaches zero after this distance, in about
            // 3.7 s.
            angleDistance = 360 * 10 + GetAngleByIndex(number);
            acceleration = -(Mathf.Pow(SPEED, 2) / (2 * angleDistance));

            if (cost == 0)
            {
                int hours = DateTime.Now.Hour;
                int minute = DateTime.Now.Minute;
                numberLoop--;
                // Stores when the next free spin unlocks, in minutes since midnight. It adds 30
                // minutes per spin already used today and subtracts the VIP reduction. At 10:00
                // with 4 spins left after this one, that is 600 + 30 = 630 minus the reduction.
                float startTimeCownDown = ((hours * 60) + minute + ((5 - numberLoop) * 30) - VipReward.reduceLuckySpineTime);

                PlayerPrefs.SetFloat("TimeStartCownDown", startTimeCownDown);
                txtNumberLoop.text = numberLoop.ToString();
                StartCoroutine(TimeCownDownToNextSpin());
            }

            // Achievement 12 counts every spin, free or paid.
            Achievement.Instance.AchievementProcessing[12]++;
            Achievement.Instance.SetInfoAchievement(12);
            Achievement.Instance.SaveProcess();
            isSpin = true;
            clickButton = false;
            StartCoroutine(StartSpin());
        }
    }

    private IEnumerator TimeCownDownToNextSpin()
    {
        int hours = DateTime.Now.Hour;
        int minute = DateTime.Now.Minute;
        float totalTime = ((hours * 60) + minute);
        // Minutes left until the stored unlock time. A negative value means a spin is ready, and
        // the loop below is skipped.
        float timer = PlayerPrefs.GetFloat("TimeStartCownDown") - totalTime;
        notiCount = 0;
        SetNoti();
        while (timer >= 0)
        {
            isCownDown = true;
            // The timer is shown as timer/60 and timer%60, so 90 minutes left reads "01:30". Each
            // step waits 60 s, matching a decrement of one minute.
            string minutes = Mathf.Floor(timer / 60).ToString("00");
            string second = Mathf.Floor(timer % 60).ToString("00");
            ClaimTxt.text = string.Format("{0}:{1}", minutes, second);
            yield return new WaitForSeconds(60);
            timer--;
        }
        isCownDown = false;
        ClaimTxt.text = "CLAIM";
        notiCount = 1;
        SetNoti();
        yield return null;
    }

    /// <summary>
    /// Swaps the two dot sprites between even and odd dots every 0.1 s. This runs until disabling
    /// the object stops the coroutine.
    /// </summary>
    IEnumerator CoDotAnimate()
    {
        while (true)
        {
            for (int i = 0; i < dot.Count; i++)
            {
                if (i % 2 == 0)
                {
                    dot[i].sprite = lsDotSprite[0];
                }
                else
                {
                    dot[i].sprite = lsDotSprite[1];
                }
            }
            yield return new WaitForSeconds(0.1f);
            for (int i = 0; i < dot.Count; i++)
            {
                if (i % 2 == 0)
                {
                    dot[i].sprite = lsDotSprite[1];
                }
                else
                {
                    dot[i].sprite = lsDotSprite[0];
                }
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    public Image winImg;
    /// <summary>
    /// Waits 1 s after the wheel settles, shows the win panel for 3 s, then allows spins again.
    /// </summary>
    IEnumerator CoWinPanel()
    {
        yield return new WaitForSeconds(1);
        winPanel.SetActive(true);
        yield return new WaitForSeconds(3);
        winPanel.SetActive(false);
        clickButton = true;
    }

    private float GetAngleByIndex(int Index)
    {
        // Slice centres sit 25.7° apart with a 15° offset, so slice 1 is at 15° and slice 14 at
        // 349.1°.
        float numAngle = (Index - 1) * 25.7f;
        return numAngle + 15;
    }
}
