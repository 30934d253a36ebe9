using System;
using System.Collections.Generic;

/// <summary>
/// Gold drop chances of one boss mode: RateOfReward[currentIndex] is the chance in percent on the
/// next win, and currentIndex moves on after each drop.
/// </summary>
[Serializable]
public class BossRewardRate
{
    public int currentIndex;
    public int[] RateOfReward;
}

[Serializable]
public class BossReward
{
    public BossRewardRate easy;
    public BossRewardRate normal;
    public BossRewardRate hard;
}

[Serializable]
public class BossRewardDataList
{
    public List<BossReward> BossRewardList;
}
