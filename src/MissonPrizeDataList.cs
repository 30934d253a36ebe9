/*
 * Serializable wrapper holding the whole list of mission prizes.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class MissonPrizeDataList
{
    public List<MissonPrize> MissionPrizes;
}
