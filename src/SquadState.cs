/// <summary>
/// Squad role of a unit, kept in BaseUnitData's SquadState field.
/// </summary>
public enum SquadState
{
    Free,
    In,
    Out
}
