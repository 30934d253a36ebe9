/*
 * Holds one achievement row's widgets and its claimable flag. Its claim button grants the diamonds
 * shown on the row and moves the achievement to its next tier.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementTaskItem : MonoBehaviour
{ 
    public Text infoTxt;
    public Text processLoadTxt;
    public Text diamondTxt;
    public Image processLoadImg;
    public bool isEnable;
    public void BtnRecvDiamond_Onclick()
    {
        if (isEnable)
        {
            Achievement.Instance.notiCount--;
            Achievement.Instance.SetNoti();
            Achievement.Instance.coinRevPopup.SetUp(diamondTxt.text, 1);
            Achievement.Instance.coinRevPopup.ShowUp();
            // Uses the row's position under its parent as the achievement index, which matches
            // Achievement's creation order.
            int index = transform.GetSiblingIndex();
            // Diamonds are parsed before NextLevel, because NextLevel redraws the row and rewrites
            // diamondTxt for the new tier.
            DataController.Instance.Player.TotalDiamond += int.Parse(diamondTxt.text);
            Achievement.Instance.NextLevel(index);
            DataController.Instance.SaveLocal();
            HomeUI.Instance.SetPlayerInfoUI();
            isEnable = false;
            SoundController.Instance.PlaySingle(UISfxController.Instance.SfxButtonSound);
        }
    }
}
