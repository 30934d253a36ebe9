using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Boss mode panel of the stage map: pick a boss and a mode, then fight it in the Game scene.
/// The gold drop rates per boss and mode come from the JSON, then from what SaveJson stored.
/// </summary>
public class BossModeUI : SimplePopup
{
    public static BossModeUI instance;

    public TextAsset meta;
    public BossRewardDataList data;
    public GameObject[] boss;
    public int shipIndex;

    [SerializeField]
    private Text txtBoss;
    [SerializeField]
    private LoadingScene loadScene;

    private void Awake()
    {
        instance = this;
        data = DataController.Instance.LocalJSON(JsonUtility.FromJson<BossRewardDataList>(meta.text), "BossReward");
    }

    public override void ShowUp(string content = "", bool isYesNo = true, bool isStatus = false)
    {
        base.ShowUp(content, isYesNo, isStatus);
        OnBossButton(shipIndex);
    }

    public void OnBossButton(int index)
    {
        boss[shipIndex].SetActive(false);
        shipIndex = index;
        boss[shipIndex].SetActive(true);
        ShowInfo();
    }

    public void OnModeButton(int mode)
    {
        Global.Instance.Mode = (GameMode)mode;
        ShowInfo();
    }

    public void OnFight()
    {
        Global.Instance.Type = GameType.Boss;
        Global.Instance.BossNumber = shipIndex + 1;
        Global.Instance.Wave = 1;
        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxButtonSound);
        loadScene.ChangeScene("Game");
    }

    public void SaveJson()
    {
        PlayerPrefs.SetString("BossReward", JsonUtility.ToJson(data));
    }

    private void ShowInfo()
    {
        txtBoss.text = "BOSS " + (shipIndex + 1) + " - " + Global.Instance.Mode.ToString().ToUpper();
    }
}
