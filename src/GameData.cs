/*
 * Serializable save record of best score, play count, first-play flag, current level and the star
 * and rating arrays for normal and boss stages.
 */
using System;
using System.Xml.Serialization;

[Serializable()]
public class GameData
{
    public GameData()
    {

    }

    public int BestScore { get; set; }
    public int PlayTimes { get; set; }
    public bool IsFirstTimePlay { get; set; }
    public int CurrentLevel { get; set; }
    /// <summary>
    /// These arrays stay null until a caller allocates them.
    /// </summary>
    public int[] EasyStar { get; set; }
    public int[] MediumStar { get; set; }
    public int[] HardStar { get; set; }

    public int[] LevelRating { get; set; }

    public int[] BossEasyStar { get; set; }
    public int[] BossMediumStar { get; set; }
    public int[] BossHardStar { get; set; }

    public int[] BossRating { get; set; }

}
