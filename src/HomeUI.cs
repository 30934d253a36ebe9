/*
 * Drives the home screen: it shows coin, diamond and star totals, swaps between the main menu,
 * stage and PVP screens behind a fading cover, grants mission rewards and logs the rate-dialog
 * choices. Awake registers the singleton and checks the stored date to flag the first launch of a
 * calendar day. Start opens the main menu and fills the currency texts. SwitchScreen hides the
 * current screen, fades the cover in, shows the new screen and fades the cover out. Update answers
 * the back key with a quit prompt, but only while isMainScene is true.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System;

public class HomeUI : MonoBehaviour
{
    [SerializeField] private Text playerCoin;
    [SerializeField] private Text playerDiamond;
    [SerializeField] private Text playerStar;

    [SerializeField] private Image cover;
    [SerializeField] private MainMenuUI mainMenuUI;
    [SerializeField] private StageUI stageUI;
    [SerializeField] private PvpPopup pvpPopup;
    [SerializeField] private SettingPopup settingPopup;
    [SerializeField] private SimplePopup exitGame;
    [SerializeField] private UpgradeShipUI upgradeShipUI;

    [SerializeField] private GameObject playerUpgrade;
    [SerializeField] private SimplePopup rateGamePopup;

    [SerializeField] private GameObject subTopBar;
    
    /// <summary>
    /// Set once in Awake: true only when today's date string differs from the one saved under
    /// "DMY".
    /// </summary>
    public bool isNewDay;

    public HomeScreenID CurrentScreen { get; set; }
    public static HomeUI Instance { get; set; }
    /// <summary>
    /// Gates the Escape quit prompt in Update; the main menu sets it true, the stage menu false,
    /// and PVP leaves it as it was.
    /// </summary>
    public bool isMainScene = true;
    private void Awake()
    {
        Instance = this;
        // The date string has no zero padding (day 5, month 3 gives "5/3/..."). Any mismatch
        // overwrites the stored value, including when nothing is stored yet and GetString returns
        // an empty string.
        int myDay = System.DateTime.Now.Day;
        int myMonth = System.DateTime.Now.Month;
        int myYear = System.DateTime.Now.Year;
        string currentDMY = myDay + "/" + myMonth + "/" + myYear;
        if (currentDMY != PlayerPrefs.GetString("DMY")) {
            PlayerPrefs.SetString("DMY", currentDMY);
            isNewDay = true;
        } else {
            isNewDay = false;
        }
    }

    void Start()
    {
        SwitchScreen(HomeScreenID.MainMenu);
        Global.Instance.NumPvpPlayers = 0;
        SetPlayerInfoUI();
    }
    public static string GetFriendlyNumber(int inputNumber)
    {
        // "n0" groups thousands with no decimals using the current culture, e.g. 1234567 becomes
        // "1,234,567" under en-US.
        string result = string.Format("{0:n0}", inputNumber);
        return result;
    }
    public void SetPlayerInfoUI()
    {
        playerCoin.text = GetFriendlyNumber(DataController.Instance.Player.TotalCoin);
        playerDiamond.text = GetFriendlyNumber(DataController.Instance.Player.TotalDiamond);
        playerStar.text = GetFriendlyNumber(DataController.Instance.Player.TotalStar);
    }
    /// <summary>
    /// Counts a local int from start to end over one second and writes it unformatted each update.
    /// On completion SetPlayerInfoUI replaces it with the formatted totals from DataController, so
    /// the final text shows the stored coin total rather than end.
    /// </summary>
    public void GoldAnim(int start, int end)
    {
        int animatedValue = start;
        DOTween.To(() => animatedValue, (x)=>animatedValue = x, end ,1).SetDelay(0.4f).OnUpdate(() =>{
            playerCoin.text = animatedValue.ToString();
        }).SetDelay(1).OnComplete(() => {
            SetPlayerInfoUI();
        });
    }
    public void SwitchScreen(HomeScreenID id, UnityAction callback = null)
    {

        // Re-selecting the current screen does nothing, so no hide, show or fade runs.
        if(CurrentScreen == id)
        {
            return;
        }

        switch (CurrentScreen)
        {
            case HomeScreenID.None:
                break;
            case HomeScreenID.MainMenu:
                isMainScene = true;
                mainMenuUI.Hide(callback);
                break;
            case HomeScreenID.StageMenu:
                isMainScene = false;
                stageUI.Hide(callback);
                break;

            case HomeScreenID.PVPMenu:
                pvpPopup.Hide(callback);
                break;
        }

        // CurrentScreen is updated before the fade finishes, so a second call with the same id
        // during the transition returns early.
        CurrentScreen = id;

        // The cover blocks clicks from here until the fade-out completes, about 0.4 seconds in
        // total.
        cover.raycastTarget = true;
        cover.DOFade(1.0f,0.2f).OnComplete(()=>
        {
            switch (id)
            {
                case HomeScreenID.MainMenu:
                    isMainScene = true;
                    mainMenuUI.Show(callback);
                    
                    break;
                case HomeScreenID.StageMenu:
                    isMainScene = false;
                    stageUI.Show(callback);
                    break;
                case HomeScreenID.PVPMenu:
                    pvpPopup.Show(callback);
                    break;
                
            }

            cover.DOFade(0,0.2f).OnComplete(
                ()=> cover.raycastTarget = false
            );
        });

    }
    public void HideTopBar() {
        subTopBar.SetActive(false);
    }
    /// <summary>
    /// The reward name selects the branch. "Ship" uses number as an index into ShipID and marks
    /// that ship owned with 1. Any other name is parsed case-insensitively as an ItemType whose
    /// value indexes SpecialItems. The totals are refreshed and saved after every branch.
    /// </summary>
    public void CheckRewardType(MissonItemReward type) {
        int coinBefore = DataController.Instance.Player.TotalCoin;
        switch (type.name)
        {
            case "Gold":
                DataController.Instance.Player.TotalCoin += type.number;
                break;
            case "Diamond":
                DataController.Instance.Player.TotalDiamond += type.number;
                break;
            case "Ship":
                DataController.Instance.Player.ShipID[type.number] = 1;
                break;
            case "None":
                break;
            default:
                // Enum.Parse throws ArgumentException when the name matches no ItemType member,
                // which skips the refresh and save below.
                ItemType it = (ItemType) Enum.Parse(typeof(ItemType), type.name, true);
                DataController.Instance.Player.SpecialItems[(int)it] += type.number;
                break;
        }
        SetPlayerInfoUI();
        DataController.Instance.SaveLocal();
    }
    public void OnSettingPopupShow()
    {
        settingPopup.ShowUp(isYesNo: true, isStatus: false);
        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxButtonSound);
    }
    public void OnUpgradeShipShow(){
        upgradeShipUI.ShowUp(isYesNo: true, isStatus: false);
        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxButtonSound);
    }
    public void QuitGame()
    {
        // Re-shows the upgrade object hidden by the Escape prompt; Application.Quit has no effect
        // in the editor.
        playerUpgrade.SetActive(true);
        Application.Quit();
    }

    public void OnRateButton()
    {
        Application.OpenURL ("market://details?id=" + Application.identifier);
    }

    public void ShowRateGame()
    {
        rateGamePopup.ShowUp(isYesNo: true, isStatus: true);
    }
    public void OnRateMeButton()
    {
        OnRateButton();
        rateGamePopup.Hide();
        // Packs mode into the level value: CurrentLevel + (Mode + 1) * 10, e.g. level 3 with Mode
        // cast to 1 gives 23. The three rate handlers differ only in the click code: 3 rate, 1
        // dislike, 2 no thanks.
        int level = DataController.Instance.Data.CurrentLevel + ((int)Global.Instance.Mode+1)*10;
        string paramString = "{rate_dialog_ev_level:" + level +",rate_dialog_ev_btn_clk:" + 3 +",rate_dialog_ev_from_where:" + 0 +"}";
        AdManager.firebase.logEvent("rate_dialog_ev",paramString);
    }
    public void OnDislikeButton()
    {
        rateGamePopup.Hide();
        int level = DataController.Instance.Data.CurrentLevel + ((int)Global.Instance.Mode+1)*10;
        string paramString = "{rate_dialog_ev_level:" + level +",rate_dialog_ev_btn_clk:" + 1 +",rate_dialog_ev_from_where:" + 0 +"}";
        AdManager.firebase.logEvent("rate_dialog_ev",paramString);
    }
    public void OnNoThanks()
    {
        rateGamePopup.Hide();
        int level = DataController.Instance.Data.CurrentLevel + ((int)Global.Instance.Mode+1)*10;
        string paramString = "{rate_dialog_ev_level:" + level +",rate_dialog_ev_btn_clk:" + 2 +",rate_dialog_ev_from_where:" + 0 +"}";
        AdManager.firebase.logEvent("rate_dialog_ev",paramString);
    }
    public void Update(){
        // Fires only on the main menu and while Global.IsClosedOnEsc is false; the upgrade object
        // is hidden while the prompt is open and restored by either button.
        if(Input.GetKeyDown(KeyCode.Escape) && isMainScene && !Global.Instance.IsClosedOnEsc){
            exitGame.ShowUp(content:"Do you want to quit game ? ",isYesNo: true, isStatus: false);
            playerUpgrade.SetActive(false);
            exitGame.AddOnButtonYes(QuitGame);
            exitGame.AddOnButtonNo(()=>{playerUpgrade.SetActive(true);});
        }
    }
    
}
