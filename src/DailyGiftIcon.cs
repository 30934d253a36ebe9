/*
 * Drives one day slot in the daily gift popup, and the slot's sibling index is its day index.
 * Start reads the persisted claimed flags ("DailyGift") and the next due day ("NumberOfDayGift").
 * It dims unclaimed slots, covers claimed ones and highlights the due slot when HomeUI reports a
 * new day. Clicking the due slot before the popup records a claim shows a reward popup. ButtonOK
 * then stores the claim and grants both rewards through HomeUI.
 */
using ObraNor;
using System;
using UnityEngine;
using UnityEngine.UI;

public class DailyGiftIcon : MonoBehaviour
{
    [SerializeField]
    private Image iconGiftImg;
    [SerializeField]
    private Image iconImg;
    [SerializeField]
    private Text txtDay;
    [SerializeField]
    private Image iconImgCover;
    [SerializeField]
    public CoinReceivePopup coinRevPopup;
    [SerializeField]
    DailyGiftPopup dailyPopup;
    [SerializeField]
    GameObject light;
    int itemID;

    private int dayReceive;
    private string temp;

    void Start()
    {
        itemID = transform.GetSiblingIndex();
        // Slot 0 shows "Day1".
        txtDay.text = "Day" + (itemID + 1);
        dayReceive = PlayerPrefs.GetInt("NumberOfDayGift");

        int[] lsDailyGift = PlayerPrefsX.GetIntArray("DailyGift");
        // A flag of 0 means unclaimed: the slot has no cover and is dimmed to 30% alpha.
        if (lsDailyGift[itemID] == 0)
        {
            iconImgCover.gameObject.SetActive(false);
            iconImg.color = new Color(1, 1, 1, 0.3f);
            iconGiftImg.color = new Color(1, 1, 1, 0.3f);
            txtDay.color = new Color(1, 1, 1, 0.3f);
        }
        else
        {
            iconImgCover.gameObject.SetActive(true);
            iconImg.color = new Color(1, 1, 1, 1f);
            iconGiftImg.color = new Color(1, 1, 1, 1);
            txtDay.color = new Color(1, 1, 1, 1);
        }
        // The slot due today is brightened, overriding the dimming above.
        if (itemID == dayReceive && HomeUI.Instance.isNewDay)
        {
            light.SetActive(true);
            iconImg.color = new Color(1, 1, 1, 1);
            iconGiftImg.color = new Color(1, 1, 1, 1);
            txtDay.color = new Color(1, 1, 1, 1);
        }
        else
        {
            light.SetActive(false);
        }
    }
    public void OnButtonDailyGift()
    {
        // dayReceive was read in Start. ButtonOK sets isRecvGift to 1, so a second click does
        // nothing.
        if (dayReceive == itemID && dailyPopup.isRecvGift == 0)
        {
            var dataReward = dailyPopup.data;
            MissonPrize prize = dataReward.MissionPrizes[itemID];
            // The popup shows reward2 unless it is None; otherwise it shows reward1 as a coin
            // amount. ButtonOK grants both rewards either way.
            if (prize.reward2.name != RewardType.None.ToString())
            {
                string nameRewardType = prize.reward2.name;
                // The data name "UpPower" is renamed to match the enum member PowerUp, because
                // Enum.Parse throws on names that RewardType lacks.
                if (nameRewardType == "UpPower") nameRewardType = "PowerUp";
                RewardType type = (RewardType)Enum.Parse(typeof(RewardType), nameRewardType);
                coinRevPopup.SetUp(prize.reward2.number.ToString(), (int)type);
                coinRevPopup.ShowUp();
            }
            else
            {
                string nameRewardType = "Coin";
                RewardType type = (RewardType)Enum.Parse(typeof(RewardType), nameRewardType);
                coinRevPopup.SetUp(prize.reward1.number.ToString(), (int)type);
                coinRevPopup.ShowUp();
            }
            SoundController.Instance.PlaySingle(UISfxController.Instance.SfxButtonSound);
            ButtonOK();
        }
    }
    private void GoldRecvAnim()
    {
    }
    public void ButtonOK()
    {
        light.SetActive(false);
        // Advances the persisted due day so the next sibling slot becomes due. This slot's
        // dayReceive keeps its old value.
        PlayerPrefs.SetInt("NumberOfDayGift", PlayerPrefs.GetInt("NumberOfDayGift") + 1);
        dailyPopup.isRecvGift = 1;
        int[] lsDailyGift = PlayerPrefsX.GetIntArray("DailyGift");
        // Marks this slot as claimed in the persisted array, which Start reads back.
        lsDailyGift[itemID] = 1;
        PlayerPrefsX.SetIntArray("DailyGift", lsDailyGift);
        iconImgCover.gameObject.SetActive(true);
        var dataMisson = dailyPopup.data.MissionPrizes[itemID];
        HomeUI.Instance.CheckRewardType(dataMisson.reward1);
        HomeUI.Instance.CheckRewardType(dataMisson.reward2);
    }
}
