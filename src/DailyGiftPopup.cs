using UnityEngine;

/// <summary>
/// The seven-day gift board. Its DailyGiftIcons read the prizes from data and the claimed days
/// from the "DailyGift" array; one gift can be claimed a day.
/// </summary>
public class DailyGiftPopup : SimplePopup
{
    public TextAsset meta;
    public MissonPrizeDataList data;

    /// <summary>
    /// 1 once today's gift is claimed; kept across starts and reset on a new day.
    /// </summary>
    public int isRecvGift
    {
        get { return PlayerPrefs.GetInt("IsRecvGift"); }
        set { PlayerPrefs.SetInt("IsRecvGift", value); }
    }

    private void Awake()
    {
        data = JsonUtility.FromJson<MissonPrizeDataList>(meta.text);
        if (PlayerPrefsX.GetIntArray("DailyGift").Length == 0)
        {
            PlayerPrefsX.SetIntArray("DailyGift", new int[data.MissionPrizes.Count]);
        }
    }

    protected override void Start()
    {
        base.Start();
        if (HomeUI.Instance.isNewDay)
        {
            isRecvGift = 0;
        }
    }
}
