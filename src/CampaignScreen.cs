/*
 * Drives the campaign menu. On Start it stretches button x positions by the screen aspect relative
 * to 9:16 and aligns the sale button with the player field. It also forwards drag starts and ends
 * on the stage and PVP buttons to MainMenuUI's drag handlers. Each button handler switches the
 * home screen or opens a popup, then plays the click sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class CampaignScreen : MonoBehaviour
{
    [SerializeField]
    public RectTransform[] lsButton;
    [SerializeField]
    UIButtonSimple btnStage;
    [SerializeField]
    UIButtonSimple btnPVP;
    [SerializeField]
    RectTransform btnSale;
    [SerializeField]
    RectTransform playerField;
    [SerializeField]
    DailyGiftPopup dailyGift;
    [SerializeField]
    WheelSpinController wheelSpine;
    float HDScreen;
    float CurrentScreen;
    void Start()
    {
        // 0.5625 is 9/16 as width over height. On a 1080x2340 screen the aspect is about 0.4615,
        // giving a factor of about 0.82, so a button at x = 200 moves to about 164.
        HDScreen = 0.5625f;
        CurrentScreen = (float)Screen.width / Screen.height;
        for (int i = 0; i < lsButton.Length; i++)
        {
            lsButton[i].localPosition = new Vector2(lsButton[i].localPosition.x * (CurrentScreen / HDScreen), lsButton[i].localPosition.y);
        }
        btnStage.rootOnBeginDrag += MainMenuUI.Instance.OnBeginDrag;
        btnStage.rootOnEndDrag += MainMenuUI.Instance.OnEndDrag;
        btnPVP.rootOnBeginDrag += MainMenuUI.Instance.OnBeginDrag;
        btnPVP.rootOnEndDrag += MainMenuUI.Instance.OnEndDrag;
        // Keeps the sale button's y but takes the player field's x.
        btnSale.localPosition = new Vector2(playerField.localPosition.x, btnSale.localPosition.y);
    }
    public void OnButtonStage()
    {
        HomeUI.Instance.SwitchScreen(HomeScreenID.StageMenu);
        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxButtonSound);
    }
    public void OnButtonPVP()
    {
        HomeUI.Instance.SwitchScreen(HomeScreenID.PVPMenu);
        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxButtonSound);
    }
    public void OnButtonDailyGift()
    {
        dailyGift.ShowUp();
        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxButtonSound);
    }
    public void OnButtonWheel()
    {
        wheelSpine.ShowUp();
        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxButtonSound);
    }
}
