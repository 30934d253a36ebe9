/*
 * Settings popup that loads the player's sound, music and touch-mode choices from PlayerPrefs on
 * Start, shows the matching on/off buttons, and saves each change as soon as the player taps a
 * toggle. Music is muted by setting the bmg source volume directly, while sound effects are
 * switched through SoundController.ToggleSound. While the popup is open, the boss ship of
 * BossModeUI is hidden, and it is shown again shortly after the popup starts to hide.
 */
using UnityEngine;

using UnityEngine.UI;

using DG.Tweening;

public class SettingPopup : SimplePopup
{
    [SerializeField]
    Text txtLevel;

    [SerializeField]
    GameObject btnSoundOn;

    [SerializeField]
    GameObject btnSoundOff;

    [SerializeField]
    GameObject btnMusicOn;

    [SerializeField]
    GameObject btnMusicOff;

    [SerializeField]
    GameObject btnVibrateOn;

    [SerializeField]
    GameObject btnVibrateOff;

    [SerializeField]
    LanguagePopup languagePopup;

    [SerializeField]
    AudioSource bmg;

    [SerializeField]
    Image touchCentre;

    [SerializeField]
    Image touchOther;

    /// <summary>
    /// Cached copies of the saved choices. The toggle handlers flip these and write them back, so
    /// Start must load them before any toggle runs.
    /// </summary>
    bool isMusicOn;
    bool isOn;
    bool isTouchCentre;

    protected override void Start()
    {
        base.Start();

        // Shows the zone fixed at 1 and the saved level, so Level 4 gives "LEVEL 1-4".
        txtLevel.text = "LEVEL " + 1 + "-" + Global.Instance.Level;

        // GetInt returns 0 for a key that was never written, so on the first run both sound and
        // music are stored as on. Setting the flag to 1 keeps later runs from overwriting the
        // player's choice.
        if (PlayerPrefs.GetInt("IsFirstTimeMusicOn") == 0)
        {
            PlayerPrefsX.SetBool("IsMusicOn", true);
            PlayerPrefsX.SetBool("IsSoundOn", true);


            PlayerPrefs.SetInt("IsFirstTimeMusicOn", 1);

        }
        isMusicOn = PlayerPrefsX.GetBool("IsMusicOn");
        isOn = PlayerPrefsX.GetBool("IsSoundOn");
        isTouchCentre = PlayerPrefsX.GetBool("IsTouchCentre");
        Global.Instance.isTouchCentre = isTouchCentre;

        // Reuses the tap handler to paint the two touch-mode icons, so during Start it also
        // rewrites the saved value and plays the button sound.
        OnTouch(isTouchCentre);

        if (isMusicOn)
        {
            btnMusicOff.SetActive(false);
            btnMusicOn.SetActive(true);
            bmg.volume = 1;
        }
        else
        {
            btnMusicOff.SetActive(true);
            btnMusicOn.SetActive(false);
            bmg.volume = 0;
        }

        if (isOn)
        {
            btnSoundOff.SetActive(false);
            btnSoundOn.SetActive(true);
        }
        else
        {
            btnSoundOff.SetActive(true);
            btnSoundOn.SetActive(false);
        }

        SoundController.Instance.ToggleSound(isOn);
    }

    public override void ShowUp(string content = "", bool isYesNo = true, bool isStatus = false)
    {
        base.ShowUp(content, isYesNo, isStatus);

        // Hides only the boss at the current shipIndex. The null check lets the popup open on
        // screens where no BossModeUI exists.
        if (BossModeUI.instance != null)
        {
            BossModeUI.instance.boss[BossModeUI.instance.shipIndex].SetActive(false);
        }
    }

    /// <summary>
    /// The selected mode gets full alpha and the other 0.3. The choice is saved at once and copied
    /// into Global for gameplay to read.
    /// </summary>
    public void OnTouch(bool isTouch)
    {

        if (isTouch)
        {
            touchCentre.color = new Color(1, 1, 1, 1);
            touchOther.color = new Color(1, 1, 1, 0.3f);
        }
        else
        {
            touchCentre.color = new Color(1, 1, 1, 0.3f);
            touchOther.color = new Color(1, 1, 1, 1);
        }

        Global.Instance.isTouchCentre = isTouch;
        PlayerPrefsX.SetBool("IsTouchCentre", isTouch);

        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxButtonSound);
    }
    /// <summary>
    /// Flips the sound flag, swaps which button is visible, saves, and then passes the new state to
    /// SoundController. The click sound plays before that call.
    /// </summary>
    public void OnSounOnOff()
    {
        if (isOn)
        {
            isOn = false;
            btnSoundOff.SetActive(true);
            btnSoundOn.SetActive(false);
        }
        else
        {
            isOn = true;

            btnSoundOff.SetActive(false);
            btnSoundOn.SetActive(true);
        }
        PlayerPrefsX.SetBool("IsSoundOn", isOn);
        Debug.Log(isMusicOn + " + " + isOn);
        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxButtonSound);
        SoundController.Instance.ToggleSound(isOn);
    }

    /// <summary>
    /// Turning music on or off only sets bmg volume to 1 or 0, so the track keeps playing while
    /// muted.
    /// </summary>
    public void OnMusicOnOff()
    {
        if (isMusicOn)
        {
            isMusicOn = false;

            btnMusicOff.SetActive(true);
            btnMusicOn.SetActive(false);

            bmg.volume = 0;
        }
        else
        {
            isMusicOn = true;

            btnMusicOff.SetActive(false);
            btnMusicOn.SetActive(true);
            bmg.volume = 1;
        }

        PlayerPrefsX.SetBool("IsMusicOn", isMusicOn);
        Debug.Log(isMusicOn + " + " + isOn);
        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxButtonSound);
    }

    public void OnVibateOnOff()
    {
    }
    public override void Hide()
    {
        base.Hide();
        // Invoke finds BossHide by its name, so renaming that method stops the boss ship from
        // reappearing without any error. The ship comes back 0.2 s after hiding starts.
        Invoke("BossHide", 0.2f);
    }

    void BossHide()
    {

        if (BossModeUI.instance != null)
        {
            BossModeUI.instance.boss[BossModeUI.instance.shipIndex].SetActive(true);
        }


    }

    public void OnButtonLanguagePopupShow()
    {
        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxButtonSound);

        // Opens the language popup and closes this one, so Hide also schedules the boss ship to
        // reappear.
        languagePopup.ShowUp(string.Empty, true, false);
        Hide();
    }
}
