/// <summary>
/// Pickup kinds; the drop code spawns pickup prefabs by these names.
/// </summary>
public enum PowerUp
{
    BulletUpgrade,
    Life,
    PowerMax,
    Shield,
    GoldMagnet,
    Ship
}
