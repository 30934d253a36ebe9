/*
 * Pages through VIP tiers 0 to 10. Each page shows progress toward the next tier and the rewards
 * for the tier shown, taken from VipController data. The player's own tier can claim its reward
 * while the "VipClaim" pref is 1. Start sets that flag on a new day and OnButtonOK clears it.
 * Opening the popup hides BossModeUI's current boss object, and closing it re-enables that object
 * after 0.2 s.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// One tier's rewards, description and the pointVip needed to reach the tier after it.
/// </summary>
[System.Serializable]
public class VipItemReward {
    public MissonItemReward rewardGold;
    public MissonItemReward rewardItem;
    public int pointVip;
    public string content;
}
[System.Serializable]
public class VipDatas {
    public List<VipItemReward> vips;
}
public class VIPPopup : SimplePopup {
    [SerializeField]
    Sprite[] listVipSprite;
    [SerializeField]
    Text vipTitle, vipPoint, vipProcess, vipContent, vipRewardGold, vipRewardItem;
    [SerializeField]
    Image vipIcon;
    [SerializeField]
    Image vipImgProcess;
    [SerializeField]
    GameObject nextBtn, preBtn, btnClaim;
    [SerializeField]
    GameObject VipProcessObj;
    [SerializeField]
    Sprite[] lsSpriteVipIcon;
    [SerializeField]
    GiftReceivePopup giftRecv;
    /// <summary>
    /// Tier currently displayed, from 0 to 10.
    /// </summary>
    int VipIndex;
    bool isRecvReward;
    protected override void Start() {

        base.Start();
        // Re-enables the daily claim only on a new day.
        if (HomeUI.Instance.isNewDay) {
            PlayerPrefs.SetInt("VipClaim", 1);
        }
    }
    void BossHide() {
        if (BossModeUI.instance != null) {
            BossModeUI.instance.boss[BossModeUI.instance.shipIndex].SetActive(true);
        }
    }
    public override void ShowUp(string content = "", bool isYesNo = true, bool isStatus = false) {
        base.ShowUp(content, isYesNo, isStatus);
        // This first call runs before VipIndex is updated, so its claim-button check uses the
        // previous index. The second call repeats it with VipIndex set to the player's tier.
        SetInfo(DataController.Instance.Player.VIP);
        VipIndex = DataController.Instance.Player.VIP;
        SetInfo(DataController.Instance.Player.VIP);
        if (BossModeUI.instance != null) {
            BossModeUI.instance.boss[BossModeUI.instance.shipIndex].SetActive(false);
        }
    }
    public override void Hide() {
        base.Hide();
        // Re-enables the boss object hidden in ShowUp after a 0.2 s delay.
        Invoke("BossHide", 0.2f);
    }
    /// <summary>
    /// vips[index] gives the requirement for reaching tier index + 1, and vips[index - 1] gives the
    /// rewards of tier index. For example, index 3 shows progress against vips[3].pointVip and
    /// rewards from vips[2].
    /// </summary>
    public void SetInfo(int index) {
        vipTitle.text = ("VIP " + index.ToString());
        vipIcon.gameObject.SetActive(false);
        // Claim is shown only for the player's own tier with the flag set, and never at VIP 0, so
        // BtnClaim's VipIndex - 1 is not negative.
        if (VipIndex == DataController.Instance.Player.VIP && PlayerPrefs.GetInt("VipClaim") == 1) {
            btnClaim.SetActive(true);
        }
        else {
            btnClaim.SetActive(false);
        }
        if (DataController.Instance.Player.VIP == 0) {
            btnClaim.SetActive(false);
        }

        // Tier 10 skips the progress texts.
        if (index < 10) {
            vipProcess.text = string.Format("{0}/{1}", VipController.instance.listVipPointProcess[index], VipController.instance.data.vips[index].pointVip);
            vipImgProcess.fillAmount = VipController.instance.listVipPointProcess[index] / VipController.instance.data.vips[index].pointVip;
            vipPoint.text = string.Format("You need {0} vip point for VIP {1}", VipController.instance.data.vips[index].pointVip, index + 1);
            nextBtn.SetActive(true);
            preBtn.SetActive(true);
        }
        if (index >= 1) {
            vipContent.text = VipController.instance.data.vips[index - 1].content;
            vipIcon.gameObject.SetActive(true);
            vipIcon.SetNativeSize();
            vipIcon.sprite = lsSpriteVipIcon[index - 1];
            vipIcon.SetNativeSize();
            vipRewardGold.text = VipController.instance.data.vips[index - 1].rewardGold.number.ToString();
            vipRewardItem.text = VipController.instance.data.vips[index - 1].rewardItem.number.ToString();
            vipContent.text = VipController.instance.data.vips[index - 1].content;
            preBtn.SetActive(true);
            preBtn.SetActive(true);
        }
        // The progress bar is shown only on the player's own tier.
        if (index != DataController.Instance.Player.VIP) {
            VipProcessObj.SetActive(false);
        }
        else {
            VipProcessObj.SetActive(true);
        }
        // Tier 0 has no rewards, so its texts are cleared and the back arrow hidden.
        if (index == 0) {
            preBtn.SetActive(false);
            vipRewardGold.text = string.Empty;
            vipRewardItem.text = string.Empty;
            vipContent.text = string.Empty;
        }
    }
    /// <summary>
    /// Moves forward one tier, capped at 10, where the next arrow is hidden.
    /// </summary>
    public void NextVip() {
        preBtn.SetActive(true);
        if (VipIndex < 10) {
            VipIndex += 1;
            SetInfo(VipIndex);
        }
        if (VipIndex == 10) {
            nextBtn.SetActive(false);
        }
        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxClickSound);
    }
    public void PreVip() {
        nextBtn.SetActive(true);
        if (VipIndex > 0) {
            VipIndex -= 1;
            SetInfo(VipIndex);
        }
        if (VipIndex == 0) {
            preBtn.SetActive(false);
        }
        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxClickSound);
    }
    /// <summary>
    /// Re-checks the claim condition. If the item reward's name is "None", the message lists only
    /// gold. The reward sound plays even when the condition fails.
    /// </summary>
    public void BtnClaim() {
        string message = string.Empty;
        if (VipIndex == DataController.Instance.Player.VIP && PlayerPrefs.GetInt("VipClaim") == 1) {
            if (VipController.instance.data.vips[VipIndex - 1].rewardItem.name == "None") {

                message = string.Concat("You got ",
                VipController.instance.data.vips[VipIndex - 1].rewardGold.number, " ",
                VipController.instance.data.vips[VipIndex - 1].rewardGold.name);
            }
            else {
                message = string.Concat("You got ",
                VipController.instance.data.vips[VipIndex - 1].rewardItem.number, " ",
                VipController.instance.data.vips[VipIndex - 1].rewardItem.name, " and ", VipController.instance.data.vips[VipIndex - 1].rewardGold.number, " ",
                VipController.instance.data.vips[VipIndex - 1].rewardGold.name);
            }
            giftRecv.ShowUp(message, false, true);


            // Rewards are granted only when OK is pressed, not when the message is shown.
            giftRecv.AddOnButtonOK(OnButtonOK);
            btnClaim.SetActive(false);
        }

        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxRewardSound);
    }

    /// <summary>
    /// Clears the claim flag first, then passes the item and gold rewards to
    /// HomeUI.CheckRewardType.
    /// </summary>
    void OnButtonOK() {
        PlayerPrefs.SetInt("VipClaim", 0);
        HomeUI.Instance.CheckRewardType(VipController.instance.data.vips[VipIndex - 1].rewardItem);
        HomeUI.Instance.CheckRewardType(VipController.instance.data.vips[VipIndex - 1].rewardGold);
        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxButtonSound);
    }
}
