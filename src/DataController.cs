/*
 * Holds the saved data every scene reads, set up once in Awake. Awake publishes Instance, keeps
 * the object across scene loads, parses the two JSON tables from their text assets, then loads the
 * player data through DataSaver and the game data from an XML file. Either falls back to starting
 * values when nothing is stored. The two halves are written back separately: SaveLocal writes the
 * player data, and SaveLocalGameData writes the XML. Scenes.Persistent checks Instance so this
 * component is built only once.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Holds the saved player and game data for every scene. It lives on the persistent object that
/// also carries Global, SoundController and UISfxController. A new player starts at level 1 with
/// ships 0 to 2.
/// </summary>
public class DataController : MonoBehaviour
{
    public static DataController Instance { get; set; }

    public PlayerData Player { get; set; }
    public GameData Data { get; set; }
    public GoldReward goldReward;
    public RandomNuber random;

    [SerializeField]
    private TextAsset goldRewardMeta;
    [SerializeField]
    private TextAsset randomMeta;

    /// <summary>
    /// These sizes apply only to the new-player arrays; a loaded file keeps whatever lengths it was
    /// saved with.
    /// </summary>
    private const int NumLevels = 20;
    private const int NumBosses = 5;
    private const int NumShips = 5;

    private string gameDataPath
    {
        // Resolves to persistentDataPath/data/GameData.xml, a file inside its own data folder.
        get { return Path.Combine(Application.persistentDataPath, "data", "GameData.xml"); }
    }

    private void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        goldReward = JsonUtility.FromJson<GoldReward>(goldRewardMeta.text);
        random = JsonUtility.FromJson<RandomNuber>(randomMeta.text);

        // A null result is taken to mean no saved player, and starts one with ships 0 to 2 owned.
        Player = DataSaver.loadData<PlayerData>("PlayerData");
        if (Player == null)
        {
            Player = new PlayerData()
            {
                PlayerAircrafts = new List<int>() { 0, 1, 2 },
                PlayerAircraftLevels = new List<int>(new int[NumShips]),
                SpecialItems = new int[System.Enum.GetValues(typeof(ItemType)).Length],
                SpecialItemsUsed = new int[System.Enum.GetValues(typeof(ItemType)).Length],
                ShipID = new int[NumShips] { 1, 1, 1, 0, 0 },
                NumberOfTryShip = new int[NumShips]
            };
        }

        if (File.Exists(gameDataPath))
        {
            using (FileStream stream = File.OpenRead(gameDataPath))
            {
                Data = (GameData)new XmlSerializer(typeof(GameData)).Deserialize(stream);
            }
        }
        else
        {
            Data = new GameData()
            {
                IsFirstTimePlay = true,
                CurrentLevel = 1,
                EasyStar = new int[NumLevels],
                MediumStar = new int[NumLevels],
                HardStar = new int[NumLevels],
                LevelRating = new int[NumLevels],
                BossEasyStar = new int[NumBosses],
                BossMediumStar = new int[NumBosses],
                BossHardStar = new int[NumBosses],
                BossRating = new int[NumBosses]
            };
        }
    }

    public void SaveLocal()
    {
        DataSaver.saveData(Player, "PlayerData");
    }

    public void SaveLocalGameData()
    {
        // The data folder is created first because File.Create cannot create a missing folder.
        Directory.CreateDirectory(Path.GetDirectoryName(gameDataPath));
        using (FileStream stream = File.Create(gameDataPath))
        {
            new XmlSerializer(typeof(GameData)).Serialize(stream, Data);
        }
    }

    /// <summary>
    /// What was stored as JSON under the PlayerPrefs key, else the given data.
    /// </summary>
    public T LocalJSON<T>(T data, string key)
    {
        string json = PlayerPrefs.GetString(key);
        // An empty or missing key returns the given data; otherwise the stored JSON replaces it
        // whole, for example what BossModeUI.SaveJson wrote.
        return string.IsNullOrEmpty(json) ? data : JsonUtility.FromJson<T>(json);
    }
}
