/// <summary>
/// Shop packs; ProductID lists each pack at its value plus seven.
/// </summary>
public enum Pack
{
    Diamond,
    Gold,
    RecommentPack,
    Rescue1,
    Rescue2,
    Rescue3,
    WarPack,
    ImmortalPack,
    PowerPack,
    RocketPack,
    PowerBigPack,
    RocketBigPack,
    MonthlyPack,
    EndlessPack
}
