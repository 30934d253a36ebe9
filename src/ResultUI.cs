/*
 * Shows the end-of-level result popup. SetUp must run first: it stores score, time and gold, picks
 * the win or lose image, the rating and the buttons, and logs a level_finish_state analytics
 * event. ShowUp then counts gold and score up in turn and only afterwards reveals Next or Replay
 * and Home. A rewarded ad raises the static isWatchAds flag, which Update polls to double the gold
 * once.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class ResultUI : SimplePopup
{
    [SerializeField] private Text txtScore;
    [SerializeField] private Text txtLevel;
    [SerializeField] private Text txtGold;
    [SerializeField] private Text txtTime;
    [SerializeField] private Text txtState;
    [SerializeField] private Image resultImg;
    [SerializeField] private Sprite winSprite;
    [SerializeField] private Sprite loseSprite;
    [SerializeField] private GameObject btnNext;
    [SerializeField] private GameObject BtnAds;
    [SerializeField] private GameObject Home;
    [SerializeField] private GameObject btnReplay;
    private GameState state;
    [SerializeField] private UIRate rate;
    private int score { get; set; }
    private string time { get; set; }
    private int gold { get; set; }

    protected override void Start()
    {
        base.Start();
    }

    public void SetUp(GameState state, int score, string time, int gold, int level, int wave)
    {
        this.score = score;
        this.time = time;
        this.gold = gold;
        this.state = state;
        txtLevel.text = "Level " + level;

        // All navigation buttons start hidden, and ShowUp's last tween callback reveals them.
        btnNext.SetActive(false);
        btnReplay.SetActive(false);
        Home.SetActive(false);

        int s;
        int currenLevel;
        if (state == GameState.Win)
        {
            switch (Global.Instance.Type)
            {
                case GameType.Campaign:
                    BtnAds.SetActive(true);
                    // Ratings are stored zero-based, so level or boss number 1 reads entry 0.
                    rate.SetUp(DataController.Instance.Data.LevelRating[Global.Instance.Level - 1]);
                    break;
                case GameType.Boss:
                    rate.SetUp(DataController.Instance.Data.BossRating[Global.Instance.BossNumber - 1]);
                    break;
            }
            s = 1;
            currenLevel = DataController.Instance.Data.CurrentLevel;
            resultImg.sprite = winSprite;
        }
        else
        {
            // A loss logs −1 as the finished level and 0 as the state value. A win logs the
            // current level and 1.
            currenLevel = -1;
            s = 0;
            BtnAds.SetActive(false);
            resultImg.sprite = loseSprite;
        }


        // time must have the form "minutes:seconds", so "02:15" gives 2 × 60 + 15 = 135 seconds.
        // Without a colon the index read throws, and non-numeric parts make int.Parse throw.
        var timeArr = time.Split(':');
        string minutes = timeArr[0];
        string seconds = timeArr[1];

        int t = int.Parse(minutes) * 60 + int.Parse(seconds);
        string content =
            "{" +
            "level_finished:" + currenLevel +
            ",level_state_value:" + s +
            ",time_level_play_value:" + t +
            ",level_finish_state_score:" + score +
            ",level_finish_state_gold:" + gold
            + "}";
        Debug.Log(content);
        AdManager.firebase.logEvent(
            "level_finish_state",
            content);
    }

    public static bool isWatchAds = false;
    public void btn_WatchAds()
    {
        Global.Instance.WatchVideoAdsIndex = 3;
        UnityMainThreadDispatcher.Instance().Enqueue(UnitySingletonPersistent<AdManager>.Instance.Show);

        AdManager.firebase.logEvent(
               "level_finish_state",
               "{" +
                   "level_finish_state_user_do:" + 2
                   + "}");
    }

    private void VideoAdsReward()
    {
        // The stored gold is credited again, which doubles the total gained. With 50 gold,
        // TotalCoin gains another 50 and the label counts from 50 to 100.
        int animatedValue = gold;
        DataController.Instance.Player.TotalCoin += gold;
        DataController.Instance.SaveLocal();
        gold = gold * 2;
        txtTime.text = time;
        DOTween.Complete(animatedValue);
        DOTween.To(() => animatedValue, x => animatedValue = x, gold, 0.4f)
            .SetDelay(0.4f).OnUpdate(() =>
            {
                txtGold.text = animatedValue.ToString();
            });
    }

    public void Update()
    {
        // The flag is polled each frame and cleared after one use, so the reward is granted once
        // per ad and on the main thread.
        if (isWatchAds)
        {
            VideoAdsReward();
            BtnAds.SetActive(false);
            isWatchAds = false;
        }
    }

    public override void ShowUp(string content = "", bool isYesNo = true, bool isStatus = false)
    {
        base.ShowUp(content, isYesNo);
        // Gold counts up from 0 over 0.4 s after a 0.4 s delay. Its completion starts the score
        // count with the same timing, so the buttons appear about 1.6 s after ShowUp.
        int animatedValue = 0;
        txtTime.text = time;
        DOTween.Complete(animatedValue);
        DOTween.To(() => animatedValue, x => animatedValue = x, gold, 0.4f)
            .SetDelay(0.4f).OnUpdate(() =>
            {
                txtGold.text = animatedValue.ToString();
            }).OnComplete(() =>
            {
                animatedValue = 0;
                DOTween.To(() => animatedValue, x => animatedValue = x, score, 0.4f)
                .SetDelay(0.4f).OnUpdate(() =>
                {
                    txtScore.text = animatedValue.ToString();
                }).OnComplete(() =>
                {
                    if (state == GameState.Win)
                    {
                        btnNext.SetActive(true);
                    }
                    else
                    {
                        btnReplay.SetActive(true);
                    }

                    Home.SetActive(true);
                });
            });
        // On a loss the ad button ends hidden whatever its state before ShowUp.
        if (state == GameState.Lose)
        {
            BtnAds.SetActive(false);
        }
    }


}
