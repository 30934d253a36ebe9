/*
 * A reward named by a string with its count, as serializable data.
 */
using System;

[Serializable]
public class MissonItemReward
{
    public string name;
    public int number;

    public MissonItemReward(string name, int number)
    {
        this.name = name;
        this.number = number;
    }
}
