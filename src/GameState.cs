/// <summary>
/// Round state; GameUI counts play time only while it is IsPlaying.
/// </summary>
public enum GameState
{
    IsPlaying,
    Win,
    Lose
}
