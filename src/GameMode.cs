/// <summary>
/// Difficulty picked by boss panel index: 0 Easy, 1 Normal, 2 Hard.
/// </summary>
public enum GameMode
{
    Easy,
    Normal,
    Hard
}
