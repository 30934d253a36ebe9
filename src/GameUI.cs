/*
 * Keeps the in-game texts current and times the round. Update adds frame time only while a game
 * exists and its state is IsPlaying, and writes the total into Game.Time. The power and shield
 * icons are each shown for a set time by a coroutine that hides them again. Pausing sets the time
 * scale to zero and registers OnResume on PauseUI's OK button, which restores the time scale.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game interface: level, wave, score, lives, power-up icons, the message popups, the
/// pause and replay buttons, and the play time kept in GameController.Game.Time as "m:ss".
/// </summary>
public class GameUI : MonoBehaviour
{
    public SimplePopup popup;
    public SimplePopup rateGamePopup;
    public LoadingScene loadScene;

    [SerializeField]
    private Text txtLevel;
    [SerializeField]
    private Text txtWave;
    [SerializeField]
    private Text txtScore;
    [SerializeField]
    private Text txtLives;
    [SerializeField]
    private GameObject powerMaxIcon;
    [SerializeField]
    private GameObject shieldIcon;
    [SerializeField]
    private PauseUI pauseUI;

    private float playTime;
    private Coroutine shieldIconTimer;

    private void Start()
    {
        UpdateLevelText(Global.Instance.Level);
    }

    private void Update()
    {
        if (GameController.Instance.Game != null && GameController.Instance.State == GameState.IsPlaying)
        {
            // Time.deltaTime is scaled time, so a paused frame at scale 0 adds nothing.
            playTime += Time.deltaTime;
            // Whole minutes, then seconds padded to two digits; 125.7 seconds truncates to 125 and
            // shows as 2:05.
            GameController.Instance.Game.Time = string.Format("{0}:{1:00}", (int)playTime / 60, (int)playTime % 60);
        }
    }

    public void UpdateLevelText(int level)
    {
        txtLevel.text = "LEVEL " + level;
    }

    public void UpdateLives(int lives)
    {
        txtLives.text = "x" + lives;
    }

    public void UpdateScore(int score, int added, float delay)
    {
        txtScore.text = score.ToString();
    }

    public void ShowWave(int wave, int numWaves)
    {
        txtWave.text = "WAVE " + wave + "/" + numWaves;
    }

    public void ShowPowerMaxAura(float duration)
    {
        StartCoroutine(CoShowIcon(powerMaxIcon, duration));
    }

    public void ShowShieldIcon(float duration)
    {
        // Any running shield timer is stopped first, so an earlier, shorter timer cannot hide the
        // icon while a renewed shield is still up.
        if (shieldIconTimer != null) StopCoroutine(shieldIconTimer);
        shieldIconTimer = StartCoroutine(CoShowIcon(shieldIcon, duration));
    }

    private IEnumerator CoShowIcon(GameObject icon, float duration)
    {
        icon.SetActive(true);
        // WaitForSeconds uses scaled time, so the icon stays up for as long as the game is paused.
        yield return new WaitForSeconds(duration);
        icon.SetActive(false);
    }

    public void OnHomeButton()
    {
        loadScene.ChangeScene("Home");
    }

    public void OnReplayButton()
    {
        loadScene.ChangeScene("Game");
    }

    public void OnPauseButton()
    {
        // A time scale of 0 freezes scaled-time movement and timers until OnResume sets it back to
        // 1.
        Time.timeScale = 0;
        Global.Instance.isPause = true;
        pauseUI.ShowUp(string.Empty, false, false);
        // OnResume is registered only after the popup is shown, as the handler for its OK button.
        pauseUI.AddOnButtonOK(OnResume);
    }

    private void OnResume()
    {
        Time.timeScale = 1;
        Global.Instance.isPause = false;
    }
}
