/*
 * A mission prize of two rewards, stored as serializable data.
 */
using System;

[Serializable]
public class MissonPrize
{
    public MissonItemReward reward1;
    public MissonItemReward reward2;
}
