using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Today's missions: 0 ship upgrades, 1 bosses beaten on Normal, 2 gold earned in Endless. The
/// progress is saved and starts again on a new day.
/// </summary>
public class DailyMission : MonoBehaviour
{
    public static DailyMission Instance { get; set; }

    [SerializeField]
    private Text[] txtProgress;

    private int[] progress;

    private void Awake()
    {
        Instance = this;
        progress = PlayerPrefsX.GetIntArray("DailyMission");
    }

    private void Start()
    {
        if (progress.Length != txtProgress.Length || HomeUI.Instance.isNewDay)
        {
            progress = new int[txtProgress.Length];
            PlayerPrefsX.SetIntArray("DailyMission", progress);
        }
        SetInfo();
    }

    public void AddMission(int id, int amount)
    {
        progress[id] += amount;
        PlayerPrefsX.SetIntArray("DailyMission", progress);
    }

    public void SetInfo()
    {
        for (int i = 0; i < txtProgress.Length; i++)
        {
            txtProgress[i].text = progress[i].ToString();
        }
    }
}
