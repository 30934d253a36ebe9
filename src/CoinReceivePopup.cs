using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows an amount received with the icon of its reward type (ObraNor.RewardType).
/// </summary>
public class CoinReceivePopup : SimplePopup
{
    [SerializeField]
    private Text txtAmount;
    [SerializeField]
    private Image icon;
    [SerializeField]
    private Sprite[] rewardIcons;

    public void SetUp(string amount, int rewardType)
    {
        txtAmount.text = amount;
        icon.sprite = rewardIcons[rewardType];
    }
}
