/*
 * Loads achievement definitions from a JSON text asset and restores each achievement's current
 * tier index and progress from PlayerPrefsX arrays, or starts both at zero. It then builds one
 * hidden UI row per definition under content. SetInfoAchievement redraws a row from the current
 * tier target: it clamps progress, fills the bar and texts, and marks the row claimable while
 * raising the badge count. LevelCompare records progress and NextLevel advances a tier; both
 * persist through SaveProcess. Rows are matched to definitions by position, which
 * AchievementTaskItem relies on through its sibling index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class AchievementItem
{
    /// <summary>
    /// Used as a format string: {0} is replaced with the current tier's target value.
    /// </summary>
    public string AchievementInfo;
    /// <summary>
    /// Target value for each tier, indexed by levelCurrent; a target of 0 hides the row.
    /// </summary>
    public int[] ListLevel;
}
[System.Serializable]
public class AchievementDataList
{
    public AchievementItem[] ListAchievement;
}
public class Achievement : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other components can use it only after this object has awakened.
    /// </summary>
    public static Achievement Instance;
    public TextAsset meta;
    [SerializeField] Transform content;
    [SerializeField] GameObject achievementItemPref;
    [SerializeField] GameObject noti;
    [SerializeField] Text notiTxt;
    AchievementDataList data;
    public AchievementTaskItem[] lsAchievementItem;
    [SerializeField] public CoinReceivePopup coinRevPopup;
    /// <summary>
    /// Per achievement, the index into its ListLevel; persisted under "LevelCurrent".
    /// </summary>
    public int[] levelCurrent;
    /// <summary>
    /// Per achievement, the progress toward the current tier target; persisted under
    /// "AchievementProcessing".
    /// </summary>
    public int[] AchievementProcessing;
    /// <summary>
    /// Count of claimable rows: raised in SetInfoAchievement and lowered when AchievementTaskItem
    /// pays out a claim.
    /// </summary>
    public int notiCount;
    List<GameObject> lsAchie;
    private void Awake()
    {
        Instance = this;
        data = JsonUtility.FromJson<AchievementDataList>(meta.text);
        // Only "LevelCurrent" is checked; when it holds data, both arrays are taken from prefs.
        if (PlayerPrefsX.GetIntArray("LevelCurrent").Length == 0)
        {
            levelCurrent = new int[data.ListAchievement.Length];
            AchievementProcessing = new int[data.ListAchievement.Length];
            for (int i = 0; i < data.ListAchievement.Length; i++)
            {
                levelCurrent[i] = 0;
                AchievementProcessing[i] = 0;
            }
        }
        else
        {
            levelCurrent = PlayerPrefsX.GetIntArray("LevelCurrent");
            AchievementProcessing = PlayerPrefsX.GetIntArray("AchievementProcessing");
        }
        lsAchievementItem = new AchievementTaskItem[data.ListAchievement.Length];
        lsAchie = new List<GameObject>();
        for (int i = 0; i < data.ListAchievement.Length; i++)
        {
            // Rows start hidden and AchievementShow reveals them. They are added in data order so
            // row i stays tied to entry i.
            GameObject obj = Instantiate(achievementItemPref);
            obj.SetActive(false);
            lsAchie.Add(obj);
            // Passing false keeps the prefab's local layout under the new parent.
            obj.transform.SetParent(content, false);
            lsAchievementItem[i] = obj.GetComponent<AchievementTaskItem>();
            SetInfoAchievement(i);
        }
    }
    // Start is called before the first frame update
    void Start()
    {
    }
    /// <summary>
    /// Toggles every row, then hides again rows whose current target is 0 and rows 13 and 16, so
    /// these stay hidden even when isActive is true.
    /// </summary>
    public void AchievementShow(bool isActive)
    {
        for (int j = 0; j < lsAchie.Count; j++)
        {
            lsAchie[j].SetActive(isActive);
            if (data.ListAchievement[j].ListLevel[levelCurrent[j]] == 0)
            {
                lsAchievementItem[j].gameObject.SetActive(false);
            }
            if (j == 13 || j == 16)
            {
                lsAchievementItem[j].gameObject.SetActive(false);
            }
        }
    }
    public void SetNoti()
    {
        if (notiCount > 0)
        {
            noti.SetActive(true);
            notiTxt.text = notiCount.ToString();
        }
        else
        {
            noti.SetActive(false);
            notiTxt.text = notiCount.ToString();
        }
    }
    /// <summary>
    /// Matches only on exact equality: with a target of 10, a level of 9 does nothing and 10 stores
    /// 10. The row is not redrawn here.
    /// </summary>
    public void LevelCompare(int level, int number)
    {
        if (level == data.ListAchievement[number].ListLevel[levelCurrent[number]])
        {
            AchievementProcessing[number] = level;
            SaveProcess();
        }
    }
    public void SetInfoAchievement(int number)
    {
        // Clamps stored progress to the target; for example, 15 against a target of 10 becomes 10.
        if (AchievementProcessing[number] > data.ListAchievement[number].ListLevel[levelCurrent[number]])
        {
            AchievementProcessing[number] = data.ListAchievement[number].ListLevel[levelCurrent[number]];
        }
        float tempProcess = AchievementProcessing[number];
        // Float division gives the bar fraction; for example, 3 of 10 fills 0.3.
        lsAchievementItem[number].processLoadImg.fillAmount = tempProcess / data.ListAchievement[number].ListLevel[levelCurrent[number]];
        lsAchievementItem[number].infoTxt.text = string.Format(data.ListAchievement[number].AchievementInfo, data.ListAchievement[number].ListLevel[levelCurrent[number]]);
        lsAchievementItem[number].processLoadTxt.text = string.Format("{0}/{1}", AchievementProcessing[number], data.ListAchievement[number].ListLevel[levelCurrent[number]]);
        // Tier indexes 3 and above pay 2 diamonds and tiers 0 to 2 pay 1. AchievementTaskItem
        // parses this text as the reward.
        if (levelCurrent[number] > 2)
        {
            lsAchievementItem[number].diamondTxt.text = "2";
        }
        else
        {
            lsAchievementItem[number].diamondTxt.text = "1";
        }
        // Claimable only when progress equals a nonzero target. Each call that meets this adds one
        // to notiCount.
        if (AchievementProcessing[number] == data.ListAchievement[number].ListLevel[levelCurrent[number]] && data.ListAchievement[number].ListLevel[levelCurrent[number]] != 0)
        {
            lsAchievementItem[number].isEnable = true;
            notiCount++;
        }
        if (data.ListAchievement[number].ListLevel[levelCurrent[number]] == 0)
        {
            lsAchievementItem[number].gameObject.SetActive(false);
        }
        if (number == 13 || number == 16)
        {
            lsAchievementItem[number].gameObject.SetActive(false);
        }
        SetNoti();
    }
    public void NextLevel(int number)
    {
        // Increments only while below 6, so 6 is the highest tier index reached. Progress is reset
        // before the row is redrawn and saved.
        if (levelCurrent[number] < 6)
        {
            levelCurrent[number]++;
            AchievementProcessing[number] = 0;
            SetInfoAchievement(number);
            SaveProcess();
        }
    }
    public void SaveProcess()
    {
        PlayerPrefsX.SetIntArray("LevelCurrent", levelCurrent);
        PlayerPrefsX.SetIntArray("AchievementProcessing", AchievementProcessing);
    }
}
