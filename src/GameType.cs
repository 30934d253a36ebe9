/// <summary>
/// Kind of round; the boss panel sets Boss before loading Game.
/// </summary>
public enum GameType
{
    Campaign,
    Endless,
    Boss,
    Try
}
