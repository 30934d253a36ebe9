/// <summary>
/// Item kinds, numbered in declaration order from UpPower as zero.
/// </summary>
public enum ItemType
{
    UpPower,
    Life,
    MaxPower,
    Shield,
    Rocket,
    Ship
}
